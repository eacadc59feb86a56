/*
 * Runs a three-line slot game inside the shared game window. initView parses the configured reward
 * list into integers. LoadUiByLevel loads the level prefab and finds the start button, its punch
 * animation, the stars bar and the three SlotLine components, which InitInStart relies on when it
 * wires the click. A click locks input, spins every line, asks the server to play, and maps the
 * returned reward to a stop index for each line. stopSlot then halts the lines one after another,
 * and the last line to stop starts the reward display, or the rollback on network failure.
 */
using System;
using System.Collections.Generic;
using Bridge.Data;
using DG.Tweening;
using NorsaRia.Scripts;
using NorsaRia.Scripts.Bridge;
using GiftClient;
using GiftGame;
using GiftUnityNetwork;
using Module.Game;
using UIFrameWork;
using UnityEngine;
using Widget;

namespace View.Window
{
    public class UISlotWindow : UIBaseGameWindow
    {
        SlotLine[] SlotLines;

        private List<int> rewardInts;

        private GameObject startButton;
        private Sequence _StartBtnPunchAnim;

        protected override void SetWindowId()
        {
            ID = WindowID.WindowID_Game_Slot;
        }

        public override void InitWindowOnAwake()
        {
            InitWindowCoreData();
        }

        protected override void InitInStart()
        {
            base.InitInStart();
            UIEventListener.Get(startButton).onClick = startGame;
        }

        public override void initView(Module.GameInfo gameInfo)
        {
            base.initView(gameInfo);

            var rewards = gameInfo.game_config.reward_list;
            rewardInts = new List<int>();
            // reward_list is a comma-separated string of integers; for "10,50,100" rewardInts
            // becomes [10, 50, 100], so a win of 50 later maps to index 1. Any item that is not an
            // integer makes int.Parse throw.
            var items = rewards.Split(',');
            foreach (var s in items)
            {
                rewardInts.Add(int.Parse(s));
            }
        }

        protected override void LoadUiByLevel(int gameInfoGameLevel)
        {
            var levelPrefab =
                Resources.Load<GameObject>("Prefabs/SlotLevel" + gameInfoGameLevel);
            Instantiate(levelPrefab, gameObject.transform);

            var allGameObjects = GameUIUtils.CollectAllGameObjects(gameObject);

            startButton = allGameObjects["StartBtn"];
            _StartBtnPunchAnim = GiftUtils.AnimationUtils.GetBtnPunchAnim(startButton.transform, startButton.transform.localPosition.y, -startButton.GetComponent<UISprite>().height);

            InitStarsBar(allGameObjects["StarsBarContainer"].transform);


            // Exactly three lines named Line0 to Line2 are expected; stopSlot and the game-end
            // callback rely on index 2 existing.
            SlotLines = new SlotLine[3];
            for (int i = 0; i < 3; i++)
            {
                SlotLines[i] = allGameObjects["Line" + i].GetComponent<SlotLine>();
            }
        }

        protected override void InitWindowCoreData()
        {
            windowData.showMode = UIWindowShowMode.HideOtherWindow;
            windowData.navigationMode = UIWindowNavigationMode.NormalNavigation;
        }

        public void startGame(GameObject o)
        {
            ShowLockCollider();
            if (_StartBtnPunchAnim != null)
            {
                _StartBtnPunchAnim.Pause();
            }
            foreach (var slotLine in SlotLines)
            {
                slotLine.startSlot();
            }

            // The star added here is taken back by starsBar.Subtract() if the request fails.
            starsBar.Add();

            var req = new PlayGameRequest
            {
                game_id = _GameInfo.game_id,
                game_level = _GameInfo.game_level
            };
            Gift3Network.PlayGame(req, delegate(GameReward output)
            {
                curGameReward = output;

                var stopReward = output.reward;

                var stopIndex = new int[3];
                // No win gives the distinct indices 1, 2, 3, while a win stops all three lines on
                // the reward's position in rewardInts. For example, reward 100 with [10, 50, 100]
                // gives 2, 2, 2. A reward absent from the list gives -1 on every line.
                if (stopReward <= 0)
                {
                    stopIndex[0] = 1;
                    stopIndex[1] = 2;
                    stopIndex[2] = 3;
                }
                else
                {
                    stopIndex[0] = stopIndex[1] = stopIndex[2] = rewardInts.IndexOf(stopReward);
                }

                stopSlot(stopIndex, delegate
                {
                    showReward("Slot");

                    if (_StartBtnPunchAnim != null)
                    {
                        _StartBtnPunchAnim.Restart();
                    }
                });
            }, delegate(NetworkError onFail)
            {
                // On failure the lines still stop on 1, 2, 3, and only then is the star removed
                // and input unlocked.
                var stopIndex = new int[3];
                stopIndex[0] = 1;
                stopIndex[1] = 2;
                stopIndex[2] = 3;

                stopSlot(stopIndex, delegate
                {
                    starsBar.Subtract();
                    HideLockCollider();
                });
            });
        }

        public void stopSlot(int[] rewardsIndex, Action gameEnd)
        {
            for (int i = 0; i < SlotLines.Length; i++)
            {
                var slotLine = SlotLines[i];
                var j = i;
                StartCoroutine(DelayAction(0.8f * i, () => { slotLine.stop(rewardsIndex[j], j == 2 ? gameEnd : null); }));
            }
        }
    }
}
