// Stands in for NGUI's EventDelegate: a callback kept in a list (button clicks, toggles, tweens), either a C# delegate
// or a method named on a MonoBehaviour, with parameters read from other objects' members when it runs.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	/// <summary>
	/// An argument of a named method: a fixed value, or the member <c>field</c> of <c>obj</c> read when the delegate runs.
	/// </summary>
	[Serializable]
	public class Parameter
	{
		public UnityEngine.Object obj;
		public string field;

		object mValue;
		bool mHasValue;

		public Parameter() { }
		public Parameter(UnityEngine.Object obj, string field) { this.obj = obj; this.field = field; }
		public Parameter(object val) { mValue = val; mHasValue = true; }

		public object value
		{
			get
			{
				if (mHasValue) return mValue;
				if (obj == null) return null;
				if (string.IsNullOrEmpty(this.field)) return obj;
				Type t = obj.GetType();
				for (; t != null; t = t.BaseType)
				{
					FieldInfo f = t.GetField(this.field, Flags | BindingFlags.DeclaredOnly);
					if (f != null) return f.GetValue(obj);
					PropertyInfo p = t.GetProperty(this.field, Flags | BindingFlags.DeclaredOnly);
					if (p != null) return p.GetValue(obj, null);
				}
				return null;
			}
			set { mValue = value; mHasValue = true; }
		}
	}

	public bool oneShot = false;

	// Kept with a copy, as a prefab's serialized callback (its target, method name and parameters).
	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	[SerializeField] Parameter[] mParameters;
	Callback mCallback;
	MethodInfo mMethod;

	public EventDelegate(Callback call) { Set(call); }
	public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

	/// <summary>One entry per parameter of the named method, to be filled in by the caller.</summary>
	public Parameter[] parameters
	{
		get
		{
			if (mParameters == null) mParameters = new Parameter[0];
			return mParameters;
		}
	}

	bool isValid
	{
		get
		{
			if (mCallback != null)
			{
				// A callback on a destroyed component is no longer valid.
				var owner = mCallback.Target as UnityEngine.Object;
				return object.ReferenceEquals(owner, null) || owner != null;
			}
			return mTarget != null && !string.IsNullOrEmpty(mMethodName);
		}
	}

	void Set(Callback call)
	{
		Clear();
		mCallback = call;
	}

	void Set(MonoBehaviour target, string methodName)
	{
		Clear();
		mTarget = target;
		mMethodName = methodName;
		if (target == null || string.IsNullOrEmpty(methodName)) return;
		for (Type t = target.GetType(); t != null && mMethod == null; t = t.BaseType)
			mMethod = t.GetMethod(methodName, Flags | BindingFlags.DeclaredOnly);
		if (mMethod == null)
		{
			Debug.LogError("Could not find method '" + methodName + "' on " + target.GetType());
			return;
		}
		mParameters = new Parameter[mMethod.GetParameters().Length];
	}

	void Clear()
	{
		mTarget = null;
		mMethodName = null;
		mParameters = null;
		mCallback = null;
		mMethod = null;
	}

	/// <summary>Runs the delegate; false when there was nothing valid to run.</summary>
	bool Execute()
	{
		if (mCallback != null)
		{
			if (!isValid) return false;
			mCallback();
			return true;
		}
		// A copy's method is found again by its name, on the copy's target; its parameters are kept.
		if (mMethod == null && mTarget != null && !string.IsNullOrEmpty(mMethodName))
		{
			Parameter[] kept = mParameters;
			Set(mTarget, mMethodName);
			if (kept != null && mParameters != null && kept.Length == mParameters.Length) mParameters = kept;
		}
		if (mTarget == null || mMethod == null) return false;
		object[] args = null;
		if (mParameters != null && mParameters.Length > 0)
		{
			args = new object[mParameters.Length];
			for (int i = 0; i < args.Length; ++i)
			{
				Parameter p = mParameters[i];
				object v = p != null ? p.value : null;
				Type want = mMethod.GetParameters()[i].ParameterType;
				if (v == null && want.IsValueType) v = Activator.CreateInstance(want);
				args[i] = v;
			}
		}
		mMethod.Invoke(mTarget, args);
		return true;
	}

	public override bool Equals(object obj)
	{
		if (obj == null) return !isValid;
		if (obj is Callback)
		{
			var cb = (Callback)obj;
			return mCallback != null && mCallback.Equals(cb);
		}
		var del = obj as EventDelegate;
		if (del == null) return false;
		if (object.ReferenceEquals(del, this)) return true;
		if (mCallback != null || del.mCallback != null)
			return mCallback != null && mCallback.Equals(del.mCallback);
		return mTarget == del.mTarget && string.Equals(mMethodName, del.mMethodName);
	}

	public override int GetHashCode()
	{
		if (mCallback != null) return mCallback.GetHashCode();
		return (mTarget != null ? mTarget.GetHashCode() : 0) ^ (mMethodName != null ? mMethodName.GetHashCode() : 0);
	}

	public override string ToString()
	{
		if (mCallback != null) return mCallback.Method.Name;
		if (mTarget != null) return mTarget.GetType() + "/" + mMethodName;
		return null;
	}

	/// <summary>Runs every delegate in the list; one-shot delegates are removed after they run.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del == null)
			{
				list.RemoveAt(i);
				continue;
			}
			// A failing callback is logged and the others still run.
			try
			{
				del.Execute();
			}
			catch (Exception ex)
			{
				Debug.LogException(ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex);
			}
			// The callback may have changed the list.
			if (i >= list.Count) break;
			if (list[i] != del) continue;
			if (del.oneShot)
			{
				list.RemoveAt(i);
				continue;
			}
			++i;
		}
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		var del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}

	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		if (list == null) return;
		list.Clear();
		list.Add(del);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null) return null;
		foreach (EventDelegate d in list)
			if (d != null && d.Equals(callback)) return d;
		var del = new EventDelegate(callback);
		del.oneShot = oneShot;
		list.Add(del);
		return del;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev != null && ev.oneShot); }

	public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
	{
		if (list == null || ev == null) return;
		foreach (EventDelegate d in list)
			if (d != null && d.Equals(ev)) return;
		if (ev.mCallback != null || ev.mTarget == null)
		{
			var copy = ev;
			copy.oneShot = oneShot;
			list.Add(copy);
			return;
		}
		var del = new EventDelegate(ev.mTarget, ev.mMethodName);
		del.oneShot = oneShot;
		if (ev.mParameters != null && del.mParameters != null)
			for (int i = 0; i < ev.mParameters.Length && i < del.mParameters.Length; ++i)
				del.mParameters[i] = ev.mParameters[i];
		list.Add(del);
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; ++i)
		{
			EventDelegate del = list[i];
			if (del != null && del.Equals(callback))
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}

	public static bool Remove(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; ++i)
		{
			EventDelegate del = list[i];
			if (del != null && del.Equals(ev))
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}
}
