// Stand-in for NGUI (Tasharen Entertainment): EventDelegate, a serializable call to a method by name or a callback.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Stores a call either as a direct callback or as a target MonoBehaviour plus a method name, which
/// is looked up by reflection the first time it is needed and then invoked with the values of its
/// Parameter objects. The static helpers run, test, replace and add to lists of these calls, skip
/// adding one that already equals an entry, and drop one-shot entries from the list once they have
/// run.
/// </summary>
[Serializable]
public class EventDelegate
{
	public delegate void Callback ();

	/// <summary>A value passed to the target method: obj itself, or its field or property named field.</summary>
	[Serializable]
	public class Parameter
	{
		public UnityEngine.Object obj;
		public string field;
		object mValue;

		public object value
		{
			get
			{
				if (mValue != null) return mValue;
				if (obj == null) return null;
				if (string.IsNullOrEmpty(@field)) return obj;
				// A member of a script on that object, where the object itself has none of that name.
				UnityEngine.Object target = obj;
				if (obj is UnityEngine.GameObject && obj.GetType().GetField(@field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) == null && obj.GetType().GetProperty(@field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) == null)
					foreach (UnityEngine.Component c in ((UnityEngine.GameObject)obj).GetComponents<UnityEngine.Component>())
						if (c.GetType().GetField(@field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null) { target = c; break; }
				// This stub looks the field or property up by reflection on every read, while
				// NGUI's Parameter caches that lookup after the first read.
				Type t = target.GetType();
				FieldInfo fi = t.GetField(@field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (fi != null) return fi.GetValue(target);
				PropertyInfo pi = t.GetProperty(@field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				return pi != null ? pi.GetValue(target, null) : null;
			}
			set { mValue = value; }
		}
	}

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	[SerializeField] Parameter[] mParameters;

	public bool oneShot = false;

	Callback mCachedCallback;
	MethodInfo mMethod;
	ParameterInfo[] mParameterInfos;
	bool mCached = false;

	public EventDelegate () { }
	public EventDelegate (Callback call) { Set(call); }
	public EventDelegate (MonoBehaviour target, string methodName) { Set(target, methodName); }

	public MonoBehaviour target { get { return mTarget; } }
	public string methodName { get { return mMethodName; } }

	public Parameter[] parameters
	{
		get
		{
			if (!mCached) Cache();
			return mParameters;
		}
	}

	public bool isValid
	{
		get
		{
			if (mCachedCallback != null) return true;
			return mTarget != null && !string.IsNullOrEmpty(mMethodName);
		}
	}

	void Set (Callback call)
	{
		mCachedCallback = call;
		mTarget = (call != null) ? call.Target as MonoBehaviour : null;
		mMethodName = (call != null) ? call.Method.Name : null;
		mParameters = null;
		mCached = true;
	}

	public void Set (MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
		mCachedCallback = null;
		mParameters = null;
		mCached = false;
	}

	// Finds the target's method by name (public or not, declared here or in a base class) and sizes the parameters to it.
	void Cache ()
	{
		mCached = true;
		if (mCachedCallback != null || mTarget == null || string.IsNullOrEmpty(mMethodName)) return;
		for (Type type = mTarget.GetType(); type != null && mMethod == null; type = type.BaseType)
		{
			foreach (MethodInfo mi in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (mi.Name == mMethodName) { mMethod = mi; break; }
			}
		}
		if (mMethod == null)
		{
			Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
			return;
		}
		mParameterInfos = mMethod.GetParameters();
		if (mParameterInfos.Length == 0)
		{
			if (mMethod.ReturnType == typeof(void) && !mMethod.IsStatic)
				mCachedCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, mMethod);
			mParameters = null;
			return;
		}
		if (mParameters == null || mParameters.Length != mParameterInfos.Length)
		{
			mParameters = new Parameter[mParameterInfos.Length];
			for (int i = 0; i < mParameters.Length; ++i) mParameters[i] = new Parameter();
		}
	}

	/// <summary>Calls the callback or the target method with the parameters' values. Returns whether something was called.</summary>
	public bool Execute ()
	{
		if (!mCached) Cache();
		if (mCachedCallback != null)
		{
			mCachedCallback();
			return true;
		}
		if (mMethod != null && mTarget != null)
		{
			object[] args = null;
			if (mParameters != null && mParameters.Length > 0)
			{
				args = new object[mParameters.Length];
				for (int i = 0; i < args.Length; ++i) args[i] = mParameters[i].value;
			}
			mMethod.Invoke(mTarget, args);
			return true;
		}
		return false;
	}

	public override bool Equals (object obj)
	{
		if (obj == null) return !isValid;
		if (obj is Callback)
		{
			Callback callback = obj as Callback;
			if (callback.Equals(mCachedCallback)) return true;
			return mTarget == callback.Target as MonoBehaviour && string.Equals(mMethodName, callback.Method.Name);
		}
		if (obj is EventDelegate)
		{
			EventDelegate del = obj as EventDelegate;
			return mTarget == del.mTarget && string.Equals(mMethodName, del.mMethodName) && Equals(mCachedCallback, del.mCachedCallback);
		}
		return false;
	}

	public override int GetHashCode () { return mMethodName != null ? mMethodName.GetHashCode() : 0; }

	/// <summary>Runs each delegate of the list; one-shot delegates are removed once run.</summary>
	static public void Execute (List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				try
				{
					del.Execute();
				}
				catch (Exception ex)
				{
					Debug.LogError(ex.InnerException != null ? ex.InnerException.ToString() : ex.ToString());
				}
				if (i >= list.Count) break;
				if (list[i] != del) continue;
				if (del.oneShot)
				{
					list.RemoveAt(i);
					continue;
				}
			}
			++i;
		}
	}

	static public bool IsValid (List<EventDelegate> list)
	{
		if (list == null) return false;
		foreach (EventDelegate del in list)
			if (del != null && del.isValid) return true;
		return false;
	}

	static public EventDelegate Set (List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		EventDelegate del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}

	static public EventDelegate Add (List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

	static public EventDelegate Add (List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null) return null;
		foreach (EventDelegate del in list)
			if (del != null && del.Equals(callback)) return del;
		EventDelegate ed = new EventDelegate(callback);
		ed.oneShot = oneShot;
		list.Add(ed);
		return ed;
	}

	static public void Add (List<EventDelegate> list, EventDelegate ev, bool oneShot)
	{
		if (list == null) return;
		foreach (EventDelegate del in list)
			if (del != null && del.Equals(ev)) return;
		EventDelegate copy = new EventDelegate(ev.target, ev.methodName);
		if (ev.mCachedCallback != null) copy.Set(ev.mCachedCallback);
		copy.oneShot = oneShot;
		if (ev.mParameters != null && ev.mParameters.Length > 0)
		{
			copy.mParameters = new Parameter[ev.mParameters.Length];
			for (int i = 0; i < ev.mParameters.Length; ++i) copy.mParameters[i] = ev.mParameters[i];
		}
		list.Add(copy);
	}
}
