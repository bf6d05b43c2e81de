/*
 * Plays background music on one AudioSource and sound effects on AudioSources added to this
 * object. The sound and music switches are stored in PlayerPrefs. Free sources sit in _pools and
 * used ones in _spawns: PlaySound takes a free source, else reclaims finished ones, else adds a
 * new component. The static helpers go through Intance, so they need Awake to have run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SoundController : MonoBehaviour
{
	public List<AudioClip> Clips;

	public AudioClip StartSound;
	public AudioClip ClickSound;
	public AudioClip SoundTangMang;
	public AudioClip SoundAnItem;
	public AudioClip SoundHienItem;
	public AudioClip Gameover;
	public AudioClip Pause;

	public static SoundController Intance;


	public System.Action OnSoundChanged;
	public System.Action OnMusicChanged;

	public SoundController(List<AudioSource> pools)
	{
		_pools = pools;
	}

	[SerializeField]
	private AudioSource _backgroundSound;
	private List<AudioSource> _pools;
	private List<AudioSource> _spawns;

	/// <summary>
	/// Stored under "Sound" and on by default. Setting it notifies OnSoundChanged, and turning it
	/// off stops every source in _spawns.
	/// </summary>
	public bool OnSound
	{
		get
		{
			return PlayerPrefs.GetInt("Sound", 1) == 1;
		}
		set
		{
			PlayerPrefs.SetInt("Sound", value ? 1 : 0);
			if (OnSoundChanged != null)
			{
				OnSoundChanged();
			}

			if (value == false)
			{
				foreach (var item in _spawns)
				{
					item.Stop();
				}
			}
		}
	}
	public bool OnMusic
	{
		get
		{
			// Also on by default. Setting it only saves and notifies; the current background track
			// keeps playing.
			return PlayerPrefs.GetInt("Music", 1) == 1;
		}
		set
		{
			PlayerPrefs.SetInt("Music", value ? 1 : 0);
			if (OnMusicChanged != null)
			{
				OnMusicChanged();
			}
		}
	}

	public void Awake()
	{
		Intance = this;
		_pools = new List<AudioSource>();
		_spawns = new List<AudioSource>();
	}

	#region Background
	public void PlayBg(AudioClip clip, float volume = 1, bool loop = true)
	{
		// When music is off, the call does nothing and the current track is left as it is.
		if (OnMusic == true)
		{
			_backgroundSound.Stop();
			_backgroundSound.clip = clip;
			_backgroundSound.volume = volume;
			_backgroundSound.loop = loop;
			_backgroundSound.Play();
		}
	}

	public static void PlayBackgroundSound(AudioClip clip, float volume = 1, bool loop = true)
	{
		Intance.PlayBg(clip, volume, loop);
	}

	public static void StopBackgroundSound()
	{
		Intance._backgroundSound.Stop();
	}
	#endregion

	#region soundeffect
	public void PlaySoundWithInvoke(AudioClip clip, float volume = 1)
	{
		StartCoroutine(PlaySoundDelay(clip, volume));
	}

	IEnumerator PlaySoundDelay(AudioClip clip, float volume = 1)
	{
		// Waits one frame before playing.
		yield return null;
		PlaySound(clip, volume);
	}

	public void PlaySound(AudioClip clip, float volume = 1)
	{
		if (OnSound == false)
		{
			return;
		}
		// The first free source plays the clip and moves from _pools to _spawns.
		if (_pools.Count > 0)
		{
			_pools[0].clip = clip;
			_pools[0].volume = volume;
			_pools[0].Play();
			_spawns.Add(_pools[0]);
			_pools.RemoveAt(0);
		}
		else
		{
			int max = _spawns.Count;
			bool isCheck = false;
			// i advances only when nothing is removed, because RemoveAt shifts the next source
			// into slot i. With [A finished, B playing], A moves to _pools and max drops to 1,
			// then B is checked at i = 0.
			for (int i = 0; i < max;)
			{
				if (!_spawns[i].isPlaying)
				{
					isCheck = true;
					_pools.Add(_spawns[i]);
					_spawns.RemoveAt(i);
					max--;
				}
				else
				{
					i++;
				}
			}
			if (isCheck == true)
			{
				// At least one source was reclaimed, so this second call takes the pool path.
				PlaySoundEffect(clip, volume);
			}
			else
			{
				AudioSource p = gameObject.AddComponent<AudioSource>();
				p.clip = clip;
				p.volume = volume;
				p.Play();
				_spawns.Add(p);
			}
		}
	}

	public void PlayerSoundEffect(int id, float volume = 1)
	{
		PlaySound(Intance.Clips[id], volume);
	}

	public static void PlaySoundEffect(AudioClip clip, float volume = 1)
	{
		Intance.PlaySound(clip, volume);
	}

	public static void StopSoundEffect()
	{
		// The count is read once and index 0 is removed on each pass, so every source present at
		// the start is stopped and returned to _pools.
		for (int i = Intance._spawns.Count, j = 0; j < i; j++)
		{
			Intance._spawns[0].Stop();
			Intance._pools.Add(Intance._spawns[0]);
			Intance._spawns.RemoveAt(0);
		}
	}
	#endregion
	public static void StopAll()
	{
		StopBackgroundSound();
		StopSoundEffect();
	}
}
