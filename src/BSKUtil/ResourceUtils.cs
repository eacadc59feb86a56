using UnityEngine;

namespace BSKUtil
{
/// <summary>
/// Art and prefabs by name: sprites under Sprites/, particle effects under Particles/, views under
/// Prefabs/.
/// </summary>
public static class ResourceUtils
{
    public static Sprite GetSprite(string name)
    {
        return Resources.Load<Sprite>("Sprites/" + name);
    }

    public static GameObject GetParticle(string name)
    {
        return Resources.Load<GameObject>("Particles/" + name);
    }

    public static GameObject GetPrefabView(string name)
    {
        return Resources.Load<GameObject>("Prefabs/" + name);
    }
}
}
