/*
 * Shows one level marker from LevelItemModel, which the owner must assign before calling RefreshUI
 * after Awake. Normal levels show their index as text; Jackpot and SuperJackpot hide the label,
 * show the star icon and use the super background. IsCurrentBox picks the selected background for
 * normal levels and turns on SelectedBg for every type.
 */
using System.Collections.Generic;

using UnityEngine;
using DG.Tweening;
using Widget;

public class GiftGrabLevelItem : MonoBehaviour
{
    private Dictionary<string, GameObject> _allobjects;

    [HideInInspector]
    public GiftGrabLevelItemModel LevelItemModel;

    void Awake()
    {
        _allobjects = GameUIUtils.CollectAllGameObjects(gameObject);
    }

    public void RefreshUI()
    {
        // Looked up by name on each call; the four children must exist or the indexer throws.
        var bgSprite = _allobjects["LevelBg"].GetComponent<UISprite>();
        var levelLabel = _allobjects["LevelValue"].GetComponent<UILabel>();
        var selectedBgobj = _allobjects["SelectedBg"];
        var jackpotIcon = _allobjects["StarIcon"];
        switch (LevelItemModel.Type)
        {
            case GiftGrabLevelType.Normal:
                jackpotIcon.SetActive(false);
                levelLabel.gameObject.SetActive(true);
                levelLabel.text = LevelItemModel.index.ToString();
                gameObject.name = "GiftGrabLevelItem_" + LevelItemModel.index;
                break;
            case GiftGrabLevelType.Jackpot:
                jackpotIcon.SetActive(true);
                levelLabel.gameObject.SetActive(false);
                gameObject.name = "GiftGrabLevelItem_" + LevelItemModel.Type;
                break;
            case GiftGrabLevelType.SuperJackpot:
                jackpotIcon.SetActive(true);
                levelLabel.gameObject.SetActive(false);
                gameObject.name = "GiftGrabLevelItem_" + LevelItemModel.Type;
                break;
        }

        // Jackpot types ignore IsCurrentBox for the background sprite.
        if (LevelItemModel.Type == GiftGrabLevelType.SuperJackpot || LevelItemModel.Type == GiftGrabLevelType.Jackpot)
            bgSprite.spriteName = "level_bg_super";
        else
            bgSprite.spriteName = LevelItemModel.IsCurrentBox ? "level_bg_selected" : "level_bg_normal";

        selectedBgobj.SetActive(LevelItemModel.IsCurrentBox);
    }

    public enum GiftGrabLevelType
    {
        Normal,
        Jackpot,
        SuperJackpot,
    }

    public class GiftGrabLevelItemModel
    {
        /// <summary>
        /// A string, used unchanged as label text and as the object name suffix.
        /// </summary>
        public string index;
        public GiftGrabLevelType Type;
        public bool IsCurrentBox;
    }
}
