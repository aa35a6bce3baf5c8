// Stand-in for Unity's player loop: the live objects, the messages sent to scripts (found by reflection,
// private ones included, like Unity), activation, destruction at the end of the frame, and one frame.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	internal static class World {
		static readonly List<GameObject> objects = new List<GameObject>();        // live objects, oldest first
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> starts = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		static List<MonoBehaviour> batch = new List<MonoBehaviour>();
		static int batchDepth;

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static List<GameObject> LiveObjects() { return objects; }
		internal static List<MonoBehaviour> Behaviours() { return behaviours; }

		// Live components of a type, oldest object first; only on active objects unless asked.
		// (Callers run no game code while they walk it.)
		internal static IEnumerable<Component> LiveComponents(Type type, bool includeInactive) {
			for (int i = 0; i < objects.Count; i++) {
				GameObject go = objects[i];
				if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
				for (int j = 0; j < go.components.Count; j++)
					if (type.IsInstanceOfType(go.components[j]) && !go.components[j].destroyed) yield return go.components[j];
			}
		}
		internal static IEnumerable<Component> OnObject(GameObject go, Type type) {
			foreach (Component c in go.components.ToArray())
				if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
		}
		internal static IEnumerable<Component> InHierarchy(GameObject go, Type type, bool includeInactive) {
			if (!includeInactive && !go.activeInHierarchy) yield break;
			foreach (Component c in OnObject(go, type)) yield return c;
			foreach (Transform child in go.transform.children.ToArray())
				if (includeInactive || child.gameObject.active)
					foreach (Component c in InHierarchy(child.gameObject, type, includeInactive)) yield return c;
		}

		// ---- components and their messages

		internal static Component AddComponent(GameObject go, Type type) { return Attach(go, type, true); }

		// Makes the component; on a placeholder its empty fields are filled before it wakes.
		internal static Component Attach(GameObject go, Type type, bool fill) {
			if (go.destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract) {
				Console.Error.WriteLine("AddComponent: '" + type + "' is not a component type that can be added.");
				return null;
			}
			if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = go;
			go.components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !go.asset) {
				mb.update = FindMethod(type, "Update", 0);
				mb.lateUpdate = FindMethod(type, "LateUpdate", 0);
				behaviours.Add(mb);
			}
			if (fill && go.placeholder) Placeholders.Fill(c);
			if (mb != null) {
				if (batchDepth > 0) { mb.waking = true; batch.Add(mb); }
				else Refresh(mb);
			}
			return c;
		}

		// Adds a missing component that a placeholder is asked for (its contents are unknown).
		internal static Component AddMissing(GameObject go, Type type) {
			if (!go.placeholder || go.destroyed || type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type)
				|| type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour))
				return null;
			return Attach(go, type, true);
		}

		// While a batch is open (a scene or a clone being built) the new scripts wake together at its end.
		internal static void BeginBatch() { batchDepth++; }
		internal static void EndBatch() {
			if (--batchDepth > 0) return;
			List<MonoBehaviour> woken = batch;
			batch = new List<MonoBehaviour>();
			foreach (MonoBehaviour mb in woken) mb.waking = false;
			foreach (MonoBehaviour mb in woken) Refresh(mb);
		}

		// Brings a script's messages in line with its state: Awake once its object is active, then
		// OnEnable/OnDisable as it becomes active and enabled or not; an inactive object's coroutines stop.
		internal static void Refresh(MonoBehaviour mb) {
			GameObject go = mb.owner;
			if (mb.destroyed || mb.waking || go.asset) return;
			bool active = go.activeInHierarchy;
			if (active && !mb.awoken) {
				mb.awoken = true;
				Call(mb, "Awake");
				if (mb.destroyed) return;
				active = go.activeInHierarchy;
			}
			bool should = active && mb.enabled;
			if (should && !mb.onEnabled) {
				mb.onEnabled = true;
				if (!mb.started && !mb.startQueued) { mb.startQueued = true; starts.Add(mb); }
				Call(mb, "OnEnable");
			} else if (!should && mb.onEnabled) {
				mb.onEnabled = false;
				Call(mb, "OnDisable");
			}
			if (!active) Coroutines.Stop(mb, co => true);
		}

		static void RefreshTree(GameObject go) {
			if (go.asset || go.destroyed) return;
			foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour) Refresh((MonoBehaviour)c);
			foreach (Transform child in go.transform.children.ToArray()) if (child.gameObject.active) RefreshTree(child.gameObject);
		}

		internal static void SetActive(GameObject go, bool value) {
			if (go.destroyed || go.active == value) return;
			go.active = value;
			RefreshTree(go);
		}
		internal static void EnabledChanged(Behaviour b) { if (b is MonoBehaviour) Refresh((MonoBehaviour)b); }
		internal static void ParentChanged(Transform t) { RefreshTree(t.gameObject); }

		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		// A method of the type or its base types by name and parameter count, private ones included.
		internal static MethodInfo FindMethod(Type type, string name, int argc) {
			var key = (type, name, argc);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && (argc < 0 || m.GetParameters().Length == argc)) { found = m; break; }
			methods[key] = found;
			return found;
		}

		// Sends a message: calls the method if the script has it; game exceptions are printed, as Unity's console does.
		internal static object Call(Component c, string name, object[] args = null, bool reportMissing = false) {
			MethodInfo m = FindMethod(c.GetType(), name, args == null ? 0 : args.Length);
			if (m == null) {
				if (reportMissing) Console.Error.WriteLine("Trying to call method: " + c.GetType().Name + "." + name + " couldn't be called.");
				return null;
			}
			return Invoke(m, c, args);
		}

		internal static object Invoke(MethodInfo m, object target, object[] args) {
			try {
				return m.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Report(e.InnerException ?? e);
			} catch (ArgumentException e) {
				Report(e);
			}
			return null;
		}

		internal static void Report(Exception e) {
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Console.Error.WriteLine(e.GetType().FullName + ": " + e.Message + Environment.NewLine + e.StackTrace);
		}

		// ---- destruction

		internal static void Destroy(Object obj, float delay) {
			if (obj == null || IsAsset(obj)) return;
			if (delay <= 0) obj.doomed = true;
			doomed.Add(new KeyValuePair<Object, double>(obj, Time.timeD + Math.Max(0, delay)));
		}

		static bool IsAsset(Object obj) {
			GameObject go = obj as GameObject ?? (obj is Component ? ((Component)obj).owner : null);
			return go != null && go.asset;
		}

		// Marked by Destroy, on itself or an object above it.
		internal static bool Doomed(Component c) {
			if (c.doomed) return true;
			for (Transform t = c.transform; t != null; t = t.parent) if (t.gameObject.doomed) return true;
			return false;
		}

		internal static void DestroyNow(Object obj) {
			if (obj == null) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null) {
				if (go.asset) return;
				List<GameObject> all = new List<GameObject>();
				Collect(go, all);
				List<MonoBehaviour> scripts = new List<MonoBehaviour>();
				foreach (GameObject g in all) foreach (Component c in g.components) if (c is MonoBehaviour) scripts.Add((MonoBehaviour)c);
				foreach (MonoBehaviour mb in scripts) if (mb.onEnabled && !mb.destroyed) { mb.onEnabled = false; Call(mb, "OnDisable"); }
				foreach (MonoBehaviour mb in scripts) if (mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
				Transform p = go.transform.parent;
				if (p != null) p.children.Remove(go.transform);
				foreach (GameObject g in all) {
					g.destroyed = true;
					objects.Remove(g);
					foreach (Component c in g.components) Forget(c);
				}
			} else if (comp != null) {
				if (comp is Transform || comp.owner.asset) return;
				MonoBehaviour mb = comp as MonoBehaviour;
				if (mb != null && mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
				if (mb != null && mb.awoken) Call(mb, "OnDestroy");
				comp.owner.components.Remove(comp);
				Forget(comp);
			} else obj.destroyed = true;
		}

		static void Collect(GameObject go, List<GameObject> all) {
			all.Add(go);
			foreach (Transform t in go.transform.children) Collect(t.gameObject, all);
		}

		static void Forget(Component c) {
			c.destroyed = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			behaviours.Remove(mb);
			starts.Remove(mb);
			Coroutines.Stop(mb, co => true);
			Invokes.Forget(mb);
		}

		static void DestroyMarked() {
			foreach (KeyValuePair<Object, double> d in doomed.ToArray())
				if (Time.timeD + 1e-6 >= d.Value) {
					doomed.Remove(d);
					DestroyNow(d.Key);
				}
		}

		internal static void KeepOnLoad(Object target) {
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).owner : null);
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		// A plain scene load: every object not kept is destroyed, with its messages.
		internal static void DestroyLoaded() {
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
		}

		// Forgets everything at once, without messages (Player.Reset).
		internal static void Clear() {
			foreach (GameObject go in objects) {
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			starts.Clear();
			doomed.Clear();
			batch.Clear();
			batchDepth = 0;
			Coroutines.Clear();
			Invokes.Clear();
		}

		// ---- placeholders' children

		internal static GameObject PlaceholderChild(GameObject parent, string name) {
			GameObject child = new GameObject(name, parent.asset);
			child.placeholder = true;
			child.transform.SetParent(parent.transform, false);
			Placeholders.AddParts(child);
			return child;
		}

		// A blank prefab for Resources.Load: a placeholder asset with the components registered for the path.
		internal static GameObject MakePrefab(string path, string name) {
			GameObject go = new GameObject(name, true);
			go.placeholder = true;
			foreach (Type t in Player.PrefabComponents(path)) Attach(go, t, true);
			return go;
		}

		// ---- one frame

		internal static void Frame() {
			Time.Advance();
			Scenes.RunPending();
			RunStarts();
			foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.update != null && mb.started && mb.onEnabled && !mb.destroyed) Invoke(mb.update, mb, null);
			Coroutines.Run(false);
			Invokes.Run();
			foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.lateUpdate != null && mb.started && mb.onEnabled && !mb.destroyed) Invoke(mb.lateUpdate, mb, null);
			Coroutines.Run(true);
			Input.EndFrame();
			DestroyMarked();
		}

		// Start runs once, before a script's first Update, when it is active and enabled (not if already destroyed).
		static void RunStarts() {
			for (int round = 0; starts.Count > 0 && round < 100; round++) {
				MonoBehaviour[] list = starts.ToArray();
				starts.Clear();
				foreach (MonoBehaviour mb in list) {
					mb.startQueued = false;
					if (mb.destroyed || mb.started || !mb.onEnabled || Doomed(mb)) continue;
					mb.started = true;
					object r = Call(mb, "Start");
					if (r is System.Collections.IEnumerator) Coroutines.Start(mb, (System.Collections.IEnumerator)r, "Start");
				}
			}
		}
	}

	public class MissingReferenceException : Exception {
		public MissingReferenceException(string message) : base(message) { }
	}
}
