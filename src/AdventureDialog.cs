/*
 * Shows a level's name and description in a popup that either starts the level or closes. Start
 * sets the adventure pattern, stores the level in AdventureManager and loads the main scene after
 * the closing animation, while Close clears the current level.
 */
using BSKCore;
using BSKData;
using BSKUtil;
using UnityEngine;
using UnityEngine.UI;

public class AdventureDialog : MonoBehaviour
{
	[SerializeField]
	private Text Title;

	[SerializeField]
	private Text Desc;

	[SerializeField]
	private Button Close;

	[SerializeField]
	private Button StartGame;

	private AdventureLevel level;

	[SerializeField]
	private Animator animator;

	private void Start()
	{
	}

	private void OnEnable()
	{
		Singleton<NotificationController>.Instance.AddNotificationListener(NotificationConst.ESCAPE, Escape);
	}

	private void OnDisable()
	{
		Singleton<NotificationController>.Instance.RemoveEventListener(NotificationConst.ESCAPE, Escape);
	}

	public void OnClickClose()
	{
		Singleton<SoundController>.Instance.PlayButtonPress();
		animator.SetBool("Disappear", true);
		Invoke("CloseDialog", 0.3f);
		// The level is cleared at once, while the window itself closes after 0.3 s of animation.
		Singleton<AdventureManager>.Instance.CurrentLevel = null;
	}

	private void CloseDialog()
	{
		WindowUtil.CloseWindow(base.gameObject);
	}

	private void Escape(Notification notific)
	{
		// Closes only when this dialog is the sender's last child.
		if (notific.sender.gameObject.transform.childCount >= 1 && notific.sender.gameObject.transform.GetChild(notific.sender.gameObject.transform.childCount - 1).name == base.gameObject.name)
		{
			WindowUtil.CloseWindow(base.gameObject);
		}
	}

	private void EnterGame()
	{
		Singleton<UserDataManager>.Instance.CurrentPattern = BSKGameModel.Adventure;
		Singleton<AdventureManager>.Instance.CurrentLevel = level;
		BSKSceneManager.LoadMainScene();
	}

	private void OnClickStart(GameObject go)
	{
		Singleton<SoundController>.Instance.PlayButtonPress();
		animator.SetBool("Disappear", true);
		// Both steps wait 0.2 s so the disappear animation plays first.
		Invoke("EnterGame", 0.2f);
		Invoke("CloseDialog", 0.2f);
	}

	/// <summary>
	/// Must run before Start is clicked, since it stores the level that EnterGame uses and wires
	/// the button.
	/// </summary>
	public void ShowDialog(AdventureLevel level)
	{
		this.level = level;
		Title.text = level.LevelName;
		Desc.text = level.LevelDesc;
		BSKEventListener.Get(StartGame.gameObject).onClick = OnClickStart;
	}
}
