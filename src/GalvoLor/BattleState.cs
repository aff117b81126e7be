/*
 * Four battle phases, NotInBattle to PostGame, valued 0 to 3 in declaration order.
 */
namespace GalvoLor
{
	public enum BattleState
	{
		NotInBattle,
		PreGame,
		InGame,
		PostGame
	}
}
