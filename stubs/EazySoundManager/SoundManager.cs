// Stand-in for Eazy Sound Manager (EazyTools.SoundManager): plain, only what the game calls; no sound, it keeps each Audio's state.
using System.Collections.Generic;
using UnityEngine;

namespace EazyTools.SoundManager
{
    public class Audio
    {
        private bool _paused;

        internal Audio(bool isMusic)
        {
            IsMusic = isMusic;
        }

        public bool playing { get; private set; }

        internal bool IsMusic { get; private set; }

        public void Play()
        {
            playing = true;
            _paused = false;
        }

        public void Pause()
        {
            _paused = playing || _paused;
            playing = false;
        }

        public void Resume()
        {
            playing = playing || _paused;
            _paused = false;
        }

        public void Stop()
        {
            playing = false;
            _paused = false;
        }
    }

    public static class SoundManager
    {
        private static readonly Dictionary<int, Audio> _audios = new Dictionary<int, Audio>();
        private static int _nextId;

        public static float globalVolume { get; set; } = 1f;

        public static int PlayMusic(AudioClip clip, float volume, bool loop, bool persist, float fadeInSeconds, float fadeOutSeconds)
        {
            foreach (int id in new List<int>(_audios.Keys))
            {
                if (_audios[id].IsMusic)
                {
                    _audios[id].Stop();
                    _audios.Remove(id);
                }
            }
            return Add(clip, true);
        }

        public static int PlaySound(AudioClip clip, float volume)
        {
            return Add(clip, false);
        }

        public static Audio GetAudio(int audioID)
        {
            Audio audio;
            return _audios.TryGetValue(audioID, out audio) ? audio : null;
        }

        public static void StopAll()
        {
            foreach (Audio audio in _audios.Values)
            {
                audio.Stop();
            }
        }

        private static int Add(AudioClip clip, bool isMusic)
        {
            if (clip == null)
            {
                Debug.LogError("[Eazy SoundManager] Audio clip is null");
            }
            var audio = new Audio(isMusic);
            _audios[++_nextId] = audio;
            audio.Play();
            return _nextId;
        }
    }
}
