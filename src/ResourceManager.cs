/*
 * A named set of sprites looked up by sprite name. The set "name" is the text resource
 * Resources/<name>.txt listing its sprite names, one a line; each sprite is the asset
 * "<name>/<sprite name>" (blank placeholders, since no art ships).
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;
using System.Collections.Generic;

public class ResourceManager {

	private string setName;
	private List<string> names = new List<string>();
	private Dictionary<string, Object> loaded = new Dictionary<string, Object>();

	public int Count {
		get { return names.Count; }
	}

	/// <summary>
	/// The set, or null when no such list exists or it names nothing.
	/// </summary>
	public static ResourceManager LoadResource(string name)
	{
		TextAsset list = string.IsNullOrEmpty(name) ? null : Resources.Load<TextAsset>(name);
		if (list == null) {
			return null;
		}
		ResourceManager rm = new ResourceManager { setName = name };
		foreach (string line in list.text.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries)) {
			if (line.Trim().Length > 0) {
				rm.names.Add(line.Trim());
			}
		}
		return rm.names.Count > 0 ? rm : null;
	}

	/// <summary>
	/// The named asset of the set (the same object on every call), or null when the set lacks it.
	/// </summary>
	public T Get<T>(string name) where T : Object
	{
		Object asset;
		if (!loaded.TryGetValue(name, out asset)) {
			asset = names.Contains(name) ? Resources.Load<T>(setName + "/" + name) : null;
			loaded[name] = asset;
		}
		return asset as T;
	}
}
