/*
 * Gives each subclass a single live component: the inst getter finds or creates one on demand, and
 * Awake keeps the first instance, destroys later duplicates, and runs Init only for the one kept.
 */
using UnityEngine;

public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T> {
	protected static T _instance;
	protected MonoSingleton() { }
	public static T inst {
		get {
			if (_instance == null && FindObjectOfType(typeof(T)) as T == null) {
				GameObject go = new GameObject();
				go.AddComponent<T>();
				go.name = "MonoSingleton";
			}
			if (_instance == null)
				_instance = FindObjectOfType(typeof(T)) as T;
			return _instance;
		}
	}

	void Awake() {
		if (_instance == null) {
			_instance = this as T;
		} else if (_instance != this as T) {
			// A duplicate takes its whole GameObject with it, not just this component.
			Destroy(gameObject);
			return;
		}

		Init();

	}

	public virtual void Init() {

    }
}
