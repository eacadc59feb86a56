/*
 * Plays the game's sounds through one object that persists across scenes, made when the singleton
 * is first used. The constructor adds three AudioSources to it and starts the crowd event. Every
 * effect method then goes through Play, which loads the clip by name and replaces whatever that
 * source was playing, so a new player effect cuts off the previous one. Impact effects scale their
 * volume with the ball's speed.
 */
using UnityEngine;

/// <summary>
/// The game's sounds. Effects play on their own AudioSources, one for the player's ball and one
/// for the AI's, with clips from Audio/; the court's crowd loops on a third through the
/// Audio/Environment event.
/// </summary>
public class SoundController : Singleton<SoundController>
{
    /// <summary>
    /// Speed at which an impact reaches full volume; faster hits are capped at 1.
    /// </summary>
    private const float MaxBallSpeed = 15f;

    private readonly AudioSource playerSource;
    private readonly AudioSource aiSource;
    private readonly AudioSource environmentSource;

    public SoundController()
    {
        GameObject owner = new GameObject("SoundController");
        // The singleton is never remade, so its object must survive scene loads or its sources
        // would be destroyed with the scene.
        Object.DontDestroyOnLoad(owner);
        playerSource = owner.AddComponent<AudioSource>();
        aiSource = owner.AddComponent<AudioSource>();
        environmentSource = owner.AddComponent<AudioSource>();
        AudioEvent environment = Resources.Load<AudioEvent>("Audio/Environment");
        if (environment != null)
        {
            environment.Play(environmentSource);
        }
    }

    private void Play(AudioSource source, string clip, float volume = 1f)
    {
        source.clip = Resources.Load<AudioClip>("Audio/" + clip);
        source.volume = volume;
        source.loop = false;
        source.Play();
    }

    private void PlayImpact(string clip, float speed, bool isPlayer)
    {
        // Volume is speed over MaxBallSpeed, clamped to 0..1: a speed of 7.5 gives 0.5, 30 gives
        // 1, and a negative speed gives 0.
        Play(isPlayer ? playerSource : aiSource, clip, Mathf.Clamp01(speed / MaxBallSpeed));
    }

    public void PlayImpactNet(float speed, bool isPlayer) { PlayImpact("impact_net", speed, isPlayer); }
    public void PlayImpactRing(float speed, bool isPlayer) { PlayImpact("impact_ring", speed, isPlayer); }
    public void PlayImpactFloor(float speed, bool isPlayer) { PlayImpact("impact_floor", speed, isPlayer); }
    public void PlayImpactSheet(float speed, bool isPlayer) { PlayImpact("impact_sheet", speed, isPlayer); }
    public void PlayWoofBall() { Play(playerSource, "woof_ball"); }
    public void PlayButtonPress() { Play(playerSource, "button_press"); }
    public void PlayGuide() { Play(playerSource, "guide"); }
    public void PlayTimeOutCountDown() { Play(playerSource, "time_out_count_down"); }
    public void PlayWin() { Play(playerSource, "win"); }
    public void PlayLose() { Play(playerSource, "lose"); }

    public void StopEnvrionmentAudio()
    {
        environmentSource.Stop();
    }

    public void Stop()
    {
        playerSource.Stop();
        aiSource.Stop();
        environmentSource.Stop();
    }
}
