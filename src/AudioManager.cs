/*
 * Groups the clips assigned in the inspector by their base name when the component wakes. The
 * static GetClip then returns a random clip from one group through the single registered instance.
 * GetClip depends on Awake having run first, because the dictionary and the instance are only set
 * there.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;

public class AudioManager : MonoBehaviour
{
	public static AudioManager instance;

	public List<AudioClip> sounds;
	Dictionary<string, List<AudioClip>> dictionary;

	void Awake()
	{
        instance = this;
        dictionary = new Dictionary<string, List<AudioClip>>();
		foreach (AudioClip clip in sounds)
		{
			// An underscore followed by digits at the end marks a variant, so "Step_1" and
			// "Step_12" both go under "Step". Other names use the full name as the key, and equal
			// names share one list.
			Regex regex = new Regex(@"_\d+$");
			Match match = regex.Match(clip.name);
			if (match.Success)
			{
				string key = clip.name.Remove(match.Index, match.Length);
				if (dictionary.ContainsKey(key))
				{
					dictionary[key].Add(clip);
				}
				else
				{
					List<AudioClip> clips = new List<AudioClip>();
					clips.Add(clip);
					dictionary.Add(key, clips);
				}
			}
			else
			{
				if (dictionary.ContainsKey(clip.name))
				{
					dictionary[clip.name].Add(clip);
				}
				else
				{
					List<AudioClip> clips = new List<AudioClip>();
					clips.Add(clip);
					dictionary.Add(clip.name, clips);
				}
			}
		}
	}

    public static AudioClip GetClip(string clipName)
    {
        List<AudioClip> clips = new List<AudioClip>();
        if (instance.dictionary.TryGetValue(clipName, out clips))
        {
            // With int bounds, Random.Range excludes the upper bound, so the index stays within 0
            // to Count - 1. An unknown name logs an error and returns null.
            AudioClip clip = clips[Random.Range(0, clips.Count)];
            return clip;
        }
        Debug.LogError("AudioManager: Couldn't find sound - " + clipName);
        return null;
    }
}
