/*
 * A singleton kept across scene loads that plays, pauses or stops AudioSources looked up by tag in
 * the Sounds list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	private static SoundManager _instance;
	public static SoundManager Instance
	{
		get
		{
			// Falls back to a scene search if the instance is accessed before any Awake has run.
			if (_instance == null)
			{
				_instance = FindObjectOfType<SoundManager>();
			}

			return _instance;
		}
	}

	void Awake()
	{
		// A second SoundManager destroys its own GameObject, so the first instance stays the one
		// in use.
		if (SoundManager._instance != null && SoundManager._instance != this)
		{
			Destroy(gameObject);
		}
		else
		{
			_instance = this;
		}
		DontDestroyOnLoad(gameObject);
	}

	public List<GameSound> Sounds;

	[Serializable]
	public class GameSound
	{
		public string Tag;
		public AudioSource Clip;
	}

	public void PlaySound(string tag)
	{

		// Find returns the first entry with this tag. An unknown tag does nothing.
		var sound = Sounds.Find(s => s.Tag == tag);
		print(sound);
		if (sound != null)
		{
			sound.Clip.Play();
		}
	}

	public void PauseSound(string tag)
	{
		var sound = Sounds.Find(s => s.Tag == tag);
		if (sound != null)
		{
			sound.Clip.Pause();
		}
	}

	public void StopSound(string tag)
	{
		var sound = Sounds.Find(s => s.Tag == tag);
		if (sound != null)
		{
			sound.Clip.Stop();
		}
	}
}
