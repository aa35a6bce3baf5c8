// Stand-in for Unity's Animation, AnimationState, AnimationClip, ParticleSystem, AudioSource,
// Renderer, SpriteRenderer, Sprite and BoxCollider2D: they hold their values. No art exists, so every
// animation clip is blank (length 0): a clip ends as soon as it is played.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class Animation : Behaviour, IEnumerable {
		readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		AnimationClip defaultClip;

		// The default clip: a blank one unless the code sets another.
		public AnimationClip clip {
			get { if (defaultClip == null) defaultClip = new AnimationClip(); return defaultClip; }
			set { defaultClip = value; }
		}

		// Any name answers a blank clip of that name.
		public AnimationClip GetClip(string name) {
			AnimationClip c;
			if (!clips.TryGetValue(name, out c)) clips[name] = c = new AnimationClip { name = name };
			return c;
		}

		AnimationState State(string name) {
			AnimationState s;
			if (!states.TryGetValue(name, out s)) {
				GetClip(name);
				states[name] = s = new AnimationState(name);
			}
			return s;
		}

		// Playing a blank clip ends at once, so nothing is left playing.
		public bool Play() { State(clip.name); return true; }
		public bool Play(string animation) { State(animation); return true; }
		public AnimationState PlayQueued(string animation) { return State(animation); }
		public void Stop() { }
		public bool IsPlaying(string name) { return false; }
		public bool isPlaying { get { return false; } }

		public IEnumerator GetEnumerator() { return new List<AnimationState>(states.Values).GetEnumerator(); }
	}

	public sealed class AnimationState {
		internal AnimationState(string name) { this.name = name; }

		public string name { get; set; }
		public float speed { get; set; } = 1f;
	}

	public sealed class AnimationClip : Object {
		public float length { get { return 0f; } }
	}

	public sealed class ParticleSystem : Component {
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
	}

	public sealed class AudioSource : Behaviour {
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
	}

	public class Renderer : Component { }

	public sealed class SpriteRenderer : Renderer {
		public Sprite sprite { get; set; }
	}

	public sealed class Sprite : Object { }

	public sealed class BoxCollider2D : Behaviour { }
}
