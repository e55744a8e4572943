/*
 * Keeps one audio manager across scenes with two sources, efxSource for effects and musicSource
 * for music. Callers pick sounds by index from clips and tracks from musics. Pause and UnPause act
 * on both sources together, while the music methods change only musicSource.
 */
using UnityEngine;
using System.Collections;

namespace cubo
{
    public class audioManager : MonoBehaviour
    {
        public static audioManager instance = null;						

        public AudioSource efxSource;					

        public AudioSource musicSource;

		public AudioClip[] clips; 

		public AudioClip[] musics; 

        void Awake()
        {
            if (instance == null)
                instance = this;
            else if (instance != this)
            {
                Destroy(gameObject);
            }
            DontDestroyOnLoad(gameObject);
        }
	   
		public void Pause()
        {
            efxSource.Pause();
            musicSource.Pause();
        }

        public void UnPause()
        {
            efxSource.UnPause();
            musicSource.UnPause();
        }


        public void PlaySingle(AudioClip clip)
        {
			efxSource.PlayOneShot(clip);

        }

		/// <summary>
		/// Looping sets the effect source's volume, pitch, loop flag and clip, and those settings
		/// stay for later one-shots. Without looping, vol and pitch are ignored.
		/// </summary>
		public void PlaySingle(AudioClip clip, bool loop, float vol, float pitch)
		{
			if(loop)
			{

			efxSource.volume = vol;
			efxSource.pitch = pitch;
			efxSource.loop = true;
			efxSource.clip = clip;
			efxSource.Play();
			}
			else
				efxSource.PlayOneShot(clip);
		}

        public void ResetMusic()
        {
            musicSource.Play();
        }

        public void PauseMusic()
        {
            musicSource.Pause();
        }

        public void UnPauseMusic()
        {
            musicSource.UnPause();
        }

        /// <summary>
        /// Replaces the current track and restarts it from the beginning with the given pitch and
        /// looping.
        /// </summary>
        public void PlayMusic(AudioClip clip, float pitch, bool loop)
        {
			musicSource.clip = clip;
			musicSource.loop = loop;
			musicSource.pitch = pitch;
			musicSource.Play();
        }

		public void PlayMusicDelayed(AudioClip clip, float pitch, bool loop, float delay)
		{
			StartCoroutine(_PlayMusicDelayed(clip, pitch, loop, delay));
		}

		/// <summary>
		/// WaitForSeconds uses scaled time, so the delay does not run down while GameManager's
		/// Pause holds timeScale at 0.
		/// </summary>
		public IEnumerator _PlayMusicDelayed(AudioClip clip, float pitch, bool loop, float delay)
		{
			yield return new WaitForSeconds (delay);
			musicSource.clip = clip;
			musicSource.loop = loop;
			musicSource.pitch = pitch;
			musicSource.Play();
		}

        public void StopMusic()
        {
            musicSource.Stop();
        }
    }
}
