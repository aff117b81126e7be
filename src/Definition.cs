/*
 * Game-wide enums, structs and a delegate, grouped by the scene or system that uses them; apart
 * from counts and bit values, these are plain value lists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

#region at MainScene

public enum ElementType
{
	LAND, AIR
}

public enum MinionType
{
	BABY_YELLOW,
	BABY_ORANGE,
	BABY_RED,
	BABY_PURPLE,
	BABY_BLUE,
	BABY_GREEN,
	SMALL,

	/// <summary>
	/// TOTAL comes after the six BABY_ values and SMALL, so its value 7 equals the number of
	/// entries above it and can size arrays or loops.
	/// </summary>
	TOTAL
}

public enum NMinionType
{
	Normal,

	Roll,
	Snail,
	Skate,
	Scooter,

	Bubble,
	Balloon,

	Capter,
	Bat,
	Rocket
}

public enum FXType
{
	FXAURALIGHT,
	FXFIRE,
	FXWATER,
	FXAURA,
	FXDUST,
	FXLIGHTNING,
	FXWARP,
	FXGLOW,
	FXRAY,
	FXSPARKLE,
	FXFART,
	FXTOTAL
}

/// <summary>
/// Copying this struct copies only the two list references, so every copy shares the same lists;
/// both are null until they are assigned.
/// </summary>
public struct PoolItem {
	public List<GameObject> pooledObjects;
	public List<GameObject> activeObjects;
}

#endregion at MainScene

#region at UIManager

#region enum

public enum PopUpType
{
	NORMAL, WARNING, NOTIFICATION
}

public enum ButtonType
{
	ONE, TWO
}

#endregion

#region struct

public struct DailyPrize
{
	public string description;
	public int prize;
	public bool iscoin;
}

#endregion struct

#endregion UIManager


#region TouchScript

/// <summary>
/// Each value is a separate bit, so Common | Rare is 3 and both can be tested with a mask.
/// </summary>
[Flags]
public enum PrizeFlags
{
	Common = 1 << 0,
	Rare = 1 << 1
}
#endregion
#region MinionGacha

public enum TutorialState
{
	IDLE,
	TAPANYWHERE,
	TAPTOFINISHFOOD,
	SWIPECOIN,
	TAPSPAWNMINION,
	UPGRADEONE,
	UPGRADEMINION,
	UPGRADETWO,
	UPGRADEPLAYER,
	TAPCHEST,
	NONE,
	// MAINSTAGE ends the tutorial (the chest was passed before the King's upgrade); BEFOREFEED
	// is the idle wait for the next chest, which Activate turns into TAPCHEST.
	MAINSTAGE = NONE,
	BEFOREFEED = IDLE
}

#region struct

[Serializable]
public struct SpeedlineInfo
{
	public RectTransform speedline;
	public float minPosition;
	public float maxPosition;
}

#endregion struct

#endregion MinionGacha

public delegate void MessageDelegate(Message m);

#region MinionAnimation

public enum PositionType
{
	BACK, MID, FRONT
}

public enum ExpressionType
{
	SMILE, 
	SUSPICIOUS,
	COOL,
	CRAVE,
	EVIL,
	AMAZE,
	SURPRISE,
	FEELSRIGHT,
	SHOUT,
	HAPPY,
	DELICIOUS,
	BLINK
}

public enum AnimState
{
	IDLE_SLOW,
	IDLE_FAST,
	IDLE_RIGHT,
	IDLE_LEFT,
	WALK_LEFT,
	WALK_RIGHT
}

#region struct

[Serializable]
public struct CAnimation {
	public string animationName;
	public Sprite[] animation;
    /// <summary>
    /// Not initialised here, so until it is assigned it holds default(CAnimation), with a null name
    /// and a null sprite array.
    /// </summary>
    public static CAnimation CDefault;
}

#endregion struct

#endregion MinionAnimation

#region struct

[Serializable]
public struct Product {
	public ProductType productType;
	public string productName;
	public int productAmount;
	public string productId;
    public float productCost;
}

#endregion struct

public enum ProductType
{
	Consumable,
	Nonconsumable
}

#region Multiplayer

public enum MultiplayerStatus {
	Disconnected,
	Connected,
	Matchmaking,
	InRoom,
	InGame
}

#endregion Multiplayer

#region IAP

public interface IInputController
{
	void Move(int dir);
}

#endregion IAP

public enum ADMType
{
	MINIONSPAWN,
	PLAYERUPGRADE,
	MINIONUPGRADE,
	GEMPRIZE,
	COINPRIZE,
	CAPSULEDROP,
	CRITICALCHANCE,
	CRITICALDAMAGE
}

#region CRT
/// <summary>
/// Explicit power-of-two values, so casting gives the size directly: (int)S256 is 256.
/// </summary>
public enum CRTScanLinesSizes
{
    S32 = 32,
    S64 = 64,    
    S128 = 128,
    S256 = 256,
    S512 = 512,
    S1024 = 1024
}
#endregion
