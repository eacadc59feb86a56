/*
 * Decides whether a first-day tutorial step should appear and shows it as a masked highlight with
 * a message and a guide figure. The static CheckNeedShowGuide loads the step table from the
 * guide_position JSON into _guideStepList and checks a per-step PlayerPrefs flag. ShowWindow
 * relies on that table being loaded first, then ShowGuide lays out the lock panel, mask, message
 * and figure for the step. ShowGuide then marks the step done and arms the next step in the table.
 * The static _guideIsShowing flag lets other code ask whether a guide is on screen.
 */
using Entity.Guide;
using NorsaRia.Scripts.GLib;
using UnityEngine;
using UIFrameWork;
using UIFrameWork.Model;
using G3Frame.Tools;
using View.Data;
using NorsaRia;
using NorsaRia.Scripts;
using NorsaRia.Scripts.Module.Analysis;
using View.Window;
namespace View.Window
{
    public class UIGuideWindow : UIWindowBase
    {
        public GameObject _guideMessage;
        public GameObject _guidePerson;
        public GameObject LockPanel;
        public GameObject LockSprite;
        public UIMaskWidget _mask;
        /// <summary>
        /// Each value's ordinal indexes guideSteps in the JSON, so order must match that list;
        /// ShowGuide's comparison with Claim relies on the gift-grab steps coming after it.
        /// </summary>
        public enum GuideStep
        {
            Start,
            Spin,
            CashSpin,
            CoinBar,
            Claim,
            GiftGrabOpenBox,
            GiftGrabGetReward,
            GiftGrabJackpot,
            GiftGrabOpenCross,
            GiftGrabGiveUp,
        }

        /// <summary>
        /// Parsed once and shared by every instance; insideTrigger changes made by ShowGuide live
        /// only here and last for the session.
        /// </summary>
        private static GuideStepList _guideStepList = null;

        /// <summary>
        /// Returns false from day 2 on or once the step's PlayerPrefs flag is 1; otherwise it
        /// returns that step's insideTrigger. Example: Spin (1) on day 1 with guideStep1 unset
        /// shows only if guideSteps[1].insideTrigger is true, whether from the JSON or armed by
        /// ShowGuide after step 0.
        /// </summary>
        public static bool CheckNeedShowGuide(GuideStep guideStep)
        {
            if (GameManager.getInstance().DayInfo.day > 1)
            {
                return false;
            }
            if (PlayerPrefs.GetInt("guideStep" + (int)guideStep, 0) == 0)
            {
                // The asset is loaded on each qualifying call but parsed only the first time; if
                // it is missing, the table stays null and the result is false.
                TextAsset guideAsset = Resources.Load("Data/guide_position") as TextAsset;
                if (guideAsset != null)
                {
                    string json = guideAsset.text;
                    if (_guideStepList == null)
                    {
                        _guideStepList = JsonUtility.FromJson<GuideStepList>(json);
                    }
                }
                if (_guideStepList != null && _guideStepList.guideSteps[(int)guideStep].insideTrigger)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Set true when ShowGuide finds its highlight and cleared by a click on the lock sprite.
        /// </summary>
        static bool _guideIsShowing;
        public static bool CheckGuideIsShowing()
        {
            return _guideIsShowing;
        }

        public static void SetGuideIsShowState(bool isShowing)
        {
            _guideIsShowing = isShowing;
        }
        protected override void SetWindowId()
        {
            this.ID = WindowID.WindowID_Guide;
        }

        protected override void InitWindowCoreData()
        {
            base.InitWindowCoreData();
            this.windowData.windowType = UIWindowType.Fixed;
            this.windowData.navigationMode = UIWindowNavigationMode.IgnoreNavigation;
        }

        public override void InitWindowOnAwake()
        {
            base.InitWindowOnAwake();
            this.InitWindowCoreData();
        }


        /// <summary>
        /// contextData must be a DataGuideStep and _guideStepList already loaded; the trigger and
        /// PlayerPrefs flag are checked again (not the day), and the window is hidden if either
        /// fails.
        /// </summary>
        public override void ShowWindow(BaseWindowContextData contextData = null)
        {
            DataGuideStep windowContextData = contextData as DataGuideStep;
            int guideStep = (int)windowContextData.GuideStep;

            if (_guideStepList.guideSteps[guideStep].insideTrigger && PlayerPrefs.GetInt("guideStep" + guideStep, 0) == 0)
            {
                base.ShowWindow(contextData);
                ShowGuide(windowContextData.GuideStep);

            }
            else
            {
                this.HideWindowDirectly();
            }
        }

        //当前指引步骤
        private GuideStep _curGuideStep;
        //指引完成后触发的回调
        public System.Action<GuideStep> OnGuideClick;
        public void ShowGuide(GuideStep guideStep)
        {
            int idx = (int)guideStep;
            GuideStepList.GuideStep _guideStep = _guideStepList.guideSteps[idx];

            //是否显示遮罩拦截以外的点击
            if (_guideStep.cancelEnable)
            {
                int lockDepth = 500;
                LockPanel.GetComponent<UIPanel>().depth = lockDepth;
                LockPanel.SetActive(true);
                // A click outside the highlight hides the guide, clears the showing flag, and
                // passes the current step to OnGuideClick once before dropping the callback.
                UIEventListener.Get(LockSprite).onClick = (GameObject go) =>
                {
                    UICenterMasterManager.Instance.HideWindow(WindowID.WindowID_Guide);
                    SetGuideIsShowState(false);
                    if (this.OnGuideClick != null)
                    {
                        this.OnGuideClick(_curGuideStep);
                    }
                    OnGuideClick = null;
                };
            }
            else
            {
                LockPanel.SetActive(false);
            }
            _curGuideStep = guideStep;
            // The highlight is found by name in the scene; if it is missing, the window hides
            // before the step is marked done, so the same step can appear later.
            GameObject highlightObj = GameObject.Find(_guideStep.highlightName);
            if (highlightObj == null)
            {
                this.HideWindowDirectly();
                return;
            }
            SetGuideIsShowState(true);
            // With fewer than four offsets, relative 0 on left and bottom and 1 on right and top
            // tie each mask edge to the matching edge of the target, and the -10/10 values add a
            // 10-pixel margin.
            if (_guideStep.hightlightPosionOffset == null || _guideStep.hightlightPosionOffset.Count <= 0 || _guideStep.hightlightPosionOffset.Count < 4)
            {
                _mask.SetAnchor(highlightObj, -10, -10, 10, 10);
                _mask.topAnchor.relative = 1;
                _mask.bottomAnchor.relative = 0;
                _mask.rightAnchor.relative = 1;
                _mask.leftAnchor.relative = 0;
            }
            else {
                _mask.SetAnchor(highlightObj, _guideStep.hightlightPosionOffset[0], _guideStep.hightlightPosionOffset[1], _guideStep.hightlightPosionOffset[2], _guideStep.hightlightPosionOffset[3]);
            }
            // For steps after Claim that have any offsets, all anchors become relative 0.5, so
            // offsets count from the target's centre; for example -100, -50, 100, 50 give a 200 by
            // 100 hole centred on it, while 1 to 3 offsets leave a 20-pixel square there.
            if ((int)_curGuideStep > (int)GuideStep.Claim)
            {
                if (_guideStep.hightlightPosionOffset != null && _guideStep.hightlightPosionOffset.Count > 0)
                {
                    _mask.topAnchor.relative = 0.5f;
                    _mask.bottomAnchor.relative = 0.5f;
                    _mask.rightAnchor.relative = 0.5f;
                    _mask.leftAnchor.relative = 0.5f;
                }
            }

            // Destroy only takes effect at the end of the frame, so this indexed loop reaches
            // every old child and clears the previous message before the new prefab is added.
            for (int i = 0; i < _guideMessage.transform.GetChildCount(); i++)
            {
                GameObject.Destroy(_guideMessage.transform.GetChild(i).gameObject);
            }

            _guideMessage.GetComponent<UISprite>().enabled = false;
            
            // For the CashSpin step, the gift-grab message replaces the JSON-named prefab when the
            // remote switch is on.
            if (_curGuideStep == GuideStep.CashSpin && GameManager.getInstance().RemoteConfig.switchers_config.need_show_gift_grab)
            {
                AssetUtils.AddViewByPrefab(AssetUtils.GetPrefabView("guide/GuideMessageContainer_GiftGrab"), _guideMessage);
            }
            else
            {
                AssetUtils.AddViewByPrefab(AssetUtils.GetPrefabView("guide/" + _guideStep.guideMessageName), _guideMessage);
            }
            _guideMessage.GetComponent<UISprite>().MakePixelPerfect();
            // The positions come from three-element x, y, z arrays in the JSON.
            _guideMessage.transform.localPosition = new Vector3(_guideStep.guideMessagePosition[0], _guideStep.guideMessagePosition[1], _guideStep.guideMessagePosition[2]);

            _guidePerson.GetComponent<UISprite>().spriteName = _guideStep.guidePerson;
            _guidePerson.GetComponent<UISprite>().MakePixelPerfect();
            _guidePerson.transform.localPosition = new Vector3(_guideStep.guidePersonPosition[0], _guideStep.guidePersonPosition[1], _guideStep.guidePersonPosition[2]);

            // Completion is saved, and the trigger moves from this step to the next, so within the
            // session only the next step passes the trigger check; the last step arms nothing.
            PlayerPrefs.SetInt("guideStep" + idx, 1);
            _guideStep.insideTrigger = false;

            if (idx + 1 < _guideStepList.guideSteps.Count)
            {
                _guideStepList.guideSteps[idx + 1].insideTrigger = true;
            }
        }
        protected override void OnWindowHide()
        {
            // Every hide reports the current step to tracking, whether it was closed by a click or
            // hidden directly.
            Singleton<TrackCenter>.Instance.OnGuideClick(_curGuideStep);
        }
        void OnEnable()
        {
          // The mask fade restarts each time the window is enabled.
          _mask.gameObject.GetComponent<TweenAlpha>().DORestart();
        }
    }
}
