/*
 * One subscription of the Messenger: the handler called for eventName, and the GameObject it lives
 * on (a destroyed owner is no longer called).
 */
using UnityEngine;

public class Listener {
	public GameObject owner { get; private set; }
	public string eventName { get; private set; }
	public MessageDelegate handler { get; private set; }

	public Listener(GameObject owner, string eventName, MessageDelegate handler)
	{
		this.owner = owner;
		this.eventName = eventName;
		this.handler = handler;
	}

	/// <summary>
	/// A listener whose owner or handler object was destroyed (Unity's destroyed-equals-null).
	/// </summary>
	public bool isDead {
		get {
			Object target = handler.Target as Object;
			return ((object)owner != null && owner == null) || ((object)target != null && target == null);
		}
	}
}
