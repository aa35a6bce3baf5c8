// Stand-in for Unity's coroutines (Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame,
// CustomYieldInstruction, AsyncOperation) and Invoke: the runner the frame loop drives.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;      // the method name when started by name
		internal object wait;        // what the last yield returned
		internal double resumeAt;    // for WaitForSeconds, in scaled time
		internal int frame;          // the frame of the last yield
		internal Coroutine nested;   // an IEnumerator yielded directly runs as part of this one
		internal bool done;
		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	// A coroutine that yields one of these waits while keepWaiting is true.
	public abstract class CustomYieldInstruction : IEnumerator {
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public class AsyncOperation : YieldInstruction {
		public bool isDone { get; internal set; }
	}

	internal static class Coroutines {
		static readonly List<Coroutine> running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method) {
			if (routine == null) throw new NullReferenceException("routine is null");
			if (owner.destroyed || !owner.gameObject.activeInHierarchy) {
				Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine, method = method };
			running.Add(co);
			Step(co);
			return co;
		}

		// Runs the routine up to its next yield that has to wait.
		static void Step(Coroutine co) {
			// This stub stops after 10000 resumes in one step even if the routine could go on;
			// Unity puts no such cap on a coroutine whose yields resolve at once.
			for (int guard = 0; guard < 10000 && !co.done; guard++) {
				bool more;
				try {
					more = co.routine.MoveNext();
				} catch (Exception e) {
					World.Report(e);
					more = false;
				}
				if (co.done) return;
				if (!more) { Finish(co); return; }
				object y = co.routine.Current;
				co.wait = y;
				co.frame = Time.frameCount;
				if (y is WaitForSeconds) { co.resumeAt = Time.timeD + ((WaitForSeconds)y).seconds; return; }
				if (y is Coroutine) { if (!((Coroutine)y).done) return; }
				else if (y is CustomYieldInstruction) { if (((CustomYieldInstruction)y).keepWaiting) return; }
				else if (y is IEnumerator) {
					Coroutine n = new Coroutine { owner = co.owner, routine = (IEnumerator)y };
					co.nested = n;
					running.Add(n);
					Step(n);
					if (!n.done) { co.wait = n; return; }
				} else return;
			}
		}

		static void Finish(Coroutine co) {
			co.done = true;
			running.Remove(co);
			// A coroutine waiting for this one goes on at once.
			foreach (Coroutine w in running.ToArray())
				if (!w.done && w.wait == co && Alive(w)) Step(w);
		}

		static bool Alive(Coroutine co) { return !co.owner.destroyed && co.owner.gameObject.activeInHierarchy; }

		static bool Ready(Coroutine co, bool endOfFrame) {
			object y = co.wait;
			if (y is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (y is Coroutine) return ((Coroutine)y).done;
			if (y is AsyncOperation) return ((AsyncOperation)y).isDone;
			if (y is CustomYieldInstruction) return !((CustomYieldInstruction)y).keepWaiting;
			if (co.frame >= Time.frameCount) return false;
			if (y is WaitForSeconds) return Time.timeD + 1e-6 >= co.resumeAt;
			return true;
		}

		// One pass of the frame: after Update, or at the end of the frame.
		internal static void Run(bool endOfFrame) {
			foreach (Coroutine co in running.ToArray()) {
				if (co.done) continue;
				if (!Alive(co)) { Stop(co); continue; }
				if (Ready(co, endOfFrame)) Step(co);
			}
		}

		static void Stop(Coroutine co) {
			co.done = true;
			running.Remove(co);
			if (co.nested != null && !co.nested.done) Stop(co.nested);
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which) {
			foreach (Coroutine co in running.ToArray())
				if (co.owner == (object)owner && !co.done && which(co)) Stop(co);
		}

		internal static void Clear() { running.Clear(); }
	}

	internal static class Invokes {
		class Call { public MonoBehaviour owner; public string method; public double at; }
		static readonly List<Call> pending = new List<Call>();

		internal static void Add(MonoBehaviour owner, string method, float delay) {
			pending.Add(new Call { owner = owner, method = method, at = Time.timeD + delay });
		}
		internal static void Cancel(MonoBehaviour owner, string method) {
			pending.RemoveAll(c => c.owner == (object)owner && c.method == method);
		}
		internal static bool Has(MonoBehaviour owner, string method) {
			return pending.Exists(c => c.owner == (object)owner && c.method == method);
		}
		internal static void Run() {
			foreach (Call c in pending.ToArray()) {
				if (!pending.Contains(c) || Time.timeD + 1e-6 < c.at) continue;
				pending.Remove(c);
				if (!c.owner.destroyed) World.Call(c.owner, c.method, null, true);
			}
		}
		internal static void Forget(MonoBehaviour owner) { pending.RemoveAll(c => c.owner == (object)owner); }
		internal static void Clear() { pending.Clear(); }
	}
}
