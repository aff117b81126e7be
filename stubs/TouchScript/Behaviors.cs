// Stand-in for TouchScript's behaviours namespace, which src only imports; its one type does nothing.
using UnityEngine;

namespace TouchScript.Behaviors
{
	public class Transformer : MonoBehaviour
	{
	}
}
