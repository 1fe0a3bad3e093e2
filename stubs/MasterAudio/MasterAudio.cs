// Stand-in for Dark Tonic MasterAudio: an audio device that logs the sounds it is asked to play.
using UnityEngine;

public static class MasterAudio {
	public static void PlaySound(string name) => Debug.Log("MasterAudio: play " + name);
}
