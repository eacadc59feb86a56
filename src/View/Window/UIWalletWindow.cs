/*
 * Shows the wallet window with two tables built from the wallet data cached in GameManager: a
 * Redeem table of cards to claim and a My Wallet table of redeemed cards. Start either requests
 * the wallet status or renders the cached data, and each status response replaces that data,
 * clears both built flags and rebuilds the active table. Toggles switch tables and rebuild only a
 * table not yet built. A successful claim plays a fly-to-wallet animation and then feeds the claim
 * response back in as new wallet data. The window can also run the claim guide, scrolling the list
 * before it shows the guide window.
 */
using System;
using System.Collections;
using Bridge.Data;
using DG.Tweening;
using NorsaRia.Scripts;
using NorsaRia.Scripts.Bridge;
using GiftClient;
using GiftCore;
using LitJson;
using Module.Wallet;
using UIFrameWork;
using UIFrameWork.Model;
using UnityEngine;
using View.Data;
using View.Holder;
using UIController = UIFrameWork.UIController;

namespace View.Window
{
    public class UIWalletWindow : UIWindowBase
    {
        /// <summary>
        /// Selects which table refreshCurrentTable builds. Redeem is the first member and so the
        /// default of _tableType, which means a new window starts on the Redeem table.
        /// </summary>
        private enum TableType
        {
            Redeem,
            MyWallet
        }

        public UIToggle bgToggle;
        public UITable redeemTable;
        public UITable walletTable;
        protected override void SetWindowId()
        {
            ID = WindowID.WindowID_Wallet;
        }

        /// <summary>
        /// The first time any toggle turns on, the event is only consumed, with no sound and no
        /// table switch; later toggle-ons do the switching.
        /// </summary>
        private bool toggleStartup = true;

        private void Start()
        {
            // Wallet data already cached in GameManager is shown at once; the status is requested
            // from the bridge only when none exists.
            if (GameManager.getInstance().WalletData == null)
            {
                Gift3Bridge.Instance.RefreshWalletStatus(onWalletStatusCallback);
            }
            else
            {
                refreshCurrentTable();
            }
        }

        /// <summary>
        /// Any nonzero meta.code leaves the cached data and tables unchanged. Both built flags are
        /// cleared because fresh data makes the hidden table stale too, and the response's data
        /// field is parsed as WalletData. The claim handler also routes its response here, so a
        /// claim response is read the same way.
        /// </summary>
        private void onWalletStatusCallback(PlatformResponse platformResponse)
        {
            if (platformResponse.meta.code != 0)
            {
                return;
            }

            isRedeemTableInit = false;
            isWalletTableInit = false;

            GameManager.getInstance().WalletData = JsonMapper.ToObject<WalletData>(platformResponse.data);
            refreshCurrentTable();
        }

        private UIWalletWindow.TableType _tableType;
        public UILabel redeemedCardLabel;
        public UIScrollView ScrollView;

        /// <summary>
        /// Only a toggle turning on acts. The toggle named "Redeem" selects the Redeem table and
        /// any other name selects My Wallet; bgToggle follows, true for Redeem and false for My
        /// Wallet.
        /// </summary>
        public void onToggleChanged(UIToggle toggle)
        {
            if (toggle.value) {
                if (toggleStartup) {
                    toggleStartup = false;
                } else {
                    AudioController.Instance.SoundPlay("game_btn");
                    if ("Redeem".Equals(toggle.name)) {
                        _tableType = UIWalletWindow.TableType.Redeem;
                        bgToggle.value = true;
                        redeemTable.gameObject.SetActive(true);
                        walletTable.gameObject.SetActive(false);
                        if (!isRedeemTableInit) {
                            // 以前初始化过Redeem table的话，则不需要刷新
                            refreshCurrentTable();
                        }
                    } else {
                        _tableType = UIWalletWindow.TableType.MyWallet;
                        bgToggle.value = false;
                        walletTable.gameObject.SetActive(true);
                        redeemTable.gameObject.SetActive(false);
                        if (!isWalletTableInit) {
                            // 以前初始化过wallet table的话，则不需要刷新
                            refreshCurrentTable();
                        }
                    }
                }
            }
        }

        private bool isRedeemTableInit;
        private bool isWalletTableInit;

        /// <summary>
        /// Rebuilds only the table named by _tableType from the cached data. It does nothing while
        /// the window is not shown or while the data or its wallet is null.
        /// </summary>
        private void refreshCurrentTable()
        {
            if (!isShown) {
                return;
            }
            WalletData _WalletData = GameManager.getInstance().WalletData;

            //检查数据合法性
            if (_WalletData == null || _WalletData.wallet == null)
            {
                return;
            }

            //WalletInfo数据，并且从中提取UI所需数据
            WalletInfo _WalletInfo = _WalletData.wallet;

            //刷新红色Badge
            if (_WalletInfo.redeemed_card_count > 0)
            {
                // With a count of zero the label is left as it was, so an earlier "My Wallet(n)"
                // text stays.
                redeemedCardLabel.text = String.Format("My Wallet({0})", _WalletInfo.redeemed_card_count);
            }

            //Currency & Currency desc
            string _Currency     = _WalletData.available_currency_list[0].currency;
            string _CurrencyDesc = _WalletData.available_currency_list[0].desc;
            // The currency and description above come from the first entry of
            // available_currency_list, which must therefore hold at least one item.
            if (_tableType == TableType.Redeem)
            {
                redeemTable.gameObject.SetActive(true);
                walletTable.gameObject.SetActive(false);
                // Old items are cleared before the rebuild. The loop ends only because each pass
                // lowers childCount, which relies on NGUITools.Destroy detaching the child from
                // the table immediately, since Unity's own destroy is deferred to the end of the
                // frame.
                while (redeemTable.transform.childCount > 0)
                {
                    NGUITools.Destroy(redeemTable.transform.GetChild(0).gameObject);
                }
                // Card 0 becomes the claimable active card with claim callbacks; every later card
                // is shown as inactive with only its item and currency description.
                for (int i = 0; i < _WalletData.card_list.Count; i++)
                {
                    CardItem _CardItem = _WalletData.card_list[i];
                    if (i == 0)//Actived Card
                    {
                        GameObject activedCard          = Instantiate(Resources.Load<GameObject>("Prefabs/ActivedCard"), redeemTable.transform);
                        ActivedCardHolder _CardHolder   = activedCard.GetComponent<ActivedCardHolder>();
                        _CardHolder.CardItem            = _CardItem;
                        _CardHolder.currency            = _Currency;
                        _CardHolder.currencyDesc        = _CurrencyDesc;
                        // The card type comes from the first entry of available_card_type_list, so
                        // that list must be non-empty whenever any card exists.
                        _CardHolder.cardType            = _WalletData.available_card_type_list[0].card_type;
                        // doClaim shows the loading overlay and doWhenClaimed hides it, whatever
                        // the claim's outcome.
                        _CardHolder.doClaim = () => ShowNetworkLoading();
                        _CardHolder.doWhenClaimed = (PlatformResponse _claimResponse, ActivedCardHolder _activedCardHolder) =>
                        {
                            HideNetworkLoading();
                            if (_claimResponse.meta.code == 0)
                            {
                                //According to the needs of BI, the parameter should be: 0.1 or 1
                                Singleton<NorsaRia.Scripts.Module.Analysis.TrackCenter>.Instance.OnClaimSucc(_CardItem.worth);
                                // Coins drop by the card's price. The cast truncates toward zero,
                                // so a fractional price of 2.5 would deduct 2.
                                GameManager.getInstance().AddCoins((int)(-_CardItem.price));

                                // HAS_CLAIM is set on every successful claim, and
                                // HAS_CLAIM_SECOND_CARD only when worth is the string "0.1"; Save
                                // writes both to disk at once.
                                PlayerPrefs.SetInt(Config.PlayerPrefsConstant.HAS_CLAIM, 1);
                                if ("0.1".Equals(_CardItem.worth))
                                {
                                    PlayerPrefs.SetInt(Config.PlayerPrefsConstant.HAS_CLAIM_SECOND_CARD, 1);
                                }
                                PlayerPrefs.Save();

                                // Applying the response rebuilds the Redeem table and destroys
                                // this card, so that step waits until the animation has finished.
                                DoClaimedTween(_activedCardHolder, () =>
                                {
                                    onWalletStatusCallback(_claimResponse);
                                });
                            }
                            else
                            {
                                //According to the needs of BI, the parameter should be: 0.1 or 1
                                Singleton<NorsaRia.Scripts.Module.Analysis.TrackCenter>.Instance.OnClaimFailed(_CardItem.worth, _claimResponse.meta.error_message);
                            }
                        };
                    }
                    else//Inactived Card
                    {
                        GameObject inactivedCard            = Instantiate(Resources.Load<GameObject>("Prefabs/InactivedCard"), redeemTable.transform);
                        InactivedCardHolder _CardHolder     = inactivedCard.GetComponent<InactivedCardHolder>();
                        _CardHolder.CardItem                = _CardItem;
                        _CardHolder.currencyDesc            = _CurrencyDesc;
                    }
                }
                redeemTable.Reposition();
                // Marks the Redeem table as built, so toggling back to it skips the rebuild until
                // new status data clears the flag.
                isRedeemTableInit = true;
            }
            else if (_tableType == UIWalletWindow.TableType.MyWallet)
            {
                redeemTable.gameObject.SetActive(false);
                walletTable.gameObject.SetActive(true);
                while (walletTable.transform.childCount > 0)
                {
                    NGUITools.Destroy(walletTable.transform.GetChild(0).gameObject);
                }

                // Each redeemed card is routed by its status string: ready_to_get_code,
                // cooling_down or complete, with complete split further by a claim_code of
                // "rejected". Any other status adds no item.
                var redeemedCardList = _WalletInfo.redeemed_card_list;
                if (redeemedCardList != null)
                {
                    foreach (var redeemedCard in redeemedCardList)
                    {
                        if ("ready_to_get_code".Equals(redeemedCard.status))
                        {
                            GameObject readyCardItem                    = Instantiate(Resources.Load<GameObject>("Prefabs/ReadyCardItem"), walletTable.transform);
                            View.Holder.ReadyCardItem _CardHolder       = readyCardItem.GetComponent<View.Holder.ReadyCardItem>();
                            _CardHolder._RedeemedCard                   = redeemedCard;
                            _CardHolder.currencyDesc                    = _CurrencyDesc;
                            _CardHolder.doWhenCardChanged = () =>
                            {
                                // isWalletTableInit before refreshCurrentTable() is used to restore status of MyWallet's card status,
                                // and change the status from READY to others like REDEEMING.
                                isWalletTableInit = false;

                                // When to change your personal info, and you want to refresh it immediately.
                                refreshCurrentTable();
                            };
                        }
                        else if ("cooling_down".Equals(redeemedCard.status))
                        {
                            GameObject coolDownCardItem                 = Instantiate(Resources.Load<GameObject>("Prefabs/CoolDownCardItem"), walletTable.transform);
                            View.Holder.CoolDownCardHolder _CardHolder  = coolDownCardItem.GetComponent<View.Holder.CoolDownCardHolder>();
                            _CardHolder._RedeemedCard                   = redeemedCard;
                            _CardHolder.currencyDesc                    = _CurrencyDesc;
                            _CardHolder.doWhenCountFinish = () =>
                            {
                                // When a cooldown ends, the whole wallet status is fetched again,
                                // and the response rebuilds the active table.
                                Gift3Bridge.Instance.RefreshWalletStatus(onWalletStatusCallback);
                            };
                        }
                        else if ("complete".Equals(redeemedCard.status))
                        {
                            if ("rejected".Equals(redeemedCard.claim_code))
                            {
                                GameObject rejectedCardItem             = Instantiate(Resources.Load<GameObject>("Prefabs/RejectedCardItem"), walletTable.transform);
                                View.Holder.RejectedCardHolder _CardHolder  = rejectedCardItem.GetComponent<View.Holder.RejectedCardHolder>();
                                _CardHolder._RedeemedCard               = redeemedCard;
                                _CardHolder.currencyDesc                = _CurrencyDesc;
                            }
                            else
                            {
                                GameObject completeCardItem             = Instantiate(Resources.Load<GameObject>("Prefabs/CompleteCardItem"), walletTable.transform);
                                View.Holder.CompleteCardHolder _CardHolder  = completeCardItem.GetComponent<View.Holder.CompleteCardHolder>();
                                _CardHolder.currencyDesc                = _CurrencyDesc;
                                _CardHolder._RedeemedCard               = redeemedCard;
                            }
                        }
                    }
                    // Reposition runs only when the list exists, but the table counts as built
                    // either way.
                    walletTable.Reposition();
                }

                isWalletTableInit = true;
            }
        }

        public Transform WalletPosition;

        /// <summary>
        /// Animates the claimed card flying into the wallet button, then runs doWhenTweenFinish and
        /// pulses the button.
        /// </summary>
        private void DoClaimedTween(ActivedCardHolder activedCardHolder, Action doWhenTweenFinish)
        {
            // A hidden window skips the animation but still takes the claim's result.
            if (!isShown) {
                if (doWhenTweenFinish != null)
                {
                    doWhenTweenFinish();
                }
                return;
            }
            var cardTransform = activedCardHolder.transform;
            var cardTransformLocalPosition = cardTransform.localPosition;
            var cardTransformLocalRotation = cardTransform.localRotation;
            // The starting local transform is saved so the card can be put back after it has
            // flown.
            var cardTransformLocalScale = cardTransform.localScale;

            // First step: a 0.2 s nudge of 5 units left and 5 units up.
            var cardTransformLocalMove = cardTransform.DOLocalMove(
                new Vector3(cardTransformLocalPosition.x-5f, cardTransformLocalPosition.y+5f),
                0.2f);

            //Rotate & Scale & Move to WalletPosition
            var cardMovePath = cardTransform.DOPath(new[]{cardTransform.position, WalletPosition.position}, 0.5f, PathType.CatmullRom);
            var cardRotate = cardTransform.DOLocalRotate(new Vector3(0,0,-180), 0.5f);
            var cardScale = cardTransform.DOScale(new Vector3(0.1f, 0.1f), 0.5f);
            // The path's start point is the card's world position as captured here, before the
            // nudge plays. The path, the rotation to -180 degrees and the shrink to 0.1 all start
            // at time 0 of this sub-sequence and last 0.5 s each, so the sub-sequence ends after
            // 0.5 s.
            var rotateScaleMoveTween = DOTween.Sequence().Append(cardMovePath).Insert(0, cardRotate).Insert(0, cardScale);

            // Full order: the nudge, a 0.005 s gap, the claim button scaled to 0 at once, then the
            // 0.5 s flight, about 0.705 s in all before the callback.
            DOTween.Sequence()
                .Append(cardTransformLocalMove)
                .AppendInterval(0.005f)
                .Append(activedCardHolder.claimButton.transform.DOScale(0, 0))
                .Append(rotateScaleMoveTween)
                .AppendCallback(() =>
            {

                //Invisible
                {
                    // The card gets its saved local position, rotation and scale back before
                    // doWhenTweenFinish runs.
                    cardTransform.localPosition = cardTransformLocalPosition;
                    cardTransform.localRotation = cardTransformLocalRotation;
                    cardTransform.localScale = cardTransformLocalScale;

                }

                float _WalletButtonTweenTime = 0.5f;

                if (doWhenTweenFinish != null)
                {
                    doWhenTweenFinish();
                }

                //Tween WalletPosition Animation
                {
                    // The wallet button snaps to scale 0, then steps through 1, 1.2, 0.9 and 1 in
                    // four tweens of 0.125 s each (0.5 s divided by four).
                    DOTween.Sequence()
                        .Append(WalletPosition.DOScale(new Vector3(0f, 0f), 0.0f))
                        .Append(WalletPosition.DOScale(new Vector3(1f, 1f), _WalletButtonTweenTime / 4))
                        .Append(WalletPosition.DOScale(new Vector3(1.2f, 1.2f), _WalletButtonTweenTime / 4))
                        .Append(WalletPosition.DOScale(new Vector3(0.9f, 0.9f), _WalletButtonTweenTime / 4))
                        .Append(WalletPosition.DOScale(new Vector3(1f, 1f), _WalletButtonTweenTime / 4));
                }
            });
        }
        public override void InitWindowOnAwake()
        {
            InitWindowCoreData();
        }
        protected override void InitWindowCoreData()
        {
            windowData.showMode = UIWindowShowMode.HideOtherWindow;
            windowData.navigationMode = UIWindowNavigationMode.NormalNavigation;
        }
        /// <summary>
        /// Leaves the navigation stack first, then destroys this window object immediately rather
        /// than at the end of the frame.
        /// </summary>
        public void CloseWindow()
        {
            UICenterMasterManager.Instance.PopNavigationWindow();
            NGUITools.DestroyImmediate(gameObject);
        }

        public override void ShowWindow(BaseWindowContextData contextData = null)
        {
            base.ShowWindow(contextData);
            // For the claim guide, input is locked and the list scrolls by -1 fifteen times, 0.1 s
            // apart, then back by +1 fifteen times. Only then does the guide window open, and
            // HideGuide later unlocks input.
            if (UIGuideWindow.CheckNeedShowGuide(UIGuideWindow.GuideStep.Claim))
            {
                IsLock = true;
                StartCoroutine(RepeatAction(0.1f, 15, () =>
                {
                    ScrollView.Scroll(-1);
                }, () =>
                {
                    StartCoroutine(RepeatAction(0.1f, 15, () =>
                    {
                        ScrollView.Scroll(1);
                    }, () =>
                    {
                        UICenterMasterManager.Instance.ShowWindow(WindowID.WindowID_Guide,
                            new ShowWindowData()
                            {
                                contextData = new DataGuideStep() {GuideStep = UIGuideWindow.GuideStep.Claim}
                            });
                    }));
                }));
            }
        }

        /// <summary>
        /// The listener for notification 28004 is registered only while this object is enabled;
        /// OnDisable removes the same handler when the window is disabled.
        /// </summary>
        private void OnEnable()
        {
            Singleton<global::NotificationController>.Instance.AddNotificationListener(
                28004u, HideGuide);
        }

        private void OnDisable()
        {
            Singleton<global::NotificationController>.Instance.RemoveEventListener(
                28004u, HideGuide);
        }

        private void HideGuide(global::Notification notification)
        {
            // Nothing changes unless the guide is showing; otherwise the guide window, the guide
            // flag and IsLock are reset together.
            if (UIGuideWindow.CheckGuideIsShowing())
            {
                UICenterMasterManager.Instance.HideWindow(WindowID.WindowID_Guide);
                UIGuideWindow.SetGuideIsShowState(false);
                IsLock = false;
            }
        }

        /// <summary>
        /// Runs onStep count times, dTime seconds apart, then onDone once. Each step starts a
        /// new coroutine with count reduced by one.
        /// </summary>
        private IEnumerator RepeatAction(float dTime, int count, Action onStep, Action onDone)
        {
            // count-- tests the old value. A count of 15 therefore runs onStep 15 times, with a
            // wait after each, and onDone runs on the sixteenth call, about 1.5 s after the first
            // step.
            if (count-- > 0)
            {
                onStep();
                yield return new WaitForSeconds(dTime);
                StartCoroutine(RepeatAction(dTime, count, onStep, onDone));
            }
            else
            {
                onDone();
            }
        }
    }
}
