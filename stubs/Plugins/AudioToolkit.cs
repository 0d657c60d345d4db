// Stand-in for the ClockStone Audio Toolkit: SingletonMonoBehaviour<T>, AudioController and AudioObject.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Instance is the object of T in the scene, null when there is none.</summary>
public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	public static T Instance { get { return instance != null ? instance : null; } }

	protected virtual void Awake() { instance = this as T; }
}

/// <summary>
/// Plays the items the host registered, each for its length on the engine clock (music loops until stopped).
/// The statics work with or without an AudioController object in the scene.
/// </summary>
public class AudioController : SingletonMonoBehaviour<AudioController>
{
	static readonly Dictionary<string, float> items = new Dictionary<string, float>();
	static readonly List<AudioObject> playing = new List<AudioObject>();
	static AudioObject music;

	/// <summary>Stand-in only: registers an audio item and its length in seconds.</summary>
	public static void Register(string item, float length) { items[item] = length; }

	public static AudioObject Play(string audioID) { return Start(audioID, false); }

	public static void PlayMusic(string audioID)
	{
		StopMusic(0f);
		music = Start(audioID, true);
	}

	public static void StopMusic(float fadeOut) { if (music != null) music.Stop(fadeOut); }

	public static bool IsPlaying(string audioID) { return playing.Exists(a => a.audioID == audioID && a.IsPlaying()); }

	public static void Stop(string audioID, float fadeOutLength = 0f)
	{
		foreach (AudioObject a in playing)
			if (a.audioID == audioID) a.Stop(fadeOutLength);
	}

	static AudioObject Start(string audioID, bool loop)
	{
		float length;
		if (!items.TryGetValue(audioID, out length))
		{
			Debug.LogWarning("Audio item not found: " + audioID);
			return null;
		}
		playing.RemoveAll(a => !a.IsPlaying());
		Host.Output?.Invoke((loop ? "music: " : "sound: ") + audioID);
		AudioObject obj = new AudioObject(audioID, length, loop);
		playing.Add(obj);
		return obj;
	}
}

/// <summary>One playing item: from its start for clipLength seconds, or until stopped.</summary>
public class AudioObject
{
	readonly float start;
	float end;

	public string audioID { get; private set; }
	public float clipLength { get; private set; }
	public float volume { get; set; }

	internal AudioObject(string id, float length, bool loop)
	{
		audioID = id;
		clipLength = length;
		volume = 1f;
		start = Time.realtimeSinceStartup;
		end = loop ? float.PositiveInfinity : start + length;
	}

	/// <summary>A clock set back (a host reset) ends it.</summary>
	public bool IsPlaying()
	{
		float now = Time.realtimeSinceStartup;
		return now >= start && now < end;
	}

	public void Stop(float fadeOutLength) { end = Mathf.Min(end, Time.realtimeSinceStartup + fadeOutLength); }
}
