/*
 * A component that holds a reference to one game data item on its object.
 */
using GameDataEditor;
using UnityEngine;

public class GDEDataHolder : MonoBehaviour 
{
    public IGDEData data;
}
