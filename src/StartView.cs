/*
 * Drives the start screen's widgets on request from StartController: PvP lock look and its toast,
 * adventure progress bar, skin preview marquee and current skin, local and world records, IAP and
 * restore buttons, and the animator state. ShowCurrentSkin only caches the sprite, and Update
 * copies it onto the image every frame. Start may also open the rate-us prompt.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using BSKData;
using BSK.Billing.IAP;
using Tool.Load;
using Config;
using GiftCore.General;

public class StartView : MonoBehaviour {

    [Header("pvp模式相关")]
    [SerializeField]
    Transform _PvpRoot;
    [SerializeField]
    Image _PvpIcon;
    [SerializeField]
    Text _PvpUnlockProgressTxt;
    [SerializeField]
    Text _PvpUnlockToastTxt;
    [SerializeField]
    GameObject _PvpUnlockToast;
    [SerializeField]
    Color _UnlockColor = Color.white;
    [SerializeField]
    Color _LockColor = Color.black;

    [Header("挑战相关")]
    [SerializeField]
    Transform _AdvRoot;
    [SerializeField]
    Image _AdvProgressImg;
    [SerializeField]
    Text _AdvProgressText;

    [Header("皮肤相关")]
    [SerializeField]
    Transform _SkinRoot;
    [SerializeField]
    GameObject _RedDot;
    [SerializeField]
    Image _CurrentSkin;
    [SerializeField]
    Image _SkinPreview;
    /// <summary>
    /// Seconds between marquee sprite changes.
    /// </summary>
    public float MaqueeInterval = 1.6f;

    [Header("纪录相关")]
    [SerializeField]
    Transform _RecordRoot;
    [SerializeField]
    Text _LocalRecordPrefix;
    [SerializeField]
    Text _LocalRecordText;
    [SerializeField]
    Text _WorldRecordPrefix;
    [SerializeField]
    Text _WorldRecordText;

    [Header("IAP相关")]
    [SerializeField]
    Transform _IapRoot;
    [SerializeField]
    Text _IapPrice;

    [Header("动画相关")]
    [SerializeField]
    GameObject _Fire;
    [SerializeField]
    Animator animator;

    [Header("审核相关")]
    [SerializeField]
    GameObject _ResotreBtn;

    private Sprite curBallSkin;

    private void Start()
    {
        MonoSingleton<GameController>.Instance.ChangeStateToStartUp();
        // Rate-us shows only when the remote switch is on, it has not been shown before, and the
        // app has started at least five times. Storing HAS_RATE_US as 1 keeps it from showing
        // again.
        if (NorsaRia.Scripts.GameManager.getInstance().RemoteConfig.switchers_config.need_show_rate_us && PlayerPrefs.GetInt(PlayerPrefsConstant.HAS_RATE_US) != 1 && PlayerPrefs.GetInt(PlayerPrefsConstant.START_COUNT) >= 5)
        {
            BaseCore.Singleton.MonoSingleton<AppUnityBridge>.Instance._ShowRateUs();
            PlayerPrefs.SetInt(PlayerPrefsConstant.HAS_RATE_US, 1);
        }
    }

    void Update()
    {
        if (curBallSkin != null)
        {
            // The sprite is rewritten every frame, so a sprite set on _CurrentSkin elsewhere is
            // overwritten by the cached one.
            _CurrentSkin.sprite = curBallSkin;
        }
    }

    public void OnClickBuy()
    {
        
    }

    public void ShowIAP(bool show)
    {
        _IapRoot.gameObject.SetActive(show);
    }

    public void ShowRestoreBtn(bool show)
    {
        if(_ResotreBtn)
        {
            _ResotreBtn.SetActive(show);
        }
    }

    public void RefreshIAPStatus()
    {
        _IapRoot.gameObject.SetActive(false);
    }

    public void ShowLocalRecord(string record)
    {
        // Null or empty hides the prefix label and clears the value.
        if(string.IsNullOrEmpty(record))
        {
            _LocalRecordPrefix.gameObject.SetActive(false);
            _LocalRecordText.text = string.Empty;
        }
        else
        {
            _LocalRecordPrefix.gameObject.SetActive(true);
            _LocalRecordText.text = record;
        }
    }

    public void ShowWorldRecord(string record)
    {
        // Both labels are optional; without them, the call does nothing.
        if(_WorldRecordPrefix != null && _WorldRecordText != null)
        {
            if (string.IsNullOrEmpty(record))
            {
                _WorldRecordPrefix.gameObject.SetActive(false);
                _WorldRecordText.text = string.Empty;
            }
            else
            {
                _WorldRecordPrefix.gameObject.SetActive(true);
                _WorldRecordText.text = record;
            }
        }
    }

    public void ShowSkinReddot(bool show)
    {
        _RedDot.SetActive(show);
    }

    public void MarqueeBallSkins(List<Sprite> sprites)
    {
        StartCoroutine(MarqueeShow(sprites));
    }

    IEnumerator MarqueeShow(List<Sprite> sprites) {
        while(true)
        {
            // With int arguments, the upper bound is excluded, so the index runs 0..Count-1 and
            // the list needs at least one sprite. The loop runs until the GameObject is
            // deactivated or destroyed.
            Sprite curSkin = sprites[UnityEngine.Random.RandomRange(0, sprites.Count)];
            _SkinPreview.sprite = curSkin;
            yield return new WaitForSeconds(MaqueeInterval);
        }
    }

    public void ShowCurrentSkin(Sprite sprite)
    {
        curBallSkin = sprite;
    }

    public void ShowPvpBtn()
    {
        _PvpIcon.color = _UnlockColor;
        _PvpUnlockProgressTxt.gameObject.SetActive(false);
        _PvpUnlockToastTxt.gameObject.SetActive(false);
        _PvpUnlockToast.gameObject.SetActive(false);
    }

    public void ShowLockedPvp(string lockText)
    {
        // The locked look darkens the icon, shows the progress text and hides the toast.
        _PvpIcon.color = _LockColor;
        _PvpUnlockProgressTxt.gameObject.SetActive(true);
        _PvpUnlockProgressTxt.text = lockText;
        _PvpUnlockToastTxt.gameObject.SetActive(false);
        _PvpUnlockToast.gameObject.SetActive(false);
    }

    public void ShowPopupUpWindow(string msg)
    {
        // The lock toast lives under the PvP widgets, and StartController times its dismissal.
        _PvpUnlockToastTxt.gameObject.SetActive(true);
        _PvpUnlockToast.gameObject.SetActive(true);
        _PvpUnlockToastTxt.text = msg;
    }

    public void DismissPopupUpWindow()
    {
        _PvpUnlockToastTxt.gameObject.SetActive(false);
        _PvpUnlockToast.gameObject.SetActive(false);
    }

    public void ShowAdventureProgress(int value, int max)
    {
        // Example: value 3 and max 10 fill 0.3 of the bar and show "3/10".
        _AdvProgressImg.fillAmount = ((float)value) / max;
        _AdvProgressText.text = string.Format("{0}/{1}", value, max);
    }

    public void EnterGame()
    {
        // Entering the game or skin view limits the fire effect to one particle; EnterNormal only
        // resets the animator state.
        _Fire.GetComponent<ParticleSystem>().maxParticles = 1;
        // The animator "state" values used here are 0 for normal, 1 for skin and 2 for game.
        animator.SetInteger("state", 2);
    }

    public void EnterSkin()
    {
        _Fire.GetComponent<ParticleSystem>().maxParticles = 1;
        animator.SetInteger("state", 1);
    }

    public void EnterNormal()
    {
        animator.SetInteger("state", 0);
    }
}
