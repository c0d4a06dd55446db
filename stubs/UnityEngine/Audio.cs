// Stand-in for UnityEngine.AudioClip and UnityEngine.AudioSource: no sound is made; a source keeps its
// settings and records each clip it was asked to play.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		private float _volume = 1f;
		private bool _isPlaying;
		private readonly List<AudioClip> _playedClips = new List<AudioClip>();

		public AudioClip clip { get; set; }
		public bool loop { get; set; }

		public float volume
		{
			get { return _volume; }
			set { _volume = Mathf.Clamp01(value); }
		}

		public bool isPlaying { get { return _isPlaying; } }

		// Stand-in only: every clip played on this source, oldest first.
		public IList<AudioClip> playedClips { get { return _playedClips; } }

		public void Play()
		{
			if (clip == null)
				return;
			_isPlaying = true;
			_playedClips.Add(clip);
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null)
				return;
			_playedClips.Add(clip);
		}

		public void Stop()
		{
			_isPlaying = false;
		}
	}
}
