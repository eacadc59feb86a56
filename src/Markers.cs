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
/// Marks the collider of a star the ball can collect: the player's ball passing it counts one
/// star, and the star hides until it is placed again.
/// </summary>
public class StarCollision : MonoBehaviour
{
    public IntVariable collectStarNum;

    private void OnTriggerEnter2D(Collider2D other)
    {
        Ball ball = other.GetComponent<Ball>();
        if (ball != null && ball.tag == Ball.TAG_PLAYER)
        {
            collectStarNum.Value++;
            gameObject.SetActive(false);
        }
    }
}
