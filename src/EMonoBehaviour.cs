/*
 * Base of the project's behaviours: the Messenger and DebugEx singletons, [Listen] registration,
 * and cached lookups of the components on the same GameObject (Unity 4's renderer, collider2D,
 * rigidbody2D and camera shortcuts).
 */
using UnityEngine;
using System;
using System.Reflection;

public class EMonoBehaviour : MonoBehaviour {

	const BindingFlags METHODS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	Renderer _renderer;
	Collider2D _collider2D;
	Rigidbody2D _rigidbody2D;
	Camera _camera;

	public Messenger messenger {
		get { return MonoSingleton<Messenger>.Instance; }
	}

	public DebugEx debug {
		get { return MonoSingleton<DebugEx>.Instance; }
	}

	public Renderer renderer {
		get { return _renderer != null ? _renderer : (_renderer = GetComponent<Renderer>()); }
	}

	public Collider2D collider2D {
		get { return _collider2D != null ? _collider2D : (_collider2D = GetComponent<Collider2D>()); }
	}

	public Rigidbody2D rigidbody2D {
		get { return _rigidbody2D != null ? _rigidbody2D : (_rigidbody2D = GetComponent<Rigidbody2D>()); }
	}

	public Camera camera {
		get { return _camera != null ? _camera : (_camera = GetComponent<Camera>()); }
	}

	/// <summary>
	/// Subscribes every method of obj's class and its bases that carries [Listen] and takes one
	/// Message, under the attribute's event name or else the method's name.
	/// </summary>
	public void RegisterEvents(object obj)
	{
		Component c = obj as Component;
		GameObject owner = c != null ? c.gameObject : gameObject;
		for (Type t = obj.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
			foreach (MethodInfo method in t.GetMethods(METHODS)) {
				ListenAttribute listen = (ListenAttribute)Attribute.GetCustomAttribute(method, typeof(ListenAttribute));
				ParameterInfo[] p = method.GetParameters();
				if (listen == null || p.Length != 1 || p[0].ParameterType != typeof(Message) || method.ReturnType != typeof(void)) {
					continue;
				}
				MessageDelegate handler = (MessageDelegate)Delegate.CreateDelegate(typeof(MessageDelegate), obj, method);
				messenger.RegisterListener(new Listener(owner, listen.eventName ?? method.Name, handler));
			}
		}
	}

	/// <summary>
	/// Removes every listener whose handler is a method of obj.
	/// </summary>
	public void UnregisterEvents(object obj)
	{
		messenger.RemoveListeners(obj);
	}

	public static T GetIComponent<T>(MonoBehaviour mb) where T : class
	{
		return mb.GetIComponent<T>();
	}
}
