/*
 * Fills an in-app-purchase coin list from remote config and forwards button clicks to the
 * offerwall or the purchase manager. Start collects the child objects by name, then writes each
 * configured entry's reward count and price into the matching "CoinN" row. Purchase buttons pass a
 * one-based tag that indexes the same config list.
 */
using System.Collections.Generic;
using Bridge.Data;
using NorsaRia.Scripts;
using GiftClient;
using GiftCore.Iap;
using GiftCore.Offerwall;
using Module.User;
using UnityEngine;
using UnityEngine.UI;

public class GetIapCoins_BackUp : MonoBehaviour
{
    private Dictionary<string, GameObject> allObjects;
    private GameObject _ContentView;

    void Start()
    {
        allObjects = GameUIUtils.CollectAllGameObjects(this.gameObject);

        // The dictionary indexer throws KeyNotFoundException if no child is named ContentView;
        // OnClickClose depends on this field.
        _ContentView = allObjects["ContentView"];

        GiftRemoteConfig remoteConfig = GameManager.getInstance().RemoteConfig;

        List<GiftIAPInfo> list = remoteConfig.iap_config.iap_list;
        if (list != null) {
            for (int i = 0; i < list.Count; i++) {
                // Row i of the list goes to the child named "Coin" plus i+1, so list[0] fills
                // "Coin1". Entries past the last row are skipped.
                GameObject gameObjCoin;
                allObjects.TryGetValue("Coin" + (i + 1), out gameObjCoin);
                if (gameObjCoin != null) {
                    IapCoinLine iapCoinLine = gameObjCoin.GetComponent<IapCoinLine>();
                    iapCoinLine.RewardCount.text = list[i].reward_count + " Coins";
                    // The price is printed as stored after a dollar sign, with no formatting
                    // applied.
                    iapCoinLine.Price.text = "$" + list[i].price;
                }
            }
        }
    }

    public void OnClickClose()
    {
        var anim = _ContentView.GetComponent<Animator>();
        anim.SetBool("Disappear", true);
        // The 0.3 second delay lets the Disappear animation play first; Invoke looks the method up
        // by name, so renaming CloseUnlockView breaks this call.
        Invoke("CloseUnlockView", 0.3f);
    }

    private void CloseUnlockView()
    {
    }

    public void onGetMoreCoinsClick()
    {
        TriggerOfferwallBox box = GameManager.getInstance().RemoteConfig.misc_config.trigger_offerwall_box;
        if (box == null || string.IsNullOrEmpty(box.offerwall_action))
        {
            return;
        }

        Singleton<OfferWallManager>.Instance.ShowOfferWallByName(box.offerwall_action);
    }

    public void onPurchaseClick(string tag)
    {
        // The tag is one-based: tag "1" selects iap_list[0], the entry shown in the Coin1 row. A
        // non-numeric tag makes int.Parse throw.
        GiftIAPInfo info = GameManager.getInstance().RemoteConfig.iap_config.iap_list[int.Parse(tag) - 1];

        MonoSingleton<IapManager>.Instance.PurchaseItem(info.product_id, info.reward_count, (result, id) => {
            if (result == IapManager.PurchaseResult.ok) {

            }
        });
    }
}
