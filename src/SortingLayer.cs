/*
 * Applies a sorting layer name and order to this object's renderer, in edit mode as well as play
 * mode. Each property setter pushes its value to renderer as soon as it is set. Start reapplies
 * the stored values through GetComponent<Renderer>().
 */
using UnityEngine;


[ExecuteInEditMode]
public class SortingLayer : EMonoBehaviour
{
	private string _sortingLayer;
	public string sortingLayer
	{
		get
		{
			return _sortingLayer;
		}
		set 
		{
			_sortingLayer = value;
			renderer.sortingLayerName = _sortingLayer;
		}
	}

	private int _sortingIndex;
	public int sortingIndex
	{
		get
		{
			return _sortingIndex;
		}
		set
		{
			_sortingIndex = value;
			renderer.sortingOrder = value;
		}
	}
	// Use this for initialization
	void Start ()
	{
        GetComponent<Renderer>().sortingLayerName = sortingLayer;

        GetComponent<Renderer>().sortingOrder = sortingIndex;
	}
}
