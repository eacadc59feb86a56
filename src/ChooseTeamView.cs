/*
 * Builds a horizontal scrolling team picker. Each team gets one item, placed between two spacer
 * items, and the chosen team's marker is highlighted and tweened to the viewport center. Awake
 * collects child objects, and Start then runs InitData, InitView and InitGridView in that order,
 * because the grid needs the prefabs and the selection state those steps set. The first OnGUI call
 * then selects the middle team once its item exists. The choose button stores the selection in
 * TeamManager and opens the confirm popup.
 */
using System.Collections.Generic;
using BSKData;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChooseTeamView : MonoBehaviour
{
    private const string ITEM_NAME = "ChooseTeamItem";
    private const string EMPTY_ITEM_NAME = "ChooseTeamEmptyItem";

    private Dictionary<string, GameObject> allObjects;

    private GameObject _GridView;
    private GameObject _ChooseTeamItem;
    private GameObject _EmptyItem;
    private UnityEngine.UI.ScrollRect _ScrollRect;
    private string currentTeamName;
    private RectTransform _ViewPointTransform;
    private RectTransform _ContentTransform;

    private Dictionary<string, GameObject> itemDic;
    private Dictionary<string, GameObject> selectedImgDic;
    private Text _TeamNameText;
    private bool isInit;

    void Awake()
    {
        allObjects = GameUIUtils.CollectAllGameObjects (gameObject);
    }

    // Use this for initialization
    void Start()
    {
        InitData ();
        InitView ();
        InitGridView ();
    }

    void OnGUI()
    {
        // Runs once: the initial selection waits until the grid built in Start exists, then isInit
        // stops repeats.
        if (isInit) {
            OnClickTeam (itemDic [currentTeamName]);
            isInit = false;
        }
    }

    private void InitData()
    {
        // Starts on the middle team: 7 teams give index 3, and 6 teams also give index 3.
        int index = Singleton<TeamManager>.Instance.TeamNameDic.Count / 2;
        currentTeamName = Singleton<TeamManager>.Instance.TeamNameDic [index];
        itemDic = new Dictionary<string, GameObject> ();

        selectedImgDic = new Dictionary<string, GameObject> ();

        isInit = true;
    }

    private void InitView()
    {
        _ChooseTeamItem = BSKUtil.ResourceUtils.GetPrefabView (ITEM_NAME);
        _EmptyItem = BSKUtil.ResourceUtils.GetPrefabView (EMPTY_ITEM_NAME);
        _ScrollRect = allObjects["ScrollRect"].GetComponent<UnityEngine.UI.ScrollRect> ();
        _ViewPointTransform = _ScrollRect.viewport;
        _ContentTransform = _ScrollRect.content;
        _GridView = allObjects ["Grid"].gameObject;
        _TeamNameText = allObjects ["TxtTeamName"].GetComponent<Text> ();
        _TeamNameText.text = currentTeamName;

        GameObject _BtnGo = allObjects ["BtnChoose"];
        BSKCore.BSKEventListener.Get (_BtnGo).onClick = OnChoose;
    }
    private void OnChoose(GameObject obj)
    {
        // OnClickTeam writes the selection to CommonDataManager, while this confirm step writes it
        // to TeamManager, which ConfirmView reads.
        Singleton<TeamManager>.Instance.CurrentTeamName = currentTeamName;
        BSKUtil.WindowUtil.ShowPopUpWindow ("ChooseTeamConfirmView");
    }
    private void InitGridView()
    {
        // A spacer item pads the list at the start, and a matching one is added after the loop.
        GameUIUtils.AddViewByPrefab (_EmptyItem, _GridView);

        for (int i = 0; i < Singleton<TeamManager>.Instance.TeamNameDic.Count;++i) {
            string teamName = Singleton<TeamManager>.Instance.TeamNameDic [i];
            GameObject _CurrentItem = GameUIUtils.AddViewByPrefab (_ChooseTeamItem, _GridView);
            var _CurrentAllObjects = GameUIUtils.CollectAllGameObjects (_CurrentItem);
            // The item is named after its team because OnClickTeam uses item.name as the key into
            // selectedImgDic.
            _CurrentItem.name = teamName;
            var _NameText = _CurrentAllObjects ["TxtTeamName"].GetComponent<Text> ();
            _NameText.text = teamName;
            var _ImgGo = _CurrentAllObjects ["ImgChoosen"];
            selectedImgDic.Add (teamName, _ImgGo);
            var _ImgChoosen = _CurrentAllObjects ["TeamLogo"].GetComponent<Image> ();
            _ImgChoosen.sprite = Singleton<TeamManager>.Instance.TeamImgDic [teamName];
            Button _Btn = _CurrentAllObjects ["BtnTeam"].GetComponent<Button> ();
            // _CurrentItem is declared inside the loop, so each listener captures its own item.
            _Btn.onClick.AddListener (()=> OnClickTeam(_CurrentItem));
            if (!itemDic.ContainsKey (teamName)) {
                itemDic.Add (teamName, _CurrentItem);
            }
        }
        GameUIUtils.AddViewByPrefab (_EmptyItem, _GridView);
    }

    private void OnClickTeam(GameObject item)
    {
        // The old team's marker is hidden before currentTeamName changes, and the new one is shown
        // after, so only one marker stays visible.
        if (!string.IsNullOrEmpty (currentTeamName)) {
            CenterToSelected (item);
            selectedImgDic [currentTeamName].SetActive (false);
            currentTeamName = item.name;
            selectedImgDic [currentTeamName].SetActive (true);
            Singleton<CommonDataManager>.Instance.CurrentTeamName = currentTeamName;
            _TeamNameText.text = currentTeamName;
        }
    }

    private void CenterToSelected(GameObject _SelectedGo)
    {
        // Converts the scroll rect width to world units by multiplying sizeDelta by the lossy x
        // scale.
        float scorllWidth = this._ScrollRect.gameObject.GetComponent<RectTransform> ().sizeDelta.x * this._ScrollRect.gameObject.transform.lossyScale.x;
        RectTransform _CurrentItemRT = _SelectedGo.GetComponent<RectTransform> ();

        Vector3 viewCenter = this._ViewPointTransform.localPosition + (Vector3)this._ViewPointTransform.rect.center;
        Vector3 itemPos = _CurrentItemRT.position;
        // Wraps the item's x into one scroll width; with width 10, x = 23 becomes 3.
        itemPos.x = itemPos.x % scorllWidth;

        Vector3 delta = viewCenter - itemPos;
        delta.z = 0;

        // Moves the content by the offset between the view center and the item, keeping the item's
        // y. DOTween then animates the content to that position over one second.
        Vector3 finishPosition = _ContentTransform.position + delta;

        finishPosition.y = itemPos.y;

        DOTween.To (()=> _ContentTransform.position , x=> _ContentTransform.position = x , finishPosition, 1f);
    }
}
