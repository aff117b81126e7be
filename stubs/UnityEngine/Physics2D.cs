// Stand-in for Unity's 2D physics (placeholder until the physics part lands).
namespace UnityEngine
{
	public static class Physics2D
	{
		internal static void Step(float dt) { }
	}
}
