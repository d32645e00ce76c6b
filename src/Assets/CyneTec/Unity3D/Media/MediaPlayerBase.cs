/*
 * Sounds play on one lazily made GameObject that holds a pool of AudioSources. PlaySound reuses an
 * idle source or adds a new one, so overlapping sounds never cut each other off. Clear unloads the
 * clips and destroys the object.
 */
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.CyneTec.Unity3D.Media
{
    /// <summary>
    /// Plays sounds from Resources/Sounds (a name like "Puzzles/animals/cat"), several at once, each on
    /// a free AudioSource of one "MediaPlayer" object made on first use.
    /// </summary>
    public class MediaPlayerBase
    {
        private const string SoundsFolder = "Sounds/";
        private GameObject _player;

        public void PlaySound(string soundName)
        {
            // Unity's object test is false once the object is destroyed, so a player removed by
            // Clear is made again here.
            if (!_player)
            {
                _player = new GameObject("MediaPlayer");
            }
            // The first idle source is reused; a new source is added only when every existing one
            // is playing.
            var source = _player.GetComponents<AudioSource>().FirstOrDefault(s => !s.isPlaying) ?? _player.AddComponent<AudioSource>();
            source.clip = Load(soundName);
            source.Play();
        }

        public void PlayComplementSound()
        {
            PlaySound("complement");
        }

        public void PlaySnapingSound()
        {
            PlaySound("snap");
        }

        public TimeSpan GetSoundDuration(string soundName)
        {
            // The clip is loaded only to read its length in seconds.
            return TimeSpan.FromSeconds(Load(soundName).length);
        }

        public void StopAllSounds()
        {
            if (_player)
            {
                foreach (var source in _player.GetComponents<AudioSource>())
                {
                    source.Stop();
                }
            }
        }

        /// <summary>
        /// Stops and releases the sources and their clips.
        /// </summary>
        public void Clear()
        {
            if (_player)
            {
                foreach (var source in _player.GetComponents<AudioSource>())
                {
                    Resources.UnloadAsset(source.clip);
                }
                Object.Destroy(_player);
            }
        }

        private static AudioClip Load(string soundName)
        {
            return Resources.Load<AudioClip>(SoundsFolder + soundName);
        }
    }
}
