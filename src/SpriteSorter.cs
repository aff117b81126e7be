/*
 * Keeps a list of sprite items sorted by z and gives each an integer layer derived from its z.
 * SortSprite maps a new object's z to a layer, adds it and re-sorts by z. It then walks the items
 * after it, pushing layers up while neighbours overlap within their padding, and stops at the
 * first gap. Remove drops an item from the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpriteSorter : MonoSingleton<SpriteSorter> {

	public List<SpriteSorterItem> spriteOrder = new List<SpriteSorterItem>();

	//Z positions of the minimum and maximum Positions sprites can reach
	public float minZ;
	public float maxZ;

	public SpriteSorterItem SortSprite(GameObject gameObject, uint padding = 5){
		float z = gameObject.transform.position.z;
		int layer = ZToLayer(z);

		//MAKE A LAYER
		SpriteSorterItem item = new SpriteSorterItem(gameObject, z, padding, layer);
		spriteOrder.Add(item);

		//SORT THEM SO THE NEW LAYER IS ALONGSIDE
		spriteOrder.Sort((x, y) => x.zPosition.CompareTo(y.zPosition));

		//adjust any overlapping layers
		for(int i = spriteOrder.IndexOf(item) + 1; i < spriteOrder.Count; i++){
			var layeredItem = spriteOrder[i];
			if( IsOverlapping(layeredItem) ){
				// A raised layer is capped at 32767.
				spriteOrder[i + 1].layer = Mathf.Min(layeredItem.layer + (int)layeredItem.padding + 1, 0x7fff);
			}
			else{
				break;
			}
		}
		return item;
	}

	public void Remove(SpriteSorterItem s){
		if(spriteOrder.Contains(s)){
			spriteOrder.Remove(s);
		}
	}


	/// <summary>
	/// minZ maps to 32767 and maxZ to -32768, so objects nearer minZ get higher layers. With minZ 0
	/// and maxZ 10, z 5 gives floor(0.5 * 65535) - 32768 = -1.
	/// </summary>
	int ZToLayer(float z){
		float normalizedZ = 1f - (z - minZ) / (maxZ - minZ);
		return Mathf.FloorToInt(normalizedZ * 0xffff) - 0x8000;
	}

	public bool IsOverlapping(SpriteSorterItem s){
		int index = spriteOrder.IndexOf (s);
		if (index < spriteOrder.Count - 1) {
			return (s.layer + s.padding) >= spriteOrder [index + 1].layer;
		}
		return false;
	}
}

public class SpriteSorterItem{

	public GameObject gameObject;
	public float zPosition;
	public uint padding;
	int _layer;

	public SpriteSorterItem( GameObject gameObject, float z, uint padding, int layer){
		this.gameObject = gameObject;
		this.zPosition = z;
		this.padding = padding;
		this.layer = layer;
	}

	public int layer {
		get{return _layer;}
		set{
			_layer = value;
		}
	}
}
