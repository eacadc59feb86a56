/*
 * Asset that starts Clip looping on a given AudioSource.
 */
using UnityEngine;


[CreateAssetMenu(menuName = "Audio Events/Loop Audio")]
public class LoopAudioEvent : AudioEvent
{
    public AudioClip Clip;

    public override void Play(AudioSource source, float volumeScale = 1f, float pitch = 1f)
    {
        // If already playing, repeat calls neither restart it nor change volume or pitch.
        if (!source.isPlaying)
        {
            source.clip = Clip;
            source.volume = volumeScale;
            source.pitch = pitch;
            source.loop = true;
            source.Play();
        }
    }
}
