// Stands in for the engine's Android plug-in bridge (UnityEngine.AndroidJavaObject and
// AndroidJavaClass). There is no Java side: calls are accepted and answer the default value of
// their type; a call that answers a Java object answers a new plain AndroidJavaObject, so the
// caller can go on calling it.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
		}

		public void Call(string methodName, params object[] args)
		{
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return Answer<T>();
		}

		public void CallStatic(string methodName, params object[] args)
		{
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return Answer<T>();
		}

		public T GetStatic<T>(string fieldName)
		{
			return Answer<T>();
		}

		public void Dispose()
		{
		}

		static T Answer<T>()
		{
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject("java.lang.Object");
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
