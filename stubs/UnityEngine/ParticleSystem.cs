// Stand-in for UnityEngine.ParticleSystem: no particles; it keeps whether it is playing.
using System;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		private bool _isPlaying;

		public bool isPlaying { get { return _isPlaying; } }

		public void Play()
		{
			_isPlaying = true;
		}

		public void Stop()
		{
			_isPlaying = false;
		}
	}
}
