// The scenes, built in code as the Unity editor would have saved them: the GameObjects and components
// the game's code expects, wired to each other, with blank placeholders for art and plain UI.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>Scene 0: the loading screen, which loads "Game" additively.</summary>
		public static void BuildLoader()
		{
			GameObject canvas = New("Canvas", null, typeof(Canvas), typeof(CanvasGroup));
			Loader loader = New("Loader", canvas.transform).AddComponent<Loader>();
			loader.canvasGroup = canvas.GetComponent<CanvasGroup>();
			loader.loadingBar = New("LoadingBar", canvas.transform, typeof(Image)).GetComponent<Image>();
			loader.glow = New("Glow", canvas.transform, typeof(Image)).GetComponent<Image>();
			loader.levelName = "Game";
		}

		/// <summary>
		/// Fills the references of a project component that the builder left empty, as the editor's saved
		/// scene holds them: another project component is the scene's own one; plain UI, transforms and
		/// plain GameObjects become blank children named after the field; art becomes a blank asset.
		/// </summary>
		internal static void Wire(MonoBehaviour component)
		{
			if (component.GetType().Assembly != typeof(GameManager).Assembly) return;
			for (Type type = component.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					Type t = field.FieldType;
					if (!(field.IsPublic || field.IsDefined(typeof(SerializeField), false)) || field.IsInitOnly || !typeof(UnityEngine.Object).IsAssignableFrom(t) || (UnityEngine.Object)field.GetValue(component) != null) continue;
					object value;
					if (t.Assembly == typeof(GameManager).Assembly) value = Resources.FindObjectsOfTypeAll<UnityEngine.Object>().Where(t.IsInstanceOfType).OrderBy(o => ((Component)o).transform.root == prefabs).FirstOrDefault();
					else if (t == typeof(GameObject)) value = New(field.Name, component.transform);
					else if (typeof(Transform).IsAssignableFrom(t)) value = New(field.Name, component.transform).transform;
					else if (typeof(Component).IsAssignableFrom(t)) value = New(field.Name, component.transform, typeof(Selectable).IsAssignableFrom(t) ? new[] { typeof(Image), t } : new[] { t }).GetComponent(t);
					else if (t.IsAbstract || t.GetConstructor(Type.EmptyTypes) == null) continue;
					else value = Activator.CreateInstance(t);
					if (value is UnityEngine.Object o && !(value is Component) && !(value is GameObject)) o.name = field.Name;
					field.SetValue(component, value);
				}
		}

		/// <summary>A new GameObject under that parent, with those components.</summary>
		internal static GameObject New(string name, Transform parent, params Type[] components)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			foreach (Type t in components) go.AddComponent(t);
			return go;
		}
	}
}
