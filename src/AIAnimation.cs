/*
 * Base of the animated actors on the stage: holds the sprite-sorting entry the actor was given.
 */
using UnityEngine;

public class AIAnimation : EMonoBehaviour
{
	public SpriteSorterItem spriteSorterItem;
}
