/*
 * Adventure version of BaseShootController. At game start it adds a StarController for
 * StarChallenge levels and net animations for TripleTreat levels. While enabled it loads three
 * explosion prefabs and listens for the success notification, which blows up both boards and hides
 * every ball. It replaces the base goal handling with two adventure notifications. It also adds
 * adventure-mode play counters and logs milestone events from them.
 */
namespace Controller
{
    using Framework;
    using UnityEngine;
    public class AdventureShootController : BaseShootController
    {
        [SerializeField]
        private GameObject BallExplodeEffect;
        [SerializeField]
        private GameObject RingboardExplodeEffect;
        [SerializeField]
        private GameObject RingExplodeEffect;
        
        override protected void StartGame()
        {
            base.StartGame();
            // The base start has already run, so a missing level only skips the extras for each
            // level type.
            if (Singleton<BSKData.AdventureManager>.Instance.CurrentLevel == null 
                || Singleton<BSKData.AdventureManager>.Instance.CurrentLevel.AdventureSetting == null)
            {
                return;
            }

            if (Singleton<BSKData.AdventureManager>.Instance.CurrentLevel.AdventureSetting.Type == (int)BSKData.AdventureType.StarChallenge)
            {
                base.gameObject.AddComponent<StarController>();
            }
            else if (Singleton<BSKData.AdventureManager>.Instance.CurrentLevel.AdventureSetting.Type == (int)BSKData.AdventureType.TripleTreat)
            {
                leftRingboardView.AddNetTransitionAnimation();
                rightRingboardView.AddNetTransitionAnimation();
            }
        }
        
        override protected void OnEnable()
        {
            // The prefabs are loaded from Resources each time the component is enabled, replacing
            // whatever the inspector held.
            BallExplodeEffect = Resources.Load<GameObject>("Prefabs/BallPopouOutEffect");
            RingExplodeEffect = Resources.Load<GameObject>("Prefabs/RingPopouOutEffect");
            RingboardExplodeEffect = Resources.Load<GameObject>("Prefabs/BackboardPopouOutEffect");
            
            NotificationController.Instance.AddNotificationListener(NotificationConst.ADVENTURE_AUTHORESED_SUCCESS, Explode);
            base.OnEnable();
        }
        
        public override void InitView()
        {
            base.InitView();    
            playerBallScript.gameObject.transform.localPosition = Vector3.zero;
        }
        
        override protected void OnDisable()
        {
            NotificationController.Instance.RemoveEventListener(NotificationConst.ADVENTURE_AUTHORESED_SUCCESS, Explode);
            base.OnDisable();
        }

        void Explode(Notification notific)
        {
            RingboardView ringboard;
            // The effects are placed at the ringboard on the current side, but both views receive
            // the same effect instances.
            if(currentSide == RingBoardSide.Left)
            {
                ringboard = leftRingboardView;
            }
            else
            {
                ringboard = rightRingboardView;
            }

            GameObject explodeEffect = Instantiate<GameObject>(RingExplodeEffect, ringboard.ringboard.transform.position, Quaternion.identity);
            GameObject ringboardExplodeEffect = Instantiate<GameObject>(RingboardExplodeEffect, ringboard.ringboard.transform.position, Quaternion.identity);
            leftRingboardView.BeginExplode(explodeEffect, ringboardExplodeEffect);
            rightRingboardView.BeginExplode(explodeEffect, ringboardExplodeEffect);

            foreach (UnityEngine.UI.Image ballImage in ballImages)
            {
                ballImage.gameObject.SetActive(false);
            }
            playerBallScript.gameObject.SetActive(false);
            
            // The ball particle starts at the first ball image, so ballImages must not be empty.
            GameObject ballParticle = Instantiate<GameObject>(BallExplodeEffect, ballImages[0].gameObject.transform.position, Quaternion.identity);
            ballParticle.GetComponent<ParticleSystem>().Play();
        }

        /// <summary>
        /// Does not call the base, so a goal only raises these two notifications, dropped before
        /// scored.
        /// </summary>
        override protected void WithGoal(Notification notific)
        {
            NotificationController.Instance.SendNotification(NotificationConst.ADVENTURE_DROPPED);
            NotificationController.Instance.SendNotification(NotificationConst.ADVENTURE_SCORED);
        }

        override protected void RefreshRecord()
        {
            base.RefreshRecord();
            // The counters change only in Adventure mode.
            if (Singleton<BSKData.UserDataManager>.Instance.CurrentPattern == BSKGameModel.Adventure)
            {
                Singleton<BSKData.CommonDataManager>.Instance.AdventurePlayCount++;
                Singleton<BSKData.CommonDataManager>.Instance.TotalPlayCount++;

                long currentTime = TimeUtils.ConvertDateTimeToUTC(System.DateTime.Now);
                // If DailyEnterTime is on the same day, the daily counts grow. Otherwise the daily
                // data is reset and this play counts as the first one of the day.
                if (TimeUtils.isSameDay(Singleton<BSKData.CommonDataManager>.Instance.DailyEnterTime, currentTime))
                {
                    Singleton<BSKData.CommonDataManager>.Instance.DailyAdventureCount++;
                    Singleton<BSKData.CommonDataManager>.Instance.DailyTotalPlayCount++;
                }
                else
                {
                    Singleton<BSKData.CommonDataManager>.Instance.ResetDailyData();
                    Singleton<BSKData.CommonDataManager>.Instance.DailyAdventureCount = 1;
                    Singleton<BSKData.CommonDataManager>.Instance.DailyTotalPlayCount = 1;
                }
            }
        }

        override protected void LogEvent()
        {
            base.LogEvent();

            if (Singleton<BSKData.UserDataManager>.Instance.CurrentPattern == BSKGameModel.Adventure)
            {
                Singleton<BSKEventLogger>.Instance.LogEvent("play_game_mode", "action", "challenge");

                int playCount = Singleton<BSKData.CommonDataManager>.Instance.AdventurePlayCount;
                int allPlayCount = Singleton<BSKData.CommonDataManager>.Instance.TotalPlayCount;

                // A milestone is logged only when the filter returns the count unchanged; other
                // counts are skipped.
                if (EventCountFilter.LifeTimeEventCount(playCount) == playCount)
                {
                    Singleton<BSKEventLogger>.Instance.LogEvent("lifetime_play_challenge", "action", playCount.ToString());
                }

                if (EventCountFilter.LifeTimeEventCount(allPlayCount) == allPlayCount)
                {
                    Singleton<BSKEventLogger>.Instance.LogEvent("lifetime_play_games", "action", allPlayCount.ToString());
                }

                int dailyChallenePlayCount = Singleton<BSKData.CommonDataManager>.Instance.DailyAdventureCount;
                int dailyGamePlayCount = Singleton<BSKData.CommonDataManager>.Instance.DailyTotalPlayCount;
                
                if (EventCountFilter.DailyEventCount(dailyChallenePlayCount) == dailyChallenePlayCount)
                {
                    Singleton<BSKEventLogger>.Instance.LogEvent("daily_play_challenge", "action", dailyChallenePlayCount.ToString());
                }
                
                if (EventCountFilter.DailyEventCount(dailyGamePlayCount) == dailyGamePlayCount)
                {
                    Singleton<BSKEventLogger>.Instance.LogEvent("daily_play_games", "action", dailyGamePlayCount.ToString());
                }
            }
        }
    }
}
