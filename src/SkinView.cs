using System.Collections.Generic;
using BSKCore;
using BSKData;
using BSKUtil;
using PRIROLIO.Scripts.Ad;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The skin window: every skin of the table, unlocked, or locked with its condition. An unlocked
/// skin is chosen as the current one; a locked one can only be tried for the next game, for a
/// rewarded ad. Opening it clears the new-skin red dot.
/// </summary>
public class SkinView : MonoBehaviour
{
    private const string ITEM_NAME = "SkinItem";

    private Dictionary<string, GameObject> allObjects;
    private Dictionary<string, GameObject> currentImgDic = new Dictionary<string, GameObject>();

    void Awake()
    {
        allObjects = GameUIUtils.CollectAllGameObjects(gameObject);
    }

    void Start()
    {
        Singleton<CommonDataManager>.Instance.HasNewSkin = false;
        GameObject itemPrefab = ResourceUtils.GetPrefabView(ITEM_NAME);
        foreach (BallSkinModel skin in Singleton<BallSkinManager>.Instance.AllSkins)
        {
            AddItem(GameUIUtils.AddViewByPrefab(itemPrefab, allObjects["Grid"]), skin);
        }
        ShowCurrent();
    }

    private void AddItem(GameObject item, BallSkinModel skin)
    {
        string skinName = skin.Skin.SkinName;
        // The item is named after its skin, so a skin's buttons are found by its name.
        item.name = skinName;
        var itemObjects = GameUIUtils.CollectAllGameObjects(item);
        itemObjects["SkinImage"].GetComponent<Image>().sprite = skin.BallSprite;
        itemObjects["TxtSkinName"].GetComponent<Text>().text = skinName;
        bool unlocked = Singleton<BallSkinManager>.Instance.IsUnlocked(skinName);
        itemObjects["ImgLock"].SetActive(!unlocked);
        itemObjects["TxtSkinDesc"].SetActive(!unlocked);
        itemObjects["BtnTry"].SetActive(!unlocked);
        if (!unlocked)
        {
            itemObjects["TxtSkinDesc"].GetComponent<Text>().text = skin.Condition.Description;
        }
        BSKEventListener.Get(itemObjects["BtnSkin"]).onClick = go => OnClickSkin(skinName);
        BSKEventListener.Get(itemObjects["BtnTry"]).onClick = go => OnClickTry(skinName);
        currentImgDic.Add(skinName, itemObjects["ImgCurrent"]);
    }

    private void OnClickSkin(string skinName)
    {
        Singleton<SoundController>.Instance.PlayButtonPress();
        Singleton<BallSkinManager>.Instance.ChooseSkin(skinName);
        ShowCurrent();
    }

    private void OnClickTry(string skinName)
    {
        Singleton<SoundController>.Instance.PlayButtonPress();
        Singleton<RewardAdsManager>.Instance.ShowAd("SkinView", (adResult, name) =>
        {
            if (adResult == AdResult.AD_SUCCESS)
            {
                Singleton<BallSkinManager>.Instance.TrySkin(skinName);
                ShowCurrent();
            }
        });
    }

    /// <summary>
    /// Marks the skin the next game uses, and tells the home to show it.
    /// </summary>
    private void ShowCurrent()
    {
        string current = Singleton<BallSkinManager>.Instance.CurrentBallSkinName;
        foreach (KeyValuePair<string, GameObject> pair in currentImgDic)
        {
            pair.Value.SetActive(pair.Key == current);
        }
        Singleton<NotificationController>.Instance.SendNotification(NotificationConst.UPDATESKIN);
    }

    public void OnClickBack()
    {
        Singleton<SoundController>.Instance.PlayButtonPress();
        WindowUtil.CloseWindow(gameObject);
    }
}
