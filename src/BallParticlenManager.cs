/*
 * Keeps the ball effects for the current ball skin: two smoke particles, a burning-ball sprite,
 * the skin's particle and its tone colour. Init first maps each skin name to its tone colour from
 * the CSV rows, then calls UpdateParticle. UpdateParticle reloads the shared assets and picks the
 * particle and tone for the skin BallSkinManager reports, so call it again after the skin changes.
 */
using UnityEngine;
using Singleton;
using System.Collections.Generic;
using BSKData;
using BSKUtil;
public class BallParticlenManager : Singleton<BallParticlenManager>
{
    private GameObject _Particlen;
    private GameObject _SmokeLittle;
    private GameObject _SmokeBig;

    private Sprite lightingBallSprite;
    private Sprite blackBallSprite;
    private Color toneColor;

    Dictionary<string, Color> particlenModelDic = new Dictionary<string, Color>();

    #region 外部接口
    /// <summary>
    /// Call this only once. A second call re-adds every skin name, and Dictionary.Add throws on a
    /// duplicate key; duplicate names in the CSV throw the same way.
    /// </summary>
    public void Init()
    {
        LoadParticleSystemList();
        UpdateParticle();
    }

    public GameObject Particlen
    {
        get { return _Particlen; }
    }
    public GameObject SmokeLittle
    {
        get { return _SmokeLittle; }
    }
    public GameObject SmokeBig
    {
        get { return _SmokeBig; }
    }
    public Sprite LightingBallSprite
    {
        get { return lightingBallSprite; }
    }
    public Sprite BlackBallSprite
    {
        get { return blackBallSprite; }
    }
    public Color ToneColor
    {
        get { return toneColor; }
    }
    #endregion
    private void InitParticleSystem()
    {
        _SmokeLittle = ResourceUtils.GetParticle("Smoke_little");
        _SmokeBig = ResourceUtils.GetParticle("Smoke_big");
        lightingBallSprite = ResourceUtils.GetSprite("Ball_Burning");
    
    }

    void LoadParticleSystemList()
    {
        List<TBallSkinResModel> particlenList = CSVModelManager.Instance.GetTBallSkinResModels();
        foreach (var particlenModel in particlenList)
        {
            // Keys are the skin names as strings, so they can be matched against BallSkinManager's
            // CurrentBallSkinName.
            particlenModelDic.Add(particlenModel.BallSkinName.ToString(), particlenModel.Tone);
        }
    }

    void SelectParticleSystem()
    {
        string currentBallSkinName = BallSkinManager.Instance.CurrentBallSkinName;
        // If the current skin has no CSV row, the previous particle and tone stay in place. Before
        // any match they are null and the default colour.
        if (particlenModelDic.ContainsKey(currentBallSkinName))
        {
            // The skin name doubles as the particle resource name.
            _Particlen = ResourceUtils.GetParticle(currentBallSkinName);
            toneColor = particlenModelDic[currentBallSkinName];
        }
    }

    public void UpdateParticle()
    {
        InitParticleSystem();
        SelectParticleSystem();
    }
}
