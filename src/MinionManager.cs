using UnityEngine;
using ch.sycoforge.Decal;
using DG.Tweening;

public class MinionManager : EMonoBehaviour
{
}
