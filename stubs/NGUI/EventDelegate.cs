// Stands in for NGUI's EventDelegate: a callback kept either as a delegate or as a target
// MonoBehaviour plus a method name (found by reflection, any access; parameters get their default
// values), and the helpers that run, add, set and remove them in lists.
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;

	public bool oneShot = false;

	[NonSerialized] Callback mCachedCallback;
	[NonSerialized] bool mRawDelegate = false;
	[NonSerialized] bool mCached = false;
	[NonSerialized] MethodInfo mMethod;
	[NonSerialized] object[] mArgs;

	public MonoBehaviour target
	{
		get { return mTarget; }
		set
		{
			mTarget = value;
			mCachedCallback = null;
			mRawDelegate = false;
			mCached = false;
			mMethod = null;
		}
	}

	public string methodName
	{
		get { return mMethodName; }
		set
		{
			mMethodName = value;
			mCachedCallback = null;
			mRawDelegate = false;
			mCached = false;
			mMethod = null;
		}
	}

	public bool isValid
	{
		get
		{
			if (!mCached) Cache();
			return (mRawDelegate && mCachedCallback != null) || (mTarget != null && !string.IsNullOrEmpty(mMethodName));
		}
	}

	public bool isEnabled
	{
		get
		{
			if (!mCached) Cache();
			if (mRawDelegate && mCachedCallback != null) return true;
			if (mTarget == null) return false;
			return mTarget.enabled;
		}
	}

	public EventDelegate () { }
	public EventDelegate (Callback call) { Set(call); }
	public EventDelegate (MonoBehaviour target, string methodName) { Set(target, methodName); }

	static string GetMethodName (Callback callback) { return callback.Method.Name; }

	static bool IsValid (Callback callback) { return callback != null && callback.Method != null; }

	public override bool Equals (object obj)
	{
		if (obj == null) return !isValid;

		if (obj is Callback)
		{
			Callback callback = obj as Callback;
			if (callback.Equals(mCachedCallback)) return true;
			MonoBehaviour mb = callback.Target as MonoBehaviour;
			return (mTarget == mb && string.Equals(mMethodName, GetMethodName(callback)));
		}

		if (obj is EventDelegate)
		{
			EventDelegate del = obj as EventDelegate;
			return (mTarget == del.mTarget && string.Equals(mMethodName, del.mMethodName));
		}
		return false;
	}

	public override int GetHashCode () { return 0; }

	void Set (Callback call)
	{
		Clear();

		if (call != null && IsValid(call))
		{
			mTarget = call.Target as MonoBehaviour;

			if (mTarget == null)
			{
				mRawDelegate = true;
				mCachedCallback = call;
				mMethodName = null;
			}
			else
			{
				mMethodName = GetMethodName(call);
				mRawDelegate = false;
			}
		}
	}

	public void Set (MonoBehaviour target, string methodName)
	{
		Clear();
		mTarget = target;
		mMethodName = methodName;
	}

	// Finds the method by name on the target's type or its bases, any access; one without
	// parameters is preferred.
	void Cache ()
	{
		mCached = true;
		if (mRawDelegate) return;

		if (mCachedCallback == null || (mCachedCallback.Target as MonoBehaviour) != mTarget || GetMethodName(mCachedCallback) != mMethodName)
		{
			mCachedCallback = null;
			mMethod = null;
			mArgs = null;

			if (mTarget != null && !string.IsNullOrEmpty(mMethodName))
			{
				for (Type type = mTarget.GetType(); type != null && mMethod == null; type = type.BaseType)
				{
					foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name != mMethodName || m.IsGenericMethodDefinition) continue;
						if (mMethod == null || m.GetParameters().Length < mMethod.GetParameters().Length) mMethod = m;
					}
				}

				if (mMethod == null)
				{
					Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
					return;
				}

				ParameterInfo[] ps = mMethod.GetParameters();

				if (ps.Length == 0 && mMethod.ReturnType == typeof(void))
				{
					mCachedCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, mMethod);
				}
				else
				{
					// Every call here passes each parameter's declared default, or a zero value or
					// null where none is declared. NGUI's EventDelegate has a serialized parameter
					// list whose values are passed instead, and this stub keeps no such list.
					mArgs = new object[ps.Length];
					for (int i = 0; i < ps.Length; ++i)
					{
						if (ps[i].HasDefaultValue) mArgs[i] = ps[i].DefaultValue;
						else if (ps[i].ParameterType.IsValueType) mArgs[i] = Activator.CreateInstance(ps[i].ParameterType);
					}
				}
			}
		}
	}

	/// <summary>Calls the delegate; false when there is nothing to call.</summary>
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
			mMethod.Invoke(mTarget, mArgs);
			return true;
		}
		return false;
	}

	public void Clear ()
	{
		mTarget = null;
		mMethodName = null;
		mRawDelegate = false;
		mCachedCallback = null;
		mCached = false;
		mMethod = null;
		mArgs = null;
	}

	public override string ToString ()
	{
		if (mTarget != null)
		{
			string typeName = mTarget.GetType().ToString();
			int period = typeName.LastIndexOf('.');
			if (period > 0) typeName = typeName.Substring(period + 1);
			if (!string.IsNullOrEmpty(methodName)) return typeName + "/" + methodName;
			return typeName + "/[delegate]";
		}
		return mRawDelegate ? "[delegate]" : null;
	}

	/// <summary>Runs every delegate of the list in order. A handler that throws is logged and the
	/// rest still run; one-shot delegates are removed after running.</summary>
	public static void Execute (List<EventDelegate> list)
	{
		if (list != null)
		{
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
						Debug.LogException(ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex);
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
	}

	public static bool IsValid (List<EventDelegate> list)
	{
		if (list != null)
		{
			for (int i = 0, imax = list.Count; i < imax; ++i)
			{
				EventDelegate del = list[i];
				if (del != null && del.isValid) return true;
			}
		}
		return false;
	}

	public static EventDelegate Set (List<EventDelegate> list, Callback callback)
	{
		if (list != null)
		{
			EventDelegate del = new EventDelegate(callback);
			list.Clear();
			list.Add(del);
			return del;
		}
		return null;
	}

	public static void Set (List<EventDelegate> list, EventDelegate del)
	{
		if (list != null)
		{
			list.Clear();
			list.Add(del);
		}
	}

	public static EventDelegate Add (List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

	/// <summary>Adds the callback unless the list already holds it.</summary>
	public static EventDelegate Add (List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list != null)
		{
			for (int i = 0, imax = list.Count; i < imax; ++i)
			{
				EventDelegate del = list[i];
				if (del != null && del.Equals(callback)) return del;
			}

			EventDelegate ed = new EventDelegate(callback);
			ed.oneShot = oneShot;
			list.Add(ed);
			return ed;
		}
		Debug.LogWarning("Attempting to add a callback to a list that's null");
		return null;
	}

	public static void Add (List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev.oneShot); }

	public static void Add (List<EventDelegate> list, EventDelegate ev, bool oneShot)
	{
		if (ev.mRawDelegate || ev.target == null || string.IsNullOrEmpty(ev.methodName))
		{
			Add(list, ev.mCachedCallback, oneShot);
		}
		else if (list != null)
		{
			for (int i = 0, imax = list.Count; i < imax; ++i)
			{
				EventDelegate del = list[i];
				if (del != null && del.Equals(ev)) return;
			}

			EventDelegate copy = new EventDelegate(ev.target, ev.methodName);
			copy.oneShot = oneShot;
			list.Add(copy);
		}
		else Debug.LogWarning("Attempting to add a callback to a list that's null");
	}

	public static bool Remove (List<EventDelegate> list, Callback callback)
	{
		if (list != null)
		{
			for (int i = 0, imax = list.Count; i < imax; ++i)
			{
				EventDelegate del = list[i];

				if (del != null && del.Equals(callback))
				{
					list.RemoveAt(i);
					return true;
				}
			}
		}
		return false;
	}

	public static bool Remove (List<EventDelegate> list, EventDelegate ev)
	{
		if (list != null)
		{
			for (int i = 0, imax = list.Count; i < imax; ++i)
			{
				EventDelegate del = list[i];

				if (del != null && del.Equals(ev))
				{
					list.RemoveAt(i);
					return true;
				}
			}
		}
		return false;
	}
}
