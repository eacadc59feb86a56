using UnityEngine;

namespace UIFrameWork
{
    /// <summary>
    /// The gift app's sounds: one looping music track and one-shot effects, clips from Audio/.
    /// </summary>
    public class AudioController : MonoSingleton<AudioController>
    {
        private AudioSource _bgm;
        private AudioSource _sound;

        private void Awake()
        {
            _bgm = gameObject.AddComponent<AudioSource>();
            _bgm.loop = true;
            _sound = gameObject.AddComponent<AudioSource>();
        }

        public void SoundPlay(string name, float volume = 1f)
        {
            _sound.PlayOneShot(Resources.Load<AudioClip>("Audio/" + name), volume);
        }

        public void BGMPlay(string name, float volume = 1f)
        {
            _bgm.clip = Resources.Load<AudioClip>("Audio/" + name);
            _bgm.volume = volume;
            _bgm.Play();
        }

        public void BGMPause()
        {
            _bgm.Pause();
        }

        public void BGMResume()
        {
            _bgm.UnPause();
        }

        /// <summary>Whether a music track is loaded, playing or paused.</summary>
        public bool isBGMReady()
        {
            return _bgm.clip != null;
        }
    }
}
