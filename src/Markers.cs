using UnityEngine;

/// <summary>
/// Marks an object that the pause menu destroys when the game is left.
/// </summary>
public class SelfDestory : MonoBehaviour
{
}

/// <summary>
/// Marks an object that is hidden rather than destroyed when its part is done.
/// </summary>
public class SelfHide : MonoBehaviour
{
}

/// <summary>
/// Marks the collider of a star the ball can collect.
/// </summary>
public class StarCollision : MonoBehaviour
{
}
