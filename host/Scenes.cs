// The scenes, built in code as the Unity editor would have saved them: the GameObjects and components
// the game's code expects, wired to each other, with blank placeholders for art and plain UI.
using System;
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
