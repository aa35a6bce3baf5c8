// Stand-in for Unity's MonoBehaviour: script components with messages, coroutines and Invoke by method name.
using System;
using System.Collections;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		internal bool awoken, onEnabled, startQueued, started, waking;
		internal System.Reflection.MethodInfo update, lateUpdate;

		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value) {
			IEnumerator routine = World.Call(this, methodName, value == null ? null : new object[] { value }) as IEnumerator;
			if (routine == null) {
				Console.Error.WriteLine("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Coroutines.Start(this, routine, methodName);
		}
		public void StopCoroutine(string methodName) { Coroutines.Stop(this, co => co.method == methodName); }

		public void Invoke(string methodName, float time) { Invokes.Add(this, methodName, time); }
		public void CancelInvoke(string methodName) { Invokes.Cancel(this, methodName); }
		public bool IsInvoking(string methodName) { return Invokes.Has(this, methodName); }
	}
}
