/*
 * Plays 2D sounds through AudioSources kept on one object of its own that survives scene loads.
 * Every PlayEffect gets a new id, so an old id can never reach a later sound that happens to use
 * the same source again. One-shots share one source and have no id. The background music has a
 * looping source of its own, which StopAllEffect leaves alone. Mute silences all of them and
 * raises OnMuteCallback when it changes.
 */
using UnityEngine;
using System.Collections.Generic;

public static class WJSound2D
{
	public delegate void OnMuteDelegate(bool isMute);
	public static event OnMuteDelegate OnMuteCallback;

	/// <summary>
	/// One effect source and the id of the sound it was last given.
	/// </summary>
	private class Channel
	{
		public AudioSource source;
		public int id;
		public float volume;
		public bool paused;
	}

	private static GameObject s_host;
	private static List<Channel> s_channels = new List<Channel>();
	private static AudioSource s_oneShot;
	private static float s_oneShotVolume = 1f;
	private static AudioSource s_music;
	private static string s_musicPath;
	private static float s_musicVolume = 1f;
	private static int s_lastId = 0;
	private static bool s_mute = false;

	public static bool Mute
	{
		get
		{
			return s_mute;
		}
		set
		{
			if (s_mute == value)
			{
				return;
			}
			s_mute = value;
			if (s_host != null)
			{
				foreach (Channel ch in s_channels)
				{
					ch.source.volume = Volume(ch.volume);
				}
				s_oneShot.volume = Volume(s_oneShotVolume);
				s_music.volume = Volume(s_musicVolume);
			}
			if (OnMuteCallback != null)
			{
				OnMuteCallback(s_mute);
			}
		}
	}

	public static int PlayEffect(string resPath, bool loop = false, float volume = 1f, float delay = 0f)
	{
		return Play(Resources.Load<AudioClip>(resPath), loop, volume, delay);
	}

	public static int PlayEffect(AudioClip clip)
	{
		return Play(clip, false, 1f, 0f);
	}

	public static void PlayEffectOneShot(string resPath, float volume = 1f)
	{
		Host();
		s_oneShotVolume = volume;
		s_oneShot.volume = Volume(volume);
		s_oneShot.PlayOneShot(Resources.Load<AudioClip>(resPath));
	}

	public static void StopEffect(int id)
	{
		Channel ch = Find(id);
		if (ch != null)
		{
			ch.paused = false;
			ch.source.Stop();
		}
	}

	public static bool IsPlaying(int id)
	{
		Channel ch = Find(id);
		return ch != null && ch.source.isPlaying;
	}

	public static void PauseEffect(int id)
	{
		Channel ch = Find(id);
		if (ch != null && ch.source.isPlaying)
		{
			ch.paused = true;
			ch.source.Pause();
		}
	}

	public static void ResumeEffect(int id)
	{
		Channel ch = Find(id);
		if (ch != null && ch.paused)
		{
			ch.paused = false;
			ch.source.Play();
		}
	}

	public static void StopAllEffect()
	{
		if (s_host == null)
		{
			return;
		}
		foreach (Channel ch in s_channels)
		{
			ch.paused = false;
			ch.source.Stop();
		}
		s_oneShot.Stop();
	}

	/// <summary>
	/// The same music asked for again keeps playing from where it is, so scenes that share a
	/// track do not restart it.
	/// </summary>
	public static void PlayBackgroundMusic(string resPath, float volume)
	{
		Host();
		s_musicVolume = volume;
		s_music.volume = Volume(volume);
		if (resPath == s_musicPath && s_music.isPlaying)
		{
			return;
		}
		s_musicPath = resPath;
		s_music.Stop();
		s_music.clip = Resources.Load<AudioClip>(resPath);
		s_music.loop = true;
		s_music.Play();
	}

	private static int Play(AudioClip clip, bool loop, float volume, float delay)
	{
		Channel ch = FreeChannel();
		ch.id = ++s_lastId;
		ch.volume = volume;
		ch.paused = false;
		ch.source.clip = clip;
		ch.source.loop = loop;
		ch.source.volume = Volume(volume);
		if (delay > 0f)
		{
			ch.source.PlayDelayed(delay);
		}
		else
		{
			ch.source.Play();
		}
		return ch.id;
	}

	/// <summary>
	/// A source is free once it neither plays nor holds a paused sound; a new one is added when
	/// none is.
	/// </summary>
	private static Channel FreeChannel()
	{
		Host();
		foreach (Channel ch in s_channels)
		{
			if (!ch.source.isPlaying && !ch.paused)
			{
				return ch;
			}
		}
		Channel added = new Channel();
		added.source = NewSource();
		s_channels.Add(added);
		return added;
	}

	private static Channel Find(int id)
	{
		if (s_host == null || id <= 0)
		{
			return null;
		}
		foreach (Channel ch in s_channels)
		{
			if (ch.id == id)
			{
				return ch;
			}
		}
		return null;
	}

	private static float Volume(float volume)
	{
		return s_mute ? 0f : volume;
	}

	private static void Host()
	{
		if (s_host != null)
		{
			return;
		}
		s_host = new GameObject("WJSound2D");
		Object.DontDestroyOnLoad(s_host);
		s_channels.Clear();
		s_oneShot = NewSource();
		s_music = NewSource();
		s_musicPath = null;
	}

	private static AudioSource NewSource()
	{
		AudioSource source = s_host.AddComponent<AudioSource>();
		source.playOnAwake = false;
		return source;
	}
}
