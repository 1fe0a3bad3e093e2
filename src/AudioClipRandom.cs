/*
 * Picks a random clip from list_clip on Awake, assigns it to the AudioSource, and plays it when
 * playOnAwake is set.
 */
using UnityEngine;

public class AudioClipRandom : MonoBehaviour 
{
	public AudioClip[] list_clip;
	
	void Awake()
	{
		AudioSource tempAudioSource = GetComponent<AudioSource>();
		int rand = AbUtilRand.RandRange(0, list_clip.Length);
		AudioClip tempAudioClip = list_clip[rand];
		tempAudioSource.clip = tempAudioClip;
		if(tempAudioSource.playOnAwake)
		{
			tempAudioSource.Play();
		}
	}
}
