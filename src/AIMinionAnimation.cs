/*
 * A minion on the stage: its type, its place in a spawn bin and sorting layer, and the costume
 * that carries it once it is upgraded.
 */
using UnityEngine;

public class AIMinionAnimation : AIAnimation
{
	public PositionType positionType;
	public Animation costumeAnimation;
	public Transform mainTransform;
	public float offsetY;
	public int ZOrderLayer;
	public bool isInitialize;

	public NMinionType NMType { get; private set; }

	void Awake()
	{
		// Ready before the sprites below it are enabled: GetParentY looks for an initialized parent.
		mainTransform = transform;
		isInitialize = true;
	}

	public void Initialize(Transform target, NMinionType type, bool smoke)
	{
		NMType = type;
		mainTransform = target != null ? target : transform;
		positionType = (PositionType)Random.Range(0, 3);
		transform.position = MonoSingleton<MinionSpawnManager>.Instance.AssignToBin(gameObject);
		spriteSorterItem = MonoSingleton<SpriteSorter>.Instance.SortSprite(gameObject);
		ZOrderLayer = spriteSorterItem.layer;
		isInitialize = true;
	}
}
