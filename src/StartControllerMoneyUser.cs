/*
 * Drives the money-user start screen. It draws one heart per star in GameInfo, lit up to the
 * collected count, and on entry spawns the adventure prefab. Entry lights the next heart, hands
 * GameInfo to the adventure view, relays its reward and fail callbacks outward, and reports the
 * switch to play through onGameStart.
 */
using System;
using g3_lib.MoneyUser;
using Module.Game;
using UnityEngine;

public class StartControllerMoneyUser : MonoBehaviour {
    [SerializeField] private StartViewMoneyUser StartView;
    [SerializeField] private Transform           RootView;

    [SerializeField] private GameObject AdventurePrefab;
    [SerializeField] private GameObject HeartPrefab;

    [SerializeField] private Transform HeartsContainer;

    /// <summary>
    /// Index of the next heart to light; each reward updates it.
    /// </summary>
    private int _collectedStar;

    public Action<GameReward> onReward;
    public Action onFail;
    public Action onGameStart;

    public UIFrameWork.UIWindowBase UiWindowBase;

    public Module.GameInfo GameInfo;

    private void Start() {
        GameController.Instance.ChangeStateToStartUp();
        refreshHearts(GameInfo.star_count, GameInfo.collected_star);
    }

    /// <summary>
    /// Lights the first collectedStarCount hearts, e.g. 5 stars with 2 collected gives two on and
    /// three off. Destroy takes effect at frame end, so removing the old children does not shift
    /// the loop's indices.
    /// </summary>
    private void refreshHearts(int starCount, int collectedStarCount) {
        _collectedStar = collectedStarCount;
        //clean old hearts
        for (int i = 0; i < HeartsContainer.childCount; i++) {
            Destroy(HeartsContainer.GetChild(i).gameObject);
        }

        for (int i = 0; i < starCount; i++) {
            var       heart     = Instantiate(HeartPrefab, HeartsContainer);
            Heart heartScript = heart.GetComponent<Heart>();
            if (i < collectedStarCount) {
                heartScript.On();
            } else {
                heartScript.Off();
            }
        }
    }

    public void PlayEnterAnimation() {
        // Ignored while the window is locked.
        if (UiWindowBase.IsLock) return;
        StartView.EnterGame();
    }

    public void EnterClassicGame() {
        try {
            // If the index is past the last heart, it is reported through reportError and entry
            // still goes on.
            HeartsContainer.GetChild(_collectedStar).GetComponent<Heart>().On();
        }
        catch (Exception) {
            GiftCore.General.AppUnityBridge
                    .Instance
                    .reportError("Transform child out of bound when EnterClassicGame: " +
                                 $"collectedStar={_collectedStar} maxStarCount;={GameInfo.star_count} childCount={HeartsContainer.childCount}");
        }

        //start game
        var adventure      = Instantiate(AdventurePrefab, RootView);
        var adventureView  = adventure.GetComponent<AdventureViewMoneyUser>();
        adventureView.GameInfo = GameInfo;
        adventureView.onReward = (gameReward) => {
            // The collected count is replaced before callers are told.
            _collectedStar = gameReward.collected_star;

            if (onReward != null) {
                onReward(gameReward);
            }
        };

        adventureView.onFail = () => {
            // Dims the heart lit on entry, at the same _collectedStar index; with every star
            // collected none was lit.
            if (_collectedStar < HeartsContainer.childCount) {
                HeartsContainer.GetChild(_collectedStar).GetComponent<Heart>().Off();
            }
            if (onFail != null) {
                onFail();
            }
        };

        GameController.Instance.ChangeStateToPlay();
        // The start screen hides itself once play begins.
        gameObject.SetActive(false);

        if (onGameStart != null) {
            onGameStart();
        }
    }
}
