/*
 * Map entry for one game. It chooses its sprites and the window to open from entryType, the remote
 * skin config and the app identifier. Active lights the wheel and touch art and lets Play open the
 * window, which gets GameInfo wrapped in a DataGameInfoFromMap. End greys the wheel and blocks
 * Play again, and before any Active call, Play does nothing.
 */
using DG.Tweening;
using NorsaRia.Scripts;
using UIFrameWork;
using UIFrameWork.Model;
using UnityEngine;
using View.Data;

namespace Widget.Game
{
    public class GameEntry : BaseGame
    {

        public GameObject LightWheel;
        public GameObject LightTouch;

        public GameObject GrayWheel;
        public GameObject GrayTouch;


        public static float WHEEL_HEIGTH = 220;
        public static float STAR_HEIGHT = 80;

        /// <summary>
        /// Gates Play; only Active sets it and only End clears it.
        /// </summary>
        protected bool ActivedGame = false;

        public EntryType entryType = EntryType.None;

        /// <summary>
        /// Only QuickHit entries change sprites here; every other entry type keeps its existing
        /// sprites.
        /// </summary>
        protected override void InitInStart()
        {
            if (entryType == EntryType.QuickHit)
            {
                var light = LightTouch.GetComponent<UISprite>();
                var gray = GrayTouch.GetComponent<UISprite>();
                // The first case is a var pattern with a when guard, so it runs only for a
                // non-null, enabled config; a null or disabled config falls to default.
                switch (GameManager.getInstance().RemoteConfig.misc_config.skin_game_in_money_config)
                {
                    case var skin_game_in_money_config
                        when skin_game_in_money_config!=null && skin_game_in_money_config.enable:
                    {
                        // Each matched identifier gets a per-level name such as bskLevel2 for
                        // GameLevel 2, and the light and gray sprites always share that name.
                        if (Application.identifier == "com.interlinked.games.bubble.reward")
                        {
                            light.spriteName = string.Format("bubbleLevel{0}", GameLevel);
                            gray.spriteName = string.Format("bubbleLevel{0}", GameLevel);
                        }
                        else if (Application.identifier == "com.interlinked.games.slam.dunk")
                        {
                            light.spriteName = string.Format("bskLevel{0}", GameLevel);
                            gray.spriteName = string.Format("bskLevel{0}", GameLevel);
                        }
                        else if (Application.identifier == "com.interlinked.games.space.track")
                        {
                            light.spriteName = string.Format("spaceLevel{0}", GameLevel);
                            gray.spriteName = string.Format("spaceLevel{0}", GameLevel);
                        }
                        else if (Application.identifier == "com.interlinked.games.jumpup.man")
                        {
                            light.spriteName = string.Format("jum{0}", GameLevel);
                            gray.spriteName = string.Format("jum{0}", GameLevel);
                        }
                        else
                        {
                            // Level 1 uses 3@3x; every other value, including 0 or negative
                            // levels, uses 6@3x.
                            if (GameLevel == 1)
                            {
                                light.spriteName = "3@3x";
                                gray.spriteName = "3@3x";
                            }
                            else
                            {
                                light.spriteName = "6@3x";
                                gray.spriteName = "6@3x";
                            }
                        }

                        break;
                    }
                    // Same level rule as the unmatched-identifier branch above.
                    default:
                        if (GameLevel == 1)
                        {
                            light.spriteName = "3@3x";
                            gray.spriteName = "3@3x";
                        }
                        else
                        {
                            light.spriteName = "6@3x";
                            gray.spriteName = "6@3x";
                        }

                        break;
                }
            }
        }

        public override void Play()
        {
            // Taps before Active, or after End, do nothing.
            if (ActivedGame)
            {
                // An entryType of None matches no case, so this default id is passed to ShowWindow
                // as is.
                WindowID windowId=WindowID.WindowID_Invaild;
                switch (entryType)
                {
                    case  EntryType.Spin:
                        windowId = WindowID.WindowID_Game_LuckySpin;
                        break;
                    case  EntryType.Slot:
                        windowId = WindowID.WindowID_Game_Slot;
                        break;
                    case  EntryType.QuickHit:
                    {
                        // The config is read again on each Play. If it changes after Start, the
                        // window chosen here can differ from the sprite picked in InitInStart.
                        GiftClient.SkinGameInMoneyConfig skinGameInMoneyConfig = GameManager.getInstance().RemoteConfig.misc_config.skin_game_in_money_config;
                        // The identifier-to-window mapping follows the sprite choice in
                        // InitInStart, and unmatched identifiers or a disabled config fall back to
                        // the QuickHit window.
                        if (skinGameInMoneyConfig != null && skinGameInMoneyConfig.enable)
                        {
                            if (Application.identifier=="com.interlinked.games.bubble.reward")
                                windowId = WindowID.WindowID_Game_Bubbles;
                            else if (Application.identifier== "com.interlinked.games.slam.dunk")
                                windowId = WindowID.WindowID_Game_BSK;
                            else if (Application.identifier== "com.interlinked.games.jumpup.man")
                                windowId = WindowID.WindowID_Game_JumpupMan;
                            else if (Application.identifier== "com.interlinked.games.space.track")
                                windowId = WindowID.WindowID_Game_Plane;
                            else
                                windowId = WindowID.WindowID_Game_QuickHit;
                        }
                        else
                        {
                            windowId = WindowID.WindowID_Game_QuickHit;
                        }
                        break;
                    }
                }

                // The window receives whatever GameInfo holds at this moment, so SetGameInfo must
                // have run before this call.
                UICenterMasterManager.Instance.ShowWindow(windowId,new ShowWindowData
                {
                    contextData = new DataGameInfoFromMap()
                    {
                        GameInfoData = GameInfo
                    }
                });
            }
        }

        public override void Active()
        {
            ActivedGame = true;
            GrayTouch.SetActive(false);
            LightTouch.SetActive(true);
            GrayWheel.SetActive(false);
            LightWheel.SetActive(true);
        }

        /// <summary>
        /// Greys the wheel but still shows the light touch art and hides the gray one.
        /// </summary>
        public override void End()
        {
            ActivedGame = false;
            GrayWheel.SetActive(true);
            LightWheel.SetActive(false);
            GrayTouch.SetActive(false);
            LightTouch.SetActive(true);
        }

        public enum EntryType
        {
            None,
            Spin,
            Slot,
            QuickHit
        }
    }
}
