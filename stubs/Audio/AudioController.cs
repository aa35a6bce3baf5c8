// Stand-in for the audio toolkit's AudioController: there are no sounds, so it keeps which audio IDs
// play: one music ID (a new one replaces it) and any number of effect IDs, each playing until it is
// stopped. Any non-empty ID is valid. A fade-out stops at once.
using System.Collections.Generic;
using UnityEngine;

public class AudioController : SingletonMonoBehaviour<AudioController> {
	internal string music;
	internal readonly HashSet<string> effects = new HashSet<string>();

	public static bool IsValidAudioID(string audioID) { return !string.IsNullOrEmpty(audioID); }

	public static bool IsPlaying(string audioID) {
		AudioController audio = Instance;
		return audio != null && audioID != null && (audio.music == audioID || audio.effects.Contains(audioID));
	}

	public static void PlayMusic(string audioID) {
		AudioController audio = Instance;
		if (audio != null && IsValidAudioID(audioID)) audio.music = audioID;
	}

	public static bool StopMusic(float fadeOut) {
		AudioController audio = Instance;
		if (audio == null || audio.music == null) return false;
		audio.music = null;
		return true;
	}

	public static void Play(string audioID) {
		AudioController audio = Instance;
		if (audio != null && IsValidAudioID(audioID)) audio.effects.Add(audioID);
	}

	public static bool Stop(string audioID, float fadeOutLength) {
		AudioController audio = Instance;
		if (audio == null) return false;
		bool stopped = audio.effects.Remove(audioID);
		if (audioID != null && audio.music == audioID) {
			audio.music = null;
			stopped = true;
		}
		return stopped;
	}

	public static void StopAll(float fadeOutLength) {
		AudioController audio = Instance;
		if (audio == null) return;
		audio.music = null;
		audio.effects.Clear();
	}
}
