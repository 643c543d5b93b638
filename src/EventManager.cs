using System;
using System.Collections.Generic;

/// <summary>
/// Passes struct events to the handlers registered for their type. A handler registered with a
/// sender type hears only the events raised for that sender; one registered without hears only
/// those raised without.
/// </summary>
public static class EventManager
{
	// Handlers by event type and sender type (typeof(void) for none).
	private static Dictionary<Type, Dictionary<Type, Delegate>> m_handlers = new Dictionary<Type, Dictionary<Type, Delegate>>();

	public static void RegisterStruct<T>(ActionRef<T> handler) where T : struct
	{
		RegisterStruct<T>(typeof(void), handler);
	}

	public static void RegisterStruct<T>(Type sender, ActionRef<T> handler) where T : struct
	{
		Dictionary<Type, Delegate> senders;
		if (!m_handlers.TryGetValue(typeof(T), out senders))
		{
			senders = new Dictionary<Type, Delegate>();
			m_handlers[typeof(T)] = senders;
		}

		Delegate current;
		senders.TryGetValue(sender, out current);
		senders[sender] = Delegate.Combine(current, handler);
	}

	public static void UnRegisterStruct<T>(ActionRef<T> handler) where T : struct
	{
		UnRegisterStruct<T>(typeof(void), handler);
	}

	public static void UnRegisterStruct<T>(Type sender, ActionRef<T> handler) where T : struct
	{
		Dictionary<Type, Delegate> senders;
		Delegate current;
		if (m_handlers.TryGetValue(typeof(T), out senders) && senders.TryGetValue(sender, out current))
		{
			senders[sender] = Delegate.Remove(current, handler);
		}
	}

	/// <summary>
	/// Raises the event to the handlers registered without a sender.
	/// </summary>
	public static void HandleStruct<T>(T e) where T : struct
	{
		HandleStruct<T>(typeof(void), e);
	}

	/// <summary>
	/// Raises the event to the handlers registered for this sender type.
	/// </summary>
	public static void HandleStruct<T>(Type sender, T e) where T : struct
	{
		Dictionary<Type, Delegate> senders;
		Delegate current;
		if (m_handlers.TryGetValue(typeof(T), out senders) && senders.TryGetValue(sender, out current) && current != null)
		{
			((ActionRef<T>)current)(ref e);
		}
	}
}
