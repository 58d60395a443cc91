// Replacement for the messenger that the game's scripts talk through: an event table of named
// events; a broadcast that no one listens to does nothing.
using System;
using System.Collections.Generic;

public delegate void Callback();
public delegate void Callback<T>(T arg1);

public static class Messenger
{
	static Dictionary<string, Callback> eventTable = new Dictionary<string, Callback>();
	
	public static void AddListener(string eventType, Callback handler)
	{
		eventTable.TryGetValue(eventType, out Callback d);
		eventTable[eventType] = d + handler;
	}
	
	public static void Broadcast(string eventType)
	{
		eventTable.GetValueOrDefault(eventType)?.Invoke();
	}
}

public static class Messenger<T>
{
	static Dictionary<string, Callback<T>> eventTable = new Dictionary<string, Callback<T>>();
	
	public static void AddListener(string eventType, Callback<T> handler)
	{
		eventTable.TryGetValue(eventType, out Callback<T> d);
		eventTable[eventType] = d + handler;
	}
	
	public static void Broadcast(string eventType, T arg1)
	{
		eventTable.GetValueOrDefault(eventType)?.Invoke(arg1);
	}
}
