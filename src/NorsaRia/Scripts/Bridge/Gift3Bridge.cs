/*
 * Forwards game-center, card, bonus-chest and dialog requests from Unity to native code, under the
 * bridge name that getBridgeName returns. Most methods pass a request object and an optional
 * callback straight to _platformHelper.CallNative. GetGameCenterData instead reads a JSON string
 * synchronously and parses it. PlayEditorGame builds a GameReward from local JSON files and hands
 * it to wrapEditorCallback, which answers after a random delay through a coroutine. The two
 * handlers at the end send notifications, and the download handler also sets a PlayerPrefs flag.
 */
using Bridge.Data;
using Config;
using NorsaRia.Scripts;
using NorsaRia.Scripts.Module.Game;
using GiftCore;
using Module;
using Module.Game;
using GiftUtils;
using LitJson;
using UnityEngine;

namespace NorsaRia.Scripts.Bridge
{
    public class Gift3Bridge : BaseBridge<Gift3Bridge>
    {
        protected override string getBridgeName()
        {
            return "com.pelderel.bridge.Gift3Bridge";
        }

        protected override void DoInitOnAwake()
        {
        }

        public GameCenterData GetGameCenterData()
        {
            string json = _platformHelper.Call<string>("getGameCenterData");
            // A null or empty reply means no data, so the method returns null and callers must
            // check for it.
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }

            // LitJson maps JSON keys onto GameCenterData members by name; malformed JSON makes
            // this call throw.
            return JsonMapper.ToObject<GameCenterData>(json);
        }

        /// <summary>
        /// Loads a GameReward from a local JSON file chosen by game_id and delivers it through
        /// wrapEditorCallback instead of making a native call. For any other game id, data stays
        /// null and is passed on as is.
        /// </summary>
        private void PlayEditorGame(PlayGameRequest playGameRequest, Callback callback)
        {
            GameReward data = null;
            if (playGameRequest.game_id.Equals("LuckySpinStar"))
            {
                data = JsonUtils.LoadJsonFromFile<GameReward>(JsonUtils.EndSpin);
                string[] rewards = "0,20,50,100,200,400,0,20,50,100,200,400".Split(',');
                // The int overload of Random.Range excludes its upper bound, so only indexes 0 to
                // 4 are picked, giving 0, 20, 50, 100 or 200. Later list entries are never chosen.
                data.reward = int.Parse(rewards[Random.Range(0, 5)]);
            }
            else if (playGameRequest.game_id.Equals("SlotsStar"))
            {
                data = JsonUtils.LoadJsonFromFile<GameReward>(JsonUtils.EndSlot);
                string[] rewards = "0,50,100,150,200,250,400".Split(',');
                // Index 0 to 5 would pick a value from 0 to 250, but the next line replaces it, so
                // SlotsStar reports a reward of 0.
                data.reward = int.Parse(rewards[Random.Range(0, 6)]);
                data.reward = 0;
            }
            else if (playGameRequest.game_id.Equals("QuickHitStar"))
            {
                data = JsonUtils.LoadJsonFromFile<GameReward>(JsonUtils.EndHit);
            }else if (playGameRequest.game_id.Equals("FreeChestStar"))
            {
                data = JsonUtils.LoadJsonFromFile<GameReward>(JsonUtils.EndFreeChest);
            }

            wrapEditorCallback(callback, data);
        }

        public void RefreshWalletStatus(Callback callback)
        {
            // Sends no request body; the callback is passed through to CallNative.
            _platformHelper.CallNative("refreshWalletStatus", null, callback);
        }





    
    
        /// <summary>
        /// Coroutine body that waits delayTime seconds of scaled game time, then runs action once.
        /// </summary>
        System.Collections.IEnumerator delayAction(float delayTime, System.Action action)
        {
            yield return new WaitForSeconds(delayTime);
            action();
        }

        public void claimCard(ClaimCardRequest claimCardRequest, Callback callback)
        {
            _platformHelper.CallNative("claimCard", claimCardRequest, callback);
        }

        public void getCode(GetCodeRequest getCodeRequest, Callback callback)
        {
            _platformHelper.CallNative("getCode", getCodeRequest, callback);
        }

        private void wrapEditorCallback(Callback callback, object result)
        {
            // With no callback, nothing is scheduled and the result is dropped.
            if (callback != null)
            {
              
                // The float overload gives a delay between 0.3 and 2 seconds. The coroutine runs
                // on this component, so destroying it or deactivating its GameObject stops the
                // pending reply.
                StartCoroutine(delayAction(Random.Range(0.3f, 2), () =>
                {
                    // The result is serialized with JsonUtility into data, together with a freshly
                    // created Meta.
                    PlatformResponse platformResponse = new PlatformResponse
                    {
                        data = JsonUtility.ToJson(result),
                        meta = new Meta(),
                    };
                    callback(platformResponse);
                }));
            
            }

        }

    
        public void onG3SceneLoaded()
        {
            // No request and no callback: the call only notifies the native side.
            _platformHelper.CallNative("onG3SceneLoaded", null, null);
        }

        //daily bouns
        public void _RefreshBonusChest(BonusChestRequest bonusChestRequest, Callback callback)
        {
            // The three bonus-chest calls share one request type and differ only in the native
            // method name they call.
            _platformHelper.CallNative("refreshBonusChest", bonusChestRequest, callback);
        }

        public void _UnlockBonusChest(BonusChestRequest bonusChestRequest, Callback callback)
        {
            _platformHelper.CallNative("unlockBonusChest", bonusChestRequest, callback);
        }

        public void _DoBonusChest(BonusChestRequest bonusChestRequest, Callback callback)
        {
            _platformHelper.CallNative("doBonusChest", bonusChestRequest, callback);
        }

        public void _ShowCoolDownDialog()
        {
            _platformHelper.CallNative("showCoolDownDialog", null, null);
        }


    	
    	public void _ShowNativeDialog(ShowNativeDialogRequest request, Callback callback)
    	{
    		_platformHelper.CallNative("showNativeDialog", request, callback);
    	}

        public void ShowBoxRewardDialog(ShowBoxRewardRequest showBoxRewardRequest, Callback callback) {
            _platformHelper.CallNative("showBoxRewardDialog", showBoxRewardRequest, callback);
        }



        //lucy spin
        public void getWatchViewReward(BonusChestRequest bonusChestRequest, Callback callback)
        {
            // Reuses the bonus-chest request type, so only a placement id can be sent with it.
            _platformHelper.CallNative("getWatchViewReward", bonusChestRequest, callback);
        }

        public void setGameDay(int gameDay)
        {
            // Uses the CallNative overload without a callback and passes the bare int as the
            // argument.
            _platformHelper.CallNative("setGameDay", gameDay);
        }
        
        public void ShowNegativeNativeDialog(int reward)
        {
            // This native method name starts with an upper-case letter, unlike the others, and
            // must match the native side exactly.
            _platformHelper.CallNative("ShowNegativeNativeDialog", reward);
        }
        
        public void OnDownloadedAdForNegativeChest(string param)
        {
            // The flag is written before the notification is sent, so any listener that reads it
            // already sees 1.
            PlayerPrefs.SetInt(PlayerPrefsConstant.HAS_FINISH_DUOFFER, 1);
            Singleton<NotificationController>.Instance.SendNotification(NotificationID.DUOFFER_DOWNLOAD_FINISH);
        }
        
        public void OnClickedAdForNegativeChest(string param)
        {
            // Only sends a notification; unlike the download handler, it stores no flag.
            Singleton<NotificationController>.Instance.SendNotification(NotificationID.CLICKED_DUOFFER);
        }

    }
}
