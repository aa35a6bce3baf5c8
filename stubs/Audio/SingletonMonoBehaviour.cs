// Stand-in for the audio toolkit's SingletonMonoBehaviour<T>: Instance answers the live component of
// type T in the loaded scenes, or null when there is none.
using UnityEngine;

public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour {
	static T instance;

	public static T Instance {
		get {
			if (instance == null) instance = FindObjectOfType(typeof(T)) as T;
			return instance;
		}
	}
}
