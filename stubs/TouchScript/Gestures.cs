// Stand-in for TouchScript's gestures: components that recognise nothing here (the host raises plain
// touches through TouchManager), so their results keep their zero values.
using UnityEngine;

namespace TouchScript.Gestures
{
	public class FlickGesture : MonoBehaviour
	{
		public Vector2 ScreenFlickVector { get; private set; }
	}
}
