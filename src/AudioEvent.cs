/*
 * Abstract asset base; subclasses define how Play drives a given AudioSource.
 */
using UnityEngine;

public abstract class AudioEvent : ScriptableObject
{
    public string EventName;

    public abstract void Play(AudioSource source, float volumeScale = 1f, float pitch = 1f);
}
