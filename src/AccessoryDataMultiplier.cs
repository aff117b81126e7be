/*
 * Plain record for one accessory: its slot, name, bonus category, bonus amount and an active flag;
 * accessoryData starts out null.
 */
using UnityEngine;

public class AccessoryDataMultiplier {

	public string itemType;
	public string name;
	public float multiplier;
	public bool isMultiplierActive;
	public ADMType admType;
	public GameDataEditor.GDES_AccessoryData accessoryData;

	public AccessoryDataMultiplier(string _itemType, string _name, float _multiplier, bool _isMultiplierActive, ADMType _admType){
		this.name = _name;
		this.itemType = _itemType;
		this.multiplier = _multiplier;
		this.isMultiplierActive = _isMultiplierActive;
		this.admType = _admType;
		this.accessoryData = null;
	}

}
