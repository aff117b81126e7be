/*
 * The game's event bus. Send delivers a Message synchronously to every live listener of its
 * name, in registration order; a handler registered twice for one event is called once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Messenger : MonoSingleton<Messenger> {

	private Dictionary<string, List<Listener>> listeners = new Dictionary<string, List<Listener>>();

	public void RegisterListener(Listener listener)
	{
		List<Listener> list;
		if (!listeners.TryGetValue(listener.eventName, out list)) {
			listeners[listener.eventName] = list = new List<Listener>();
		}
		if (!list.Exists(l => l.handler.Equals(listener.handler))) {
			list.Add(listener);
		}
	}

	/// <summary>
	/// Removes every listener whose handler is a method of target.
	/// </summary>
	public void RemoveListeners(object target)
	{
		foreach (List<Listener> list in listeners.Values) {
			list.RemoveAll(l => l.handler.Target == target);
		}
	}

	public void Send(Message message)
	{
		List<Listener> list;
		if (!listeners.TryGetValue(message.name, out list)) {
			return;
		}
		list.RemoveAll(l => l.isDead);
		// A snapshot, since handlers may register or unregister while the message is delivered.
		foreach (Listener l in list.ToArray()) {
			if (!l.isDead && list.Contains(l)) {
				l.handler(message);
			}
		}
	}

	public void Send(string name, params object[] keyValues)
	{
		Send(new Message(name, keyValues));
	}

	public void Send(string name, Hashtable data)
	{
		Message message = new Message(name);
		if (data != null) {
			foreach (DictionaryEntry e in data) {
				message.data[e.Key] = e.Value;
			}
		}
		Send(message);
	}
}
