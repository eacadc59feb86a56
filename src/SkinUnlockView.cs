/*
 * Fills the dialog's image, name and text from a BallSkinModel; OK plays the button sound, closes
 * the dialog and then sends UNLOCK_NEXT. InitView wires the OK click, so it must run before the
 * button does anything.
 */
using BSKCore;
using BSKData;
using BSKUtil;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The dialog of a newly unlocked skin. OK closes it and asks for the next one.
/// </summary>
public class SkinUnlockView : MonoBehaviour
{
    [SerializeField]
    private Image _SkinImage;
    [SerializeField]
    private Text _SkinName;
    [SerializeField]
    private Text _SkinDesc;
    [SerializeField]
    private Button _BtnOk;

    public void InitView()
    {
        BSKEventListener.Get(_BtnOk.gameObject).onClick = OnClickOk;
    }

    public void Show(BallSkinModel skin)
    {
        _SkinImage.sprite = skin.BallSprite;
        _SkinName.text = skin.Skin.SkinName;
        // The text under the name is the description of the skin's unlock condition.
        _SkinDesc.text = skin.Condition.Description;
    }

    private void OnClickOk(GameObject go)
    {
        Singleton<SoundController>.Instance.PlayButtonPress();
        WindowUtil.CloseWindow(gameObject);
        Singleton<NotificationController>.Instance.SendNotification(NotificationConst.UNLOCK_NEXT);
    }
}
