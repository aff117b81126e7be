/*
 * Groups item keys into one static class. Each field holds the exact key text for one item and is
 * named by putting "S_" and its category in front of that text, so S_Minion_I_Minion_Roll holds
 * "I_Minion_Roll". Nothing here performs a lookup or keeps state beyond these strings. Callers
 * read a field and pass on its value, so the value, not the field name, is what must match the
 * stored record.
 */
namespace GameDataEditor {
/// <summary>
/// The class has no instance members and is only used through its static fields. The runtime sets
/// these from their initializers before any of them is first read.
/// </summary>
public class GDEItemKeys
{
	/// <summary>
	/// This is the only key in the Monster category and names the player's record. It is separate
	/// from the numbered MonsterModel keys further down.
	/// </summary>
	public static string S_Monster_I_Monster_Player= "I_Monster_Player";
		/// <summary>
		/// The two Eye accessories stand apart from the styled sets below and have no matching Top,
		/// Body or Feet keys. The spelling Monacle is part of the key value, so any lookup must use
		/// it exactly.
		/// </summary>
		public static string S_Accessory_I_Accessory_Eye_Monacle= "I_Accessory_Eye_Monacle";
		public static string S_Accessory_I_Accessory_Eye_Patch= "I_Accessory_Eye_Patch";
		/// <summary>
		/// From here through Viking, each style has exactly three keys of the form
		/// I_Accessory_&lt;Slot&gt;_&lt;Style&gt;, with slots Top, Body and Feet in that order. The
		/// 14 styles give 42 keys, and a new style keeps this pattern only if all three slots are
		/// added.
		/// </summary>
		public static string S_Accessory_I_Accessory_Top_Asian= "I_Accessory_Top_Asian";
		public static string S_Accessory_I_Accessory_Body_Asian= "I_Accessory_Body_Asian";
		public static string S_Accessory_I_Accessory_Feet_Asian= "I_Accessory_Feet_Asian";
		public static string S_Accessory_I_Accessory_Top_Chief= "I_Accessory_Top_Chief";
		public static string S_Accessory_I_Accessory_Body_Chief= "I_Accessory_Body_Chief";
		public static string S_Accessory_I_Accessory_Feet_Chief= "I_Accessory_Feet_Chief";
		public static string S_Accessory_I_Accessory_Top_Cosplay= "I_Accessory_Top_Cosplay";
		public static string S_Accessory_I_Accessory_Body_Cosplay= "I_Accessory_Body_Cosplay";
		public static string S_Accessory_I_Accessory_Feet_Cosplay= "I_Accessory_Feet_Cosplay";
		public static string S_Accessory_I_Accessory_Top_Cowboy= "I_Accessory_Top_Cowboy";
		public static string S_Accessory_I_Accessory_Body_Cowboy= "I_Accessory_Body_Cowboy";
		public static string S_Accessory_I_Accessory_Feet_Cowboy= "I_Accessory_Feet_Cowboy";
		public static string S_Accessory_I_Accessory_Top_EnglishMan= "I_Accessory_Top_EnglishMan";
		public static string S_Accessory_I_Accessory_Body_EnglishMan= "I_Accessory_Body_EnglishMan";
		public static string S_Accessory_I_Accessory_Feet_EnglishMan= "I_Accessory_Feet_EnglishMan";
		public static string S_Accessory_I_Accessory_Top_Hipster= "I_Accessory_Top_Hipster";
		public static string S_Accessory_I_Accessory_Body_Hipster= "I_Accessory_Body_Hipster";
		public static string S_Accessory_I_Accessory_Feet_Hipster= "I_Accessory_Feet_Hipster";
		public static string S_Accessory_I_Accessory_Top_Kikay= "I_Accessory_Top_Kikay";
		public static string S_Accessory_I_Accessory_Body_Kikay= "I_Accessory_Body_Kikay";
		public static string S_Accessory_I_Accessory_Feet_Kikay= "I_Accessory_Feet_Kikay";
		public static string S_Accessory_I_Accessory_Top_King= "I_Accessory_Top_King";
		public static string S_Accessory_I_Accessory_Body_King= "I_Accessory_Body_King";
		public static string S_Accessory_I_Accessory_Feet_King= "I_Accessory_Feet_King";
		public static string S_Accessory_I_Accessory_Top_Lady= "I_Accessory_Top_Lady";
		public static string S_Accessory_I_Accessory_Body_Lady= "I_Accessory_Body_Lady";
		public static string S_Accessory_I_Accessory_Feet_Lady= "I_Accessory_Feet_Lady";
		public static string S_Accessory_I_Accessory_Top_Military= "I_Accessory_Top_Military";
		public static string S_Accessory_I_Accessory_Body_Military= "I_Accessory_Body_Military";
		public static string S_Accessory_I_Accessory_Feet_Military= "I_Accessory_Feet_Military";
		public static string S_Accessory_I_Accessory_Top_OldDoctor= "I_Accessory_Top_OldDoctor";
		public static string S_Accessory_I_Accessory_Body_OldDoctor= "I_Accessory_Body_OldDoctor";
		public static string S_Accessory_I_Accessory_Feet_OldDoctor= "I_Accessory_Feet_OldDoctor";
		/// <summary>
		/// Swag01 and Swag02 are two separate styles. Their digits belong to the style name, not to
		/// a slot or an index.
		/// </summary>
		public static string S_Accessory_I_Accessory_Top_Swag01= "I_Accessory_Top_Swag01";
		public static string S_Accessory_I_Accessory_Body_Swag01= "I_Accessory_Body_Swag01";
		public static string S_Accessory_I_Accessory_Feet_Swag01= "I_Accessory_Feet_Swag01";
		public static string S_Accessory_I_Accessory_Top_Swag02= "I_Accessory_Top_Swag02";
		public static string S_Accessory_I_Accessory_Body_Swag02= "I_Accessory_Body_Swag02";
		public static string S_Accessory_I_Accessory_Feet_Swag02= "I_Accessory_Feet_Swag02";
		public static string S_Accessory_I_Accessory_Top_Viking= "I_Accessory_Top_Viking";
		public static string S_Accessory_I_Accessory_Body_Viking= "I_Accessory_Body_Viking";
		public static string S_Accessory_I_Accessory_Feet_Viking= "I_Accessory_Feet_Viking";
		/// <summary>
		/// Eye pattern keys put a digit right after the category, and they are declared out of that
		/// digit's order (2, 1, 3, 5, 4). Each value is a fixed string, so reordering these lines
		/// changes nothing, and nothing in this class sorts by that digit.
		/// </summary>
		public static string S_EyePattern_I_EyePattern_2Normal= "I_EyePattern_2Normal";
		public static string S_EyePattern_I_EyePattern_1Normal= "I_EyePattern_1Normal";
		public static string S_EyePattern_I_EyePattern_3Rainbow= "I_EyePattern_3Rainbow";
		public static string S_EyePattern_I_EyePattern_5Rainbow= "I_EyePattern_5Rainbow";
		public static string S_EyePattern_I_EyePattern_4Normal= "I_EyePattern_4Normal";
		/// <summary>
		/// There are ten minion keys, one per kind, with no numbering. Only the part after
		/// I_Minion_ differs between them.
		/// </summary>
		public static string S_Minion_I_Minion_Normal= "I_Minion_Normal";
		public static string S_Minion_I_Minion_Roll= "I_Minion_Roll";
		public static string S_Minion_I_Minion_Snail= "I_Minion_Snail";
		public static string S_Minion_I_Minion_Skate= "I_Minion_Skate";
		public static string S_Minion_I_Minion_Scooter= "I_Minion_Scooter";
		public static string S_Minion_I_Minion_Bubble= "I_Minion_Bubble";
		public static string S_Minion_I_Minion_Balloon= "I_Minion_Balloon";
		public static string S_Minion_I_Minion_Copter= "I_Minion_Copter";
		public static string S_Minion_I_Minion_Bat= "I_Minion_Bat";
		public static string S_Minion_I_Minion_Rocket= "I_Minion_Rocket";
		/// <summary>
		/// Model keys run without gaps from Type0 to Type16, 17 in all. A key can therefore be
		/// built from an index i in 0..16 as "I_MonsterModel_Type" + i, for example i = 7 gives
		/// "I_MonsterModel_Type7". An index of 17 or more gives text that no field here holds.
		/// </summary>
		public static string S_MonsterModel_I_MonsterModel_Type0= "I_MonsterModel_Type0";
		public static string S_MonsterModel_I_MonsterModel_Type1= "I_MonsterModel_Type1";
		public static string S_MonsterModel_I_MonsterModel_Type2= "I_MonsterModel_Type2";
		public static string S_MonsterModel_I_MonsterModel_Type3= "I_MonsterModel_Type3";
		public static string S_MonsterModel_I_MonsterModel_Type4= "I_MonsterModel_Type4";
		public static string S_MonsterModel_I_MonsterModel_Type5= "I_MonsterModel_Type5";
		public static string S_MonsterModel_I_MonsterModel_Type6= "I_MonsterModel_Type6";
		public static string S_MonsterModel_I_MonsterModel_Type7= "I_MonsterModel_Type7";
		public static string S_MonsterModel_I_MonsterModel_Type8= "I_MonsterModel_Type8";
		public static string S_MonsterModel_I_MonsterModel_Type9= "I_MonsterModel_Type9";
		public static string S_MonsterModel_I_MonsterModel_Type10= "I_MonsterModel_Type10";
		public static string S_MonsterModel_I_MonsterModel_Type11= "I_MonsterModel_Type11";
		public static string S_MonsterModel_I_MonsterModel_Type12= "I_MonsterModel_Type12";
		public static string S_MonsterModel_I_MonsterModel_Type13= "I_MonsterModel_Type13";
		public static string S_MonsterModel_I_MonsterModel_Type14= "I_MonsterModel_Type14";
		public static string S_MonsterModel_I_MonsterModel_Type15= "I_MonsterModel_Type15";
		/// <summary>
		/// Type16 is the highest model number. A model added as Type17 needs its own field before
		/// it can be referenced by name.
		/// </summary>
		public static string S_MonsterModel_I_MonsterModel_Type16= "I_MonsterModel_Type16";
}
}
