/*
 * Quick Hit mini-game window. LoadUiByLevel instantiates the level prefab and finds its parts by
 * name, and initView records their resting positions and wires the start button. Starting adds a
 * star, slides the title bar, back button, start button and star bar out of the way, then swaps
 * the idle cat for the tap holder. TapCatHolder reports back through onQuickHitReward, which puts
 * everything back. A null result removes the added star; any other result goes to showReward.
 */
using BaseCore.Singleton;
using DG.Tweening;
using Module;
using Module.Game;
using UnityEngine;
using View.Data;
using View.Holder;
using Widget.Game;
using GiftUtils;
using UIFrameWork;

namespace View.Window
{
    public class UIQuickHitWindow : UIBaseGameWindow
    {
        private GameObject IdelCatHolder;
        private TapCatHolder TapCatHolder;
        private GameObject StartButton;
        /// <summary>
        /// Resting positions captured in initView and restored in onQuickHitReward.
        /// </summary>
        private Vector3 TitleBarOrginalPostion;
        private Vector3 BackButtonOrginalPostion;

        private Vector3 _startBtnOrginalPotion;
        private Vector3 _starOrginalPosition;
        private GameObject StarBar;

        public UIQuickHitWindow()
        {
        }

        public void onQuickHitReward(GameReward gameReward)
        {
            ShowLockCollider();
            TapCatHolder.gameObject.SetActive(false);
            IdelCatHolder.SetActive(true);
            // The title and back button snap back at once, while the start button and star bar
            // tween back together over 1 second.
            this.CommonBars.TitleBar.transform.localPosition = TitleBarOrginalPostion;
            this.CommonBars.BackButton.transform.localPosition = BackButtonOrginalPostion;
            DOTween.Sequence().Append(StartButton.transform.DOLocalMoveY(_startBtnOrginalPotion.y, 1f))
                .Insert(0, StarBar.transform.DOLocalMoveY(_starOrginalPosition.y, 1f));
            // Null means no reward: the star added on start is taken back and input unlocked.
            // Otherwise the collider stays on for showReward.
            if (gameReward == null)
            {
                starsBar.Subtract();
                HideLockCollider();
                return;
            }
            this.curGameReward = gameReward;
            showReward("Quick Hit");
        }


        public override void initView(GameInfo gameInfo)
        {
            base.initView(gameInfo);
            TapCatHolder.gameObject.SetActive(false);
            IdelCatHolder.SetActive(true);
            TapCatHolder.OnHitReward = onQuickHitReward;
            TitleBarOrginalPostion = this.CommonBars.TitleBar.transform.localPosition;
            BackButtonOrginalPostion = this.CommonBars.BackButton.transform.localPosition;
            _starOrginalPosition = StarBar.transform.localPosition;
            _startBtnOrginalPotion = StartButton.transform.localPosition;
            // Start pushes the title up 220 and the back button down 220, and drops the start
            // button and star bar 600 below their current spots, all over 1 second. IsLock is set
            // when the tap holder takes over.
            UIEventListener.Get(StartButton).onClick = delegate(GameObject o)
            {
                ShowLockCollider();
                starsBar.Add();
                DOTween.Sequence().Append(this.CommonBars.TitleBar.transform.DOLocalMoveY(TitleBarOrginalPostion.y + 220, 1))
                    .Insert(0,this.CommonBars.BackButton.transform.DOLocalMoveY(BackButtonOrginalPostion.y - 220, 1))
                    .Insert(0, StartButton.transform.DOLocalMoveY(StartButton.transform.localPosition.y - 600, 1))
                    .Insert(0, StarBar.transform.DOLocalMoveY(StarBar.transform.localPosition.y - 600, 1))
                    .AppendCallback(() =>
                {
                    HideLockCollider();
                    IsLock = true;
                    IdelCatHolder.SetActive(false);
                    TapCatHolder.GameInfo = _GameInfo;
                    TapCatHolder.gameObject.SetActive(true);
                });
            };
        }

        /// <summary>
        /// Loads "Prefabs/QuickHitLevel" plus the level, e.g. level 2 loads QuickHitLevel2, then
        /// looks parts up by name across the whole window. Each named object must exist in the
        /// prefab, and the fields initView uses are only assigned here.
        /// </summary>
        protected override void LoadUiByLevel(int gameInfoGameLevel)
        {
            GameObject quickHitPrefab = Resources.Load<GameObject>("Prefabs/QuickHitLevel" + gameInfoGameLevel);
            Instantiate(quickHitPrefab, gameObject.transform);
            var allObjects = GameUIUtils.CollectAllGameObjects(gameObject);
            StartButton = allObjects["StartBtn"];
            InitStarsBar(allObjects["StarsBarContainer"].transform);
            StarBar = allObjects["StarsBarContainer"];
            IdelCatHolder = allObjects["IdelCat"];
            TapCatHolder = allObjects["TapCat"].GetComponent<TapCatHolder>();
        }

        public override void InitWindowOnAwake()
        {
            InitWindowCoreData();
        }

        protected override void SetWindowId()
        {
            ID = WindowID.WindowID_Game_QuickHit;
        }

        protected override void InitWindowCoreData()
        {
            base.InitWindowCoreData();
            windowData.showMode = UIFrameWork.UIWindowShowMode.HideOtherWindow;
            windowData.navigationMode = UIFrameWork.UIWindowNavigationMode.NormalNavigation;
        }
    }
}
