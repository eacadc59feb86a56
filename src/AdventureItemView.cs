/*
 * Renders one level button in the level list, coloured by whether the level has been passed, and
 * opens AdventureDialog for that level when pressed.
 */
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

	public void LoadView(AdventureLevel level)
	{
		this.level = level;
		TAdventureSetting adventureSetting = level.AdventureSetting;
		Color idleColor = ColorUtils.GetColorFromString(adventureSetting.IdleColor);
		Color activeColor = ColorUtils.GetColorFromString(adventureSetting.ActiveColor);
		LevelIndex.text = level.AdventureSetting.ID.ToString();
		bool passPlayAdventureLevel = Singleton<CommonDataManager>.Instance.GetPassPlayAdventureLevel(level.AdventureSetting.ID);
		// Passed levels take the setting's idle colour with PassColor text; all others take the
		// active colour with NoPassColor.
		if (passPlayAdventureLevel)
		{
			Background.color = idleColor;
			LevelIndex.color = PassColor;
		}
		else
		{
			Background.color = activeColor;
			LevelIndex.color = NoPassColor;
		}
	}

	/// <summary>
	/// LoadView must have run first, since the dialog is filled from the stored level.
	/// </summary>
	public void ShowAdventureDialog()
	{
		Singleton<SoundController>.Instance.PlayButtonPress();
		GameObject window = WindowUtil.ShowPopUpWindow("AdventureDialog");
		AdventureDialog dialog = window.GetComponent<AdventureDialog>();
		dialog.ShowDialog(level);
		AdventureGameRecord adventureGameRecord = Singleton<GameRecordManager>.Instance.TopAdventureGameRecord(level.AdventureSetting.ID);
	}
}
