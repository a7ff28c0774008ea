// Stand-in for the string-keyed Messenger the game's scripts talk through: listeners by event name;
// a broadcast that requires a listener and finds none throws.
using System;
using System.Collections.Generic;

public delegate void Callback ();

public enum MessengerMode {
	DONT_REQUIRE_LISTENER,
	REQUIRE_LISTENER,
}

public static class Messenger {
	private static Dictionary<string, Callback> eventTable = new Dictionary<string, Callback> ();

	public static void AddListener (string eventType, Callback handler) {
		Callback listeners;
		eventTable.TryGetValue (eventType, out listeners);
		eventTable[eventType] = listeners + handler;
	}

	public static void RemoveListener (string eventType, Callback handler) {
		Callback listeners;
		if (eventTable.TryGetValue (eventType, out listeners)) eventTable[eventType] = listeners - handler;
	}

	public static void Broadcast (string eventType) {
		Broadcast (eventType, MessengerMode.REQUIRE_LISTENER);
	}

	public static void Broadcast (string eventType, MessengerMode mode) {
		Callback listeners;
		eventTable.TryGetValue (eventType, out listeners);
		if (listeners != null) listeners ();
		else if (mode == MessengerMode.REQUIRE_LISTENER) throw new Exception ("No listener for " + eventType);
	}
}
