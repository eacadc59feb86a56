/*
 * Shows the pop-up offered when a Gift Grab run goes badly. It animates in a title, lays out one
 * card per reward collected so far, then slides in buttons to continue by watching an ad, continue
 * by spending a heart, or give up. Rewards come from the box manager's TotlalUserReward when the
 * window is shown. Both continue paths close the window before invoking OnGamePlayOn. Giving up
 * opens the lose-reward window, and only a confirmation there sends the reward request and closes
 * this window and the main Gift Grab window.
 */
using GiftGrab;
using GiftGrab.GiftGrabOpenBox;
using UnityEngine;
using UIFrameWork;
using UIFrameWork.Model;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;
using Singleton;
using NorsaRia.Scripts;
using NorsaRia.Scripts.Dialog;
using GiftCore.General;
using Widget;
using View.Window;
using View.Data;
using GiftClient;
using NorsaRia.Scripts.Module.Analysis;
using UnityEngine.UI;
using GiftUnityNetwork;

public class UIGiftGrabBadLuckWindow : UIWindowBase
{
	//其他参数
	private int cardsIndex = 0;
	/// <summary>
	/// Horizontal offset for two cards, which sit at x = -180 and x = 180; cardPos3 places three
	/// cards at x = -320, 0 and 320.
	/// </summary>
	Vector2 cardPos2 = new Vector2(180f, 0);
	Vector2 cardPos3 = new Vector2(320f, 0);
	/// <summary>
	/// World-space target of the title's DOMove in Start.
	/// </summary>
	Vector2 titlePos = new Vector2(0f, 0.9f);

	//UI上的组件
	public GameObject coinCard;
	public GameObject giftCard;
	public GameObject heartCard;
	public Transform content;
	/// <summary>
	/// Filled in ShowWindow, and PositionOfCards picks the layout from its Count; changing it while
	/// RewardCards enumerates it would throw InvalidOperationException.
	/// </summary>
	public Dictionary<GiftGrabRewardItem.GiftGrabRewardType, GiftClient.GiftGrabSingleStageReward> rewardIDic;
	public GameObject playHeart;
	public GameObject giveUp;
	public GameObject title;
	public GameObject btns;
	public GameObject textUp;
	public GameObject textDown;

	private Dictionary<string, GameObject> _allobjects;

	/// <summary>
	/// Invoked after this window has closed, when the player continues either by ad or by heart.
	/// </summary>
	public Action OnGamePlayOn;

	protected override void SetWindowId()
	{
		this.ID = WindowID.WindowID_GiftGrabBadLuck;
	}

	public override void InitWindowOnAwake()
	{
		base.InitWindowOnAwake();
		this.InitWindowCoreData();
		// Start looks up buttons by name in this map, so it has to be filled here before Start
		// runs.
		_allobjects = GameUIUtils.CollectAllGameObjects(this.gameObject);
	}

	//初始化界面Data
	protected override void InitWindowCoreData()
	{
		base.InitWindowCoreData();
		this.windowData.windowType = UIWindowType.PopUp;
		this.windowData.showMode = UIWindowShowMode.DoNothing;
		this.windowData.navigationMode = UIWindowNavigationMode.NormalNavigation;
	}
	//显示界面
	public override void ShowWindow(UIFrameWork.Model.BaseWindowContextData contextData = null)
	{
		base.ShowWindow(contextData);
		rewardIDic = GiftGrabOpenBoxManager.Instance.TotlalUserReward;
	}

	void Start()
	{
		// Exactly one of the heart and give-up buttons is shown; the heart option appears when at
		// least one heart remains.
		if (GiftGrabOpenBoxManager.Instance.CurHeartCount > 0)
		{
			this.playHeart.SetActive(true);
			this.giveUp.SetActive(false);
		}
		else
		{
			this.playHeart.SetActive(false);
			this.giveUp.SetActive(true);
		}

		// Each lookup throws KeyNotFoundException if the window has no child object with that
		// name.
		_allobjects["Video"].GetComponent<GameButton>().doWhenButtonClick = this.PlayVideo;
		_allobjects["GiveUp"].GetComponent<GameButton>().doWhenButtonClick = this.GiveUpGame;
		_allobjects["Heart"].GetComponent<GameButton>().doWhenButtonClick = this.PlayWithHeart;
		// The title move (0.5 s) and the top text scale (0.5 s) play one after the other, so the
		// card coroutine starts about 1 s after Start.
		Sequence sequence = DOTween.Sequence();
		sequence.Append(this.title.transform.DOMove(titlePos, 0.5f)).Append(this.textUp.transform.DOScale(Vector3.one, 0.5f)); //title动	
		sequence.AppendCallback(this.InstantiateRewardsCard);
	}
	
	void InstantiateRewardsCard()
	{
		StartCoroutine(RewardCards());
	}

	IEnumerator RewardCards()
	{
		if (rewardIDic != null)
		{
			yield return new WaitForSeconds(0.5f); //Delay 0.5s

			// Cards appear in dictionary enumeration order with a 0.2 s pause after each entry; an
			// entry whose reward_type matches none of the three strings creates no card and leaves
			// cardsIndex unchanged, yet still pauses.
			foreach (var item in rewardIDic)
			{
				var rewardItem = item.Value;
				if (rewardItem.reward_type == "coin")
				{
					GameObject coinObj = GameObject.Instantiate(coinCard, content);
					// Coin amounts get a '+' prefix, card amounts a '$' prefix, and heart amounts
					// are shown as received.
					coinObj.GetComponent<ShowRewardText>().reward = "+" + rewardItem.reward;
					PositionOfCards(coinObj);
				}
				if (rewardItem.reward_type == "card")
				{
					GameObject stickerObj = GameObject.Instantiate(giftCard, content);
					stickerObj.GetComponent<ShowRewardText>().reward = "$" + rewardItem.reward;
					PositionOfCards(stickerObj);
				}
				if (rewardItem.reward_type == "heart")
				{
					GameObject heartObj = GameObject.Instantiate(heartCard, content);
					heartObj.GetComponent<ShowRewardText>().reward = rewardItem.reward;
					PositionOfCards(heartObj);
				}
				yield return new WaitForSeconds(0.2f);
			}
		}

		// After the cards, the lower text scales in over 0.4 s; 0.125 s after that starts, the
		// buttons slide to the origin over 0.3 s with an overshoot ease.
		yield return new WaitForSeconds(0.45f);
		textDown.transform.DOScale(Vector3.one, 0.4f);
		yield return new WaitForSeconds(0.125f);
		btns.transform.DOMove(Vector3.zero, 0.3f).SetEase(Ease.OutBack).OnComplete(() =>
		{
			// Runs once the button slide finishes; CheckNeedShowGuide decides whether the give-up
			// guide step is due.
			if(UIGuideWindow.CheckNeedShowGuide(UIGuideWindow.GuideStep.GiftGrabGiveUp))
			{
				UICenterMasterManager.Instance.ShowWindow(WindowID.WindowID_Guide, new ShowWindowData()
				{
					contextData = new DataGuideStep()
					{
						GuideStep = UIGuideWindow.GuideStep.GiftGrabGiveUp,
					}
				});
			}
		});
	}

	/// <summary>
	/// Layout depends on the total reward count, not on how many cards were made. With 3 rewards,
	/// successive calls put cards at x = -320, 0 and 320; with 2, at -180 and 180; with 1, at 0.
	/// Any other count leaves the card where Instantiate put it.
	/// </summary>
	void PositionOfCards(GameObject curCard)
	{
		if (rewardIDic.Count == 3)
		{
			if (cardsIndex == 0)
			{
				curCard.transform.localPosition = new Vector2(-this.cardPos3.x, this.cardPos3.y);
				cardsIndex++;
			}
			else if (cardsIndex == 1)
			{
				curCard.transform.localPosition = new Vector2(0, 0);
				cardsIndex++;
			}
			else if (cardsIndex == 2)
			{
				curCard.transform.localPosition = new Vector2(cardPos3.x, cardPos3.y);
			}
		}
		if (rewardIDic.Count == 2)
		{
			if (cardsIndex == 0)
			{
				curCard.transform.localPosition = new Vector2(-this.cardPos2.x, this.cardPos2.y);
				cardsIndex++;
			}
			else if (cardsIndex == 1)
			{
				curCard.transform.localPosition = new Vector2(this.cardPos2.x, this.cardPos2.y);
			}
		}
		else if (rewardIDic.Count == 1)
		{
			curCard.transform.localPosition = new Vector2(0, 0);
		}
	}

	public void PlayVideo()
	{
	    if (UIGuideWindow.CheckGuideIsShowing())
	    {
	        UICenterMasterManager.Instance.HideWindow(WindowID.WindowID_Guide);
	        UIGuideWindow.SetGuideIsShowState(false);
	    }
		TrackCenter.Instance.OnGiftGrabClick("BadLuck", "play_on_with_ad");
		// The continue path runs only inside the ad callback: the window closes, the bonus is
		// reported, then OnGamePlayOn fires.
		GiftAdsShowManager.Instance.ShowFunnelAd("GiftGrabPlayOn", delegate
		{
			CloseWindow();
			AppUnityBridge.Instance.onGameBonus(1, 2, 1, "gift_grab_heart");
			if (OnGamePlayOn != null)
			{
				OnGamePlayOn();
			}
		});
	}

	public void PlayWithHeart()
	{
		TrackCenter.Instance.OnGiftGrabClick("BadLuck", "play_on_with_heart");
		// Spends one heart and reports one use; this button is shown only when CurHeartCount was
		// above zero in Start.
		GiftGrabOpenBoxManager.Instance.CurHeartCount--;
		AppUnityBridge.Instance.onGameUse("gift_grab_heart", 1, 0);
		CloseWindow();
		if (OnGamePlayOn != null)
		{
			OnGamePlayOn();
		}
	}

	public void GiveUpGame()
	{
		TrackCenter.Instance.OnGiftGrabClick("BadLuck", "give_up");
		// Nothing is sent from here. The fail report and reward request run only if the player
		// confirms in the lose-reward window, whose continue button just closes that window and
		// leaves this one open.
		var loseRewardWindow = UICenterMasterManager.Instance.ShowWindow(WindowID.WindowID_GiftGrabLoseReward) as UIGiftGrabLoseRewardWindow;
		loseRewardWindow.OnGiveUpClick = delegate
		{
			AppUnityBridge.Instance.onFailGameLevel(TrackCenter.Instance.gameDay() + "_gift_grab_" + GiftGrabOpenBoxManager.Instance.CurOpenStage);
			this.ShowNetworkLoading();
			// Stage index 0 is sent on this path, while the give-up window sends the current
			// stage. Success and failure both hide the loading indicator and close this window and
			// the main window, so the run ends either way; only success updates the coin total,
			// from the response.
			Client.GiftGrabGetReward(new GiftGrabGetRewardAPIInput
			{
				finished_stage_index = 0,
				used_heart_count = GiftGrabOpenBoxManager.Instance.UsedHeartCount()
			}, delegate (GiftGrabGetRewardAPIOutput giftGrabReward)
			{
				this.HideNetworkLoading();
				GameManager.getInstance().Coins = giftGrabReward.user.coins;
				this.CloseWindow();
				GiftGrabOpenBoxManager.Instance.CloseGiftGrabMainWindow();
			}, delegate (NetworkError error)
			{
				HideNetworkLoading();
				AppUnityBridge.Instance.showToast(error.code + " :: " + error.message);
				this.CloseWindow();
				GiftGrabOpenBoxManager.Instance.CloseGiftGrabMainWindow();
			});
		};
	}
    /// <summary>
    /// Pops the navigation stack before destroying the object; every continue and give-up path of
    /// this window ends here.
    /// </summary>
    public void CloseWindow()
    {
        UICenterMasterManager.Instance.PopNavigationWindow(null);
        NGUITools.DestroyImmediate(this.gameObject);
    }
}
