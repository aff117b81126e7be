/*
 * Contracts shared across the game: manager accessors, lifecycle state callbacks, pickups, prizes,
 * drop data and an observer pair.
 */
using UnityEngine;

public interface IDropManager
{
	string GetCurrentFoodGroup();
	float GetCapsuleDropChance();
	int GetFoodIndex();
}

public interface IGameManager
{
	int currentRoom { get; set; }
	bool isRoomSwipeLocked { get; set; }
	uint playerTaps { get; set; }
	uint enemyTaps { get; set; }
	MonsterManager monsterManager { get; set; }
	MonsterGenerator monsterGenerator { get; set; }
}

/// <summary>
/// Declared in the global namespace, so it is a separate type from System.IObservable&lt;T&gt;, and
/// one cannot stand in for the other.
/// </summary>
public interface IObservable<TType>
{
	System.IDisposable Subscribe(IObserver<TType> observer);
}

public interface IObserver<TType>
{
	void OnCompleted();
	void OnError(System.Exception exception);
	void OnNext(TType value);
}

public interface IPickup
{
	bool OnPickup();
}

public interface IPrize
{
	void OnPrizeRequested(GameObject go);
}

public interface IState
{
	void OnEnter();
	void OnSuspend();
	void OnResume();
	void OnExit();
}

public interface IRoomManager : IState
{
	new void OnEnter();
	new void OnSuspend();
	new void OnResume();
	new void OnExit();
}
