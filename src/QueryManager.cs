using System;
using System.Collections.Generic;

/// <summary>
/// Asks for data by type: the handlers registered for a type fill in the query object that the
/// asker sends, and the asker gets it back filled.
/// </summary>
public static class QueryManager
{
	// Handlers by query type: Action<T> for classes, ActionRef<T> for structs.
	private static Dictionary<Type, Delegate> m_handlers = new Dictionary<Type, Delegate>();

	public static void Register<T>(Action<T> handler) where T : class
	{
		Add(typeof(T), handler);
	}

	public static void UnRegister<T>(Action<T> handler) where T : class
	{
		Remove(typeof(T), handler);
	}

	public static void RegisterStruct<T>(ActionRef<T> handler) where T : struct
	{
		Add(typeof(T), handler);
	}

	public static void UnRegisterStruct<T>(ActionRef<T> handler) where T : struct
	{
		Remove(typeof(T), handler);
	}

	/// <summary>
	/// Hands the query to every handler of its type and returns it; unchanged when there is none.
	/// </summary>
	public static T Send<T>(T query) where T : class
	{
		Delegate handlers;
		if (m_handlers.TryGetValue(typeof(T), out handlers) && handlers != null)
		{
			((Action<T>)handlers)(query);
		}
		return query;
	}

	/// <summary>
	/// Hands a copy of the query to every handler of its type and returns it as they left it.
	/// </summary>
	public static T SendStruct<T>(T query = default(T)) where T : struct
	{
		Delegate handlers;
		if (m_handlers.TryGetValue(typeof(T), out handlers) && handlers != null)
		{
			((ActionRef<T>)handlers)(ref query);
		}
		return query;
	}

	private static void Add(Type type, Delegate handler)
	{
		Delegate current;
		m_handlers.TryGetValue(type, out current);
		m_handlers[type] = Delegate.Combine(current, handler);
	}

	private static void Remove(Type type, Delegate handler)
	{
		Delegate current;
		if (m_handlers.TryGetValue(type, out current))
		{
			m_handlers[type] = Delegate.Remove(current, handler);
		}
	}
}
