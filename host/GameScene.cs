// The "Game" scene, loaded additively by the Loader.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		public static void BuildGame()
		{
			New("Game", null);
		}
	}
}
