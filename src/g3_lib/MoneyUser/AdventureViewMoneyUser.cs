/*
 * Runs a timed adventure shooting round. Start opens the 3D ShootView window, attaches and wires
 * an AdventureShootController, resets the score and sets the end time from the configured
 * duration. Update refreshes the countdown until it reaches zero. Then, once, it completes the
 * game, sends the score to the network and shows a busy overlay. On reply or error it hides the
 * overlay, closes the view and invokes onReward or onFail.
 */
using System;
using Controller;
using UnityEngine;
using UnityEngine.UI;

namespace g3_lib.MoneyUser
{
		public class AdventureViewMoneyUser : MonoBehaviour
		{
				private GameObject _shootView;
				/// <summary>
				/// Cached remaining time, changed only by SetCoolDownLabel. Update tests this
				/// cached value, so the round ends on the first refresh after the end time.
				/// </summary>
				TimeSpan _coolDownRemainTime;
				DateTime _endTime;
				public Text CountDownTime;
				private float _mDeltaTime;
				private bool _countFinish=false;
				public GoalSetting PlayerGoalSetting;
				public Text ScoreText;
				public Action<Module.Game.GameReward> onReward;
				public Action onFail;
				public Module.GameInfo GameInfo;
				// Use this for initialization
				void Start ()
				{
						InitShootView ();
					PlayerGoalSetting.currentScore = 0;

						_endTime = DateTime.UtcNow.AddSeconds (MoneyUserGameConfig.Instance.GameDuration);
						SetCoolDownLabel();
				}

				void SetCoolDownLabel(){
					_coolDownRemainTime = _endTime - DateTime.UtcNow;
					// Clamped so the label never shows a negative time; 3.456 seconds left shows
					// as 3.46s.
					CountDownTime.text = string.Format ("{0:F2}s", Math.Max (_coolDownRemainTime.TotalSeconds, 0));
				}

				void OnEnable() {
					// Paired with the removal in OnDisable, so goal updates reach this view only
					// while it is enabled.
					Singleton<NotificationController>.Instance.AddNotificationListener(NotificationId.GoalNotification, OnGoal);
				}

				void OnDisable() {
					Singleton<NotificationController>.Instance.RemoveEventListener(NotificationId.GoalNotification, OnGoal);
				}

				void OnGoal (Notification notification)
				{
						// Shows the score multiplied by the game level, so a score of 4 at level 3
						// shows 12; the request sends the unscaled score.
						ScoreText.text = (PlayerGoalSetting.currentScore*GameInfo.game_level).ToString ();
				}
				void InitShootView() {
						_shootView= BSKUtil.WindowUtil.ShowThreeDWindow("ShootView");
						AdventureShootController shootController = _shootView.AddComponent<AdventureShootController>();
						if (shootController)
						{
								shootController.name = "AdventureShootController";
								shootController.InitView();
								// These UI objects are found by name in the scene; if one is
								// missing, Find returns null and the chained GetComponent throws.
								shootController.ScorePluseTxt = GameObject.Find("TextPlusScore").GetComponent<Text>();
								shootController.BallPluseTxt = GameObject.Find("TextPlusBall").GetComponent<Text>();
								shootController.PlusTxt = GameObject.Find("TextPlus");
						}
				}
				// Update is called once per frame
				void Update ()
				{
					if (_coolDownRemainTime.TotalSeconds > 0f) {
						this._mDeltaTime += Time.deltaTime;

						// Subtracting 0.01 instead of resetting keeps the leftover time, with at
						// most one label refresh per frame.
						if (this._mDeltaTime >= 0.01f) {
							SetCoolDownLabel ();
							this._mDeltaTime -= 0.01f;
						}
					}
					else if (!_countFinish) {
						// Set before the network call so later frames skip this branch and the
						// score is sent only once.
						_countFinish = true;
						MonoSingleton<GameController>.Instance.ChangeStateToComplete ();
						Bridge.Data.PlayGameRequest request = new Bridge.Data.PlayGameRequest () {
							game_id = GameInfo.game_id,
							game_level = GameInfo.game_level,
							score = PlayerGoalSetting.currentScore
						};
						Singleton<NotificationController>.Instance.SendNotification (NotificationId.AdventureAnulus, new object[] {  });
						NorsaRia.Scripts.Bridge.Gift3Network.PlayGame (request, (Module.Game.GameReward gameReward) => {
							// Both callbacks close the overlay and then the view, so either
							// outcome returns to the start view.
							Singleton<NotificationController>.Instance.SendNotification (NotificationId.AdventureAnulusClose, new object[] {  });
							Close ();
							if (onReward != null) {
								onReward (gameReward);
							}
						}, (GiftUnityNetwork.NetworkError error) => {
							Singleton<NotificationController>.Instance.SendNotification (NotificationId.AdventureAnulusClose, new object[] {  });
							Close ();
							if (onFail != null) {
								onFail ();
							}
						});
					}
				}

				void Close(){
					// Requires a parent holding a StartViewMoneyUser child; that view is
					// reactivated as this one is destroyed.
					Destroy (GameObject.Find("AdventureShootController"));
					Destroy (gameObject);
					transform.parent.Find ("StartViewMoneyUser").gameObject.SetActive (true);	
				}
		}
}
