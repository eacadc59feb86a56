/*
 * Snapshot of goal progress: peak height, collision count, two clean counters and a ball effect
 * state. It is serializable for Unity, and Clone copies all five fields into a new instance.
 */
using System;
using UnityEngine;

[System.Serializable]
public class GoalState
{
    public float maxHeight;

    public int collideCount;

    public int CleanCount;

    public int StateCleanCount;

    public Controller.BallEffectState ballEffect;

    public override string ToString()
    {
        // Leaves out both clean counters.
        return string.Format("goal state: height-> {0} collideCount -> {1} ballEffect -> {2}", maxHeight, collideCount, ballEffect);
    }

    public GoalState Clone()
    {
        return new GoalState()
        {
            maxHeight = this.maxHeight,
            collideCount = this.collideCount,
            CleanCount = this.CleanCount,
            StateCleanCount = this.StateCleanCount,
            ballEffect = this.ballEffect
        };
    }
}
