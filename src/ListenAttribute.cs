/*
 * Declares the Listen attribute, which tags a method with an optional event name, as in
 * [Listen("~DST")] on DebugUIController.SetPanelText.
 */
using UnityEngine;
using System;

[AttributeUsage(AttributeTargets.Method, AllowMultiple=false)]
public class ListenAttribute : Attribute {
	/// <summary>
	/// Leaves eventName null.
	/// </summary>
	public ListenAttribute() : this(null) {
	}
	public ListenAttribute(string eventName) {
		this.eventName = eventName;
	}
	public string eventName { get; private set; }
}
