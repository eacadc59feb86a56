using BSKData;
using BSKUtil;
using UnityEngine;
using UnityEngine.UI;

public class AdventureItemView : MonoBehaviour
{
	private AdventureLevel level;

	[SerializeField]
	private Image Background;

	[SerializeField]
	private Text LevelIndex;

	[SerializeField]
	private Button EnterGame;

	[Space(20f)]
	[SerializeField]
	private Sprite NoPassBg;

	[SerializeField]
	private Sprite PassBg;

	[SerializeField]
	private Color NoPassColor;

	[SerializeField]
	private Color PassColor;

	/// <summary>
	/// A passed level gets IdleColor with PassColor text. Others get ActiveColor with NoPassColor.
	/// </summary>
	public void LoadView(AdventureLevel level)
	{
		this.level = level;
		TAdventureSetting adventureSetting = level.AdventureSetting;
		Color colorFromString = ColorUtils.GetColorFromString(adventureSetting.IdleColor);
		Color colorFromString2 = ColorUtils.GetColorFromString(adventureSetting.ActiveColor);
		LevelIndex.text = level.AdventureSetting.ID.ToString();
		bool passPlayAdventureLevel = Singleton<CommonDataManager>.Instance.GetPassPlayAdventureLevel(level.AdventureSetting.ID);
		if (passPlayAdventureLevel)
		{
			Background.color = colorFromString;
			LevelIndex.color = PassColor;
		}
		else
		{
			Background.color = colorFromString2;
			LevelIndex.color = NoPassColor;
		}
	}

	/// <summary>
	/// Opens the dialog and hands it this item's level. LoadView must have run first so level is
	/// set.
	/// </summary>
	public void ShowAdventureDialog()
	{
		Singleton<SoundController>.Instance.PlayButtonPress();
		GameObject gameObject = WindowUtil.ShowPopUpWindow("AdventureDialog");
		AdventureDialog component = gameObject.GetComponent<AdventureDialog>();
		component.ShowDialog(level);
		AdventureGameRecord adventureGameRecord = Singleton<GameRecordManager>.Instance.TopAdventureGameRecord(level.AdventureSetting.ID);
	}
}
