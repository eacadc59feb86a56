using BSKUtil;
using UnityEngine;

/// <summary>
/// The AI ball's effects: the two smokes and the particles of the AI's skin.
/// </summary>
public class AIParticleManager : Singleton<AIParticleManager>
{
    public GameObject SmokeLittle
    {
        get { return ResourceUtils.GetParticle("Smoke_little"); }
    }

    public GameObject SmokeBig
    {
        get { return ResourceUtils.GetParticle("Smoke_big"); }
    }

    public GameObject Particlen
    {
        get { return ResourceUtils.GetParticle(BSKData.BallSkinManager.Instance.AIBallSkin.name); }
    }
}
