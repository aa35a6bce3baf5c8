// Stand-in for NGUI's EventDelegate: a call to a named method of a MonoBehaviour (private ones too,
// found by reflection, with the parameters' obj values as arguments), and the static helpers that
// add and run a list of them (a button's onClick, an input's onChange).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class EventDelegate {
	public class Parameter {
		public UnityEngine.Object obj;
		public Type expectedType = typeof(void);

		public object value { get { return obj; } }
	}

	MonoBehaviour mTarget;
	string mMethodName;
	MethodInfo mMethod;
	Parameter[] mParameters;

	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

	/// <summary>One Parameter per argument of the named method, to be filled in by the caller.</summary>
	public Parameter[] parameters {
		get { Cache(); return mParameters ?? (mParameters = new Parameter[0]); }
	}

	void Cache() {
		if (mMethod != null || mTarget == null || string.IsNullOrEmpty(mMethodName)) return;
		for (Type t = mTarget.GetType(); t != null && mMethod == null; t = t.BaseType) {
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (m.Name == mMethodName) { mMethod = m; break; }
			}
		}
		if (mMethod == null) {
			Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
			return;
		}
		ParameterInfo[] ps = mMethod.GetParameters();
		if (mParameters == null || mParameters.Length != ps.Length) {
			mParameters = new Parameter[ps.Length];
			for (int i = 0; i < ps.Length; i++) {
				mParameters[i] = new Parameter();
				mParameters[i].expectedType = ps[i].ParameterType;
			}
		}
	}

	/// <summary>Runs the named method; false when there is nothing to call (e.g. the target was destroyed).</summary>
	public bool Execute() {
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		Cache();
		if (mMethod == null) return false;
		object[] args = new object[mParameters.Length];
		for (int i = 0; i < args.Length; i++) args[i] = mParameters[i] != null ? mParameters[i].value : null;
		try {
			mMethod.Invoke(mTarget, args);
		} catch (TargetInvocationException e) {
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
		return true;
	}

	bool Same(EventDelegate other) {
		return mTarget == other.mTarget && mMethodName == other.mMethodName;
	}

	/// <summary>Runs every delegate of the list; a delegate may remove itself or others while it runs.</summary>
	public static void Execute(List<EventDelegate> list) {
		if (list == null) return;
		for (int i = 0; i < list.Count; ) {
			EventDelegate del = list[i];
			if (del != null) {
				del.Execute();
				if (i >= list.Count) break;
				if (list[i] != del) continue;
			}
			++i;
		}
	}

	/// <summary>Adds the delegate unless one with the same target and method is already there, as NGUI does.</summary>
	public static void Add(List<EventDelegate> list, EventDelegate ev) {
		if (list == null || ev == null) return;
		foreach (EventDelegate del in list) if (del != null && del.Same(ev)) return;
		list.Add(ev);
	}
}
