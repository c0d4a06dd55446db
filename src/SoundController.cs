using UnityEngine;

/// <summary>
/// Plays the background music and the sound effects. It is a MonoService: the first scene's
/// SoundController is kept across scene loads, so the music goes on from one scene to the next.
/// </summary>
public class SoundController : MonoService<SoundController>
{
	public AudioClip Menu;
	public AudioClip GamePlay;
	public AudioClip Click;
	public AudioClip EatItem;
	public AudioClip[] EnemyExp;
	public SoundInfor OpenBox = new SoundInfor();

	private AudioSource _music;
	private AudioSource _effect;

	public override void OnAwake()
	{
		_music = gameObject.AddComponent<AudioSource>();
		_effect = gameObject.AddComponent<AudioSource>();
		GameEvent.OnMusicStateChanged += OnMusicStateChanged;
	}

	private void OnDestroy()
	{
		GameEvent.OnMusicStateChanged -= OnMusicStateChanged;
	}

	/// <summary>
	/// The music stops when the player turns it off in the settings and starts its clip again
	/// when it is turned back on.
	/// </summary>
	private void OnMusicStateChanged()
	{
		if (SettingPopup.IsMusicOn)
			_music.Play();
		else
			_music.Stop();
	}

	/// <summary>
	/// Replaces the background music with clip, from its start; it plays only while the music
	/// setting is on.
	/// </summary>
	public static void PlayBackgroundSound(AudioClip clip, bool loop = false)
	{
		AudioSource music = Instance._music;
		music.clip = clip;
		music.loop = loop;
		if (SettingPopup.IsMusicOn)
			music.Play();
	}

	/// <summary>
	/// Plays clip once over whatever else is playing, while the sound setting is on.
	/// </summary>
	public static void PlaySoundEffect(AudioClip clip, float volume = 1f)
	{
		if (SettingPopup.IsSoundOn)
			Instance._effect.PlayOneShot(clip, volume);
	}

	public static void PlayEnemyExpSound(AudioClip clip)
	{
		PlaySoundEffect(clip);
	}

	public void RunClickSound()
	{
		PlaySoundEffect(Click);
	}
}
