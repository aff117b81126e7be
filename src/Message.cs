/*
 * A named event with key/value data: new Message("OnCoinPickup", "value", 5). Get returns null
 * for a missing key.
 */
using System.Collections;

public class Message {
	public string name { get; private set; }
	internal readonly Hashtable data = new Hashtable();

	/// <summary>
	/// keyValues alternates keys and values; an odd last key is dropped.
	/// </summary>
	public Message(string name, params object[] keyValues)
	{
		this.name = name;
		if (keyValues != null) {
			for (int i = 0; i + 1 < keyValues.Length; i += 2) {
				data[keyValues[i]] = keyValues[i + 1];
			}
		}
	}

	public object Get(string key)
	{
		return data[key];
	}

	/// <summary>
	/// The value as T, or default(T) when the key is missing or holds another type.
	/// </summary>
	public T Get<T>(string key)
	{
		object value = data[key];
		return value is T ? (T)value : default(T);
	}
}
