using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The game's settings asset (Configs/GameSetting): the goal rules of the player and of the AI,
/// and the court's look and scores.
/// </summary>
[CreateAssetMenu(menuName = "Config/GameSetting")]
public class GameSetting : ScriptableObject
{
    public GoalSetting PlayerGoalSetting;
    public GoalSetting AIGoalSetting;
    public EnvironmentConfig EnvironmentConfig;

    /// <summary>
    /// Readies the goal rules and the ball effects, then calls back with the object that owns the
    /// game.
    /// </summary>
    public IEnumerator Setup(GameObject owner, Action<GameObject> onReady)
    {
        Singleton<BallParticlenManager>.Instance.Init();
        PlayerGoalSetting.Initialize();
        AIGoalSetting.Initialize();
        yield return null;
        onReady(owner);
    }

    /// <summary>
    /// A new round of play: the shot being tracked starts over, the scores stay.
    /// </summary>
    public void ResetGamePlayState()
    {
        PlayerGoalSetting.ResetShot();
        AIGoalSetting.ResetShot();
    }
}
