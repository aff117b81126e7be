/*
 * Two horizontal directions, Left as 0 and Right as 1.
 */
namespace GalvoLor
{
	public enum Direction
	{
		Left,
		Right
	}
}
