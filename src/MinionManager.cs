/*
 * An empty component class derived from EMonoBehaviour, with no members.
 */
using UnityEngine;
using DG.Tweening;

public class MinionManager : EMonoBehaviour
{
}
