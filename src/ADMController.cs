/*
 * Holds a fixed table of wearable accessories, keyed by name, each tied to one bonus category and
 * a bonus amount, and turns the active ones into gameplay totals and display text. The constructor
 * fills the table once, and callers reach the shared copy through instance. They look entries up
 * with GetADM and change their active flags on the returned objects; ResetItemPerType switches off
 * the other entries in the same slot. GetMultiplier then sums the amounts of the active entries of
 * one category. UpdateMultiplier hands control to MainStageManager after these changes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ADMController {

	//Types
	private const string HEADTYPE = "Head";
	private const string BODYTYPE = "Body";
	private const string FEETTYPE = "Feet";

	/// <summary>
	/// ADM Dictionary to hold all acccessory names and its data
	/// </summary>
	private Dictionary<string,AccessoryDataMultiplier> ADMDict = new Dictionary<string, AccessoryDataMultiplier>();

	#region Singleton
	/// <summary>
	/// Created on the first read of instance and reused afterward. The constructor is public, so
	/// new ADMController() builds a separate table whose active flags are not shared with this one.
	/// </summary>
	private static ADMController _instance = null;
	public static ADMController instance{
		get {
			if (_instance == null) {
				_instance = new ADMController ();
			}
			return _instance;
		}
	}
	#endregion

	/// <summary>
	/// Initializes the <see cref="ADMController"/> class.
	/// </summary>
	public ADMController(){

		//Start of Accessories
		#region Heads
		ADMDict.Add("Asian_Head", new AccessoryDataMultiplier(HEADTYPE,"Asian_Head", 0.2f, false, ADMType.MINIONSPAWN));
		// Every entry starts with isMultiplierActive false, so GetMultiplier returns 0 for every
		// category until a caller switches some on. Dictionary.Add throws ArgumentException on a
		// repeated key, so a duplicated name would make the constructor, and with it the first
		// read of instance, fail.
		ADMDict.Add("Chief_Head", new AccessoryDataMultiplier(HEADTYPE,"Chief_Head", 0.06f, false, ADMType.PLAYERUPGRADE));
		ADMDict.Add("Cosplay_Head", new AccessoryDataMultiplier(HEADTYPE,"Cosplay_Head", 0.06f, false, ADMType.MINIONSPAWN));
		ADMDict.Add("Cowboy_Head", new AccessoryDataMultiplier(HEADTYPE,"Cowboy_Head", 0.15f, false, ADMType.CRITICALCHANCE));
		ADMDict.Add("EnglishMan_Head", new AccessoryDataMultiplier(HEADTYPE,"EnglishMan_Head", 0.16f, false, ADMType.GEMPRIZE));
		ADMDict.Add("Hipster_Head", new AccessoryDataMultiplier(HEADTYPE,"Hipster_Head", 0.15f, false, ADMType.CAPSULEDROP));
		ADMDict.Add("Kikay_Head", new AccessoryDataMultiplier(HEADTYPE,"Kikay_Head", 0.05f, false, ADMType.GEMPRIZE));
		ADMDict.Add("King_Head", new AccessoryDataMultiplier(HEADTYPE,"King_Head", 0.15f, false, ADMType.COINPRIZE));
		ADMDict.Add("Lady_Head", new AccessoryDataMultiplier(HEADTYPE,"Lady_Head", 0.06f, false, ADMType.MINIONUPGRADE));
		ADMDict.Add("Military_Head", new AccessoryDataMultiplier(HEADTYPE,"Military_Head", 0.08f, false, ADMType.CAPSULEDROP));
		ADMDict.Add("OldDoctor_Head", new AccessoryDataMultiplier(HEADTYPE,"OldDoctor_Head", 0.1f, false, ADMType.PLAYERUPGRADE));
		ADMDict.Add("Swag01_Head", new AccessoryDataMultiplier(HEADTYPE,"Swag01_Head", 0.22f, false, ADMType.CAPSULEDROP));
		ADMDict.Add("Swag02_Head", new AccessoryDataMultiplier(HEADTYPE,"Swag02_Head", 0.08f, false, ADMType.GEMPRIZE));
		ADMDict.Add("Viking_Head", new AccessoryDataMultiplier(HEADTYPE,"Viking_Head", 2.5f, false, ADMType.CRITICALDAMAGE));
		#endregion

		#region Bodies
		ADMDict.Add("Asian_Body", new AccessoryDataMultiplier(BODYTYPE,"Asian_Body", 0.05f, false, ADMType.MINIONSPAWN));
		ADMDict.Add("Chief_Body", new AccessoryDataMultiplier(BODYTYPE,"Chief_Body", 0.04f, false, ADMType.PLAYERUPGRADE));
		ADMDict.Add("Cosplay_Body", new AccessoryDataMultiplier(BODYTYPE,"Cosplay_Body", 2.2f, false, ADMType.CRITICALDAMAGE));
		ADMDict.Add("Cowboy_Body", new AccessoryDataMultiplier(BODYTYPE,"Cowboy_Body", 0.8f, false, ADMType.CRITICALDAMAGE));
		ADMDict.Add("EnglishMan_Body", new AccessoryDataMultiplier(BODYTYPE,"EnglishMan_Body", 0.1f, false, ADMType.CAPSULEDROP));
		ADMDict.Add("Hipster_Body", new AccessoryDataMultiplier(BODYTYPE,"Hipster_Body", 0.12f, false, ADMType.COINPRIZE));
		ADMDict.Add("Kikay_Body", new AccessoryDataMultiplier(BODYTYPE,"Kikay_Body", 0.08f, false, ADMType.MINIONUPGRADE));
		ADMDict.Add("King_Body", new AccessoryDataMultiplier(BODYTYPE,"King_Body", 0.05f, false, ADMType.COINPRIZE));
		ADMDict.Add("Lady_Body", new AccessoryDataMultiplier(BODYTYPE,"Lady_Body", 0.15f, false, ADMType.GEMPRIZE));
		ADMDict.Add("Military_Body", new AccessoryDataMultiplier(BODYTYPE,"Military_Body", 0.3f, false, ADMType.CRITICALCHANCE));
		ADMDict.Add("OldDoctor_Body", new AccessoryDataMultiplier(BODYTYPE,"OldDoctor_Body", 0.15f, false, ADMType.MINIONUPGRADE));
		ADMDict.Add("Swag01_Body", new AccessoryDataMultiplier(BODYTYPE,"Swag01_Body", 0.04f, false, ADMType.MINIONUPGRADE));
		ADMDict.Add("Swag02_Body", new AccessoryDataMultiplier(BODYTYPE,"Swag02_Body", 0.08f, false, ADMType.PLAYERUPGRADE));
		ADMDict.Add("Viking_Body", new AccessoryDataMultiplier(BODYTYPE,"Viking_Body", 0.1f, false, ADMType.CRITICALCHANCE));
		#endregion

		#region Feets
		ADMDict.Add("Asian_Feet", new AccessoryDataMultiplier(FEETTYPE,"Asian_Feet", 0.1f, false, ADMType.MINIONSPAWN));
		ADMDict.Add("Chief_Feet", new AccessoryDataMultiplier(FEETTYPE,"Chief_Feet", 0.1f, false, ADMType.MINIONUPGRADE));
		ADMDict.Add("Cosplay_Feet", new AccessoryDataMultiplier(FEETTYPE,"Cosplay_Feet", 0.08f, false, ADMType.CRITICALCHANCE));
		ADMDict.Add("Cowboy_Feet", new AccessoryDataMultiplier(FEETTYPE,"Cowboy_Feet", 0.25f, false, ADMType.CRITICALCHANCE));
		ADMDict.Add("EnglishMan_Feet", new AccessoryDataMultiplier(FEETTYPE,"EnglishMan_Feet", 0.15f, false, ADMType.MINIONSPAWN));
		ADMDict.Add("Hipster_Feet", new AccessoryDataMultiplier(FEETTYPE,"Hipster_Feet", 0.15f, false, ADMType.PLAYERUPGRADE));
		ADMDict.Add("Kikay_Feet", new AccessoryDataMultiplier(FEETTYPE,"Kikay_Feet", 0.2f, false, ADMType.CAPSULEDROP));
		ADMDict.Add("King_Feet", new AccessoryDataMultiplier(FEETTYPE,"King_Feet", 0.1f, false, ADMType.GEMPRIZE));
		ADMDict.Add("Lady_Feet", new AccessoryDataMultiplier(FEETTYPE,"Lady_Feet", 0.06f, false, ADMType.CAPSULEDROP));
		ADMDict.Add("Military_Feet", new AccessoryDataMultiplier(FEETTYPE,"Military_Feet", 1.5f, false, ADMType.CRITICALDAMAGE));
		ADMDict.Add("OldDoctor_Feet", new AccessoryDataMultiplier(FEETTYPE,"OldDoctor_Feet", 0.08f, false, ADMType.COINPRIZE));
		ADMDict.Add("Swag01_Feet", new AccessoryDataMultiplier(FEETTYPE,"Swag01_Feet", 0.1f, false, ADMType.COINPRIZE));
		ADMDict.Add("Swag02_Feet", new AccessoryDataMultiplier(FEETTYPE,"Swag02_Feet", 1.8f, false, ADMType.CRITICALDAMAGE));
		ADMDict.Add("Viking_Feet", new AccessoryDataMultiplier(FEETTYPE,"Viking_Feet", 0.2f, false, ADMType.CRITICALCHANCE));
		#endregion
	}

	/// <summary>
	/// Returns the stored object itself, not a copy, because the class is a reference type, so flag
	/// changes made through it show up in GetMultiplier. An unknown name gives null, and a null key
	/// makes ContainsKey throw ArgumentNullException.
	/// </summary>
	public AccessoryDataMultiplier GetADM(string key){
		if(ADMDict.ContainsKey(key)){
			return ADMDict[key];
		}
		return null;
	}

	/// <summary>
	/// Builds one line of bonus text, followed by a blank line, from a category and a fractional
	/// amount. Cost categories get a minus sign and all other categories a plus. A category with no
	/// case returns an empty string.
	/// </summary>
	public string GetDescription(ADMType type, float multiplier){

		string description = string.Empty;

		// Converts the fraction to a percentage: Viking_Head's 2.5 becomes 250, giving "+250%
		// Critical Hit Damage".
		float value = multiplier*100;

		switch(type){
		case ADMType.MINIONSPAWN:
			description = string.Format("+{0}% Minion Spawn Rate\n\n",value);
			break;
		case ADMType.PLAYERUPGRADE:
			description = string.Format("-{0}% Player Upgrade Cost\n\n",value);
			break;
		case ADMType.MINIONUPGRADE:
			description = string.Format("-{0}% Minion Upgrade Cost\n\n",value);
			break;
		case ADMType.GEMPRIZE:
			description = string.Format("+{0}% Gems\n\n",value);
			break;
		case ADMType.COINPRIZE:
			description = string.Format("+{0}% Gold\n\n",value);
			break;
		case ADMType.CAPSULEDROP:
			description = string.Format("+{0}% Capsule Drop Rate\n\n",value);
			break;
		case ADMType.CRITICALCHANCE:
			description = string.Format("+{0}% Critical Hit Chance\n\n",value);
			break;
		case ADMType.CRITICALDAMAGE:
			description = string.Format("+{0}% Critical Hit Damage\n\n",value);
			break;
		}
		

		return description;
	}

	/// <summary>
	/// Adds up the amounts of every active entry in the given category and returns 0 if none is
	/// active. For example, with Cowboy_Head (0.15) and Military_Body (0.3) active, CRITICALCHANCE
	/// gives about 0.45.
	/// </summary>
	public float GetMultiplier(ADMType type){
		float multiplier = 0;

		for(int i=0; i<ADMDict.Count;i++){
			AccessoryDataMultiplier adm = ADMDict.Values.ElementAt<AccessoryDataMultiplier>(i);
			if(adm.admType == type && adm.isMultiplierActive){
				multiplier += adm.multiplier;
			}
		}

		return multiplier;
	}
		

	/// <summary>
	/// Switches off every entry whose slot matches itemType, except the one whose name equals id.
	/// The kept entry is neither switched on nor checked to exist, so the caller sets its flag
	/// separately. An id from another slot clears the whole slot.
	/// </summary>
	public void ResetItemPerType(string itemType, string id){
		for(int i=0; i<ADMDict.Count; i++){
			AccessoryDataMultiplier adm = ADMDict.Values.ElementAt<AccessoryDataMultiplier>(i);
			if(adm.itemType == itemType && id != adm.name)
				adm.isMultiplierActive = false;
		}
	}

	/// <summary>
	/// Only forwards to MainStageManager, so any recalculation happens there, after the flags have
	/// been changed.
	/// </summary>
	public void UpdateMultiplier(){
		MonoSingleton<MainStageManager>.Instance.UpdateItemMultiplier ();
	}

}
