/*
 * Shared constants for the game: names of drop groups and body parts, size bounds for generated
 * bodies and legs, a reference screen size, and protocol and version values. All of them are const
 * or static readonly, so none changes during a run.
 */
using UnityEngine;

namespace GalvoLor
{
	public static class Constants
	{
		#region Common Constants
		public const string GAME_ID_IOS               =   "YOUR_IOS_GAME_ID";
	    public const string GAME_ID_ANDROID           =   "YOUR_ANDROID_GAME_ID";

	    public const string DROPGRP_DONUT            =   "Donut";
		public const string DROPGRP_BEAN			 = 	 "Bean";
	    public const string DROPGRP_CANDY            =   "Candy";
        public const string DROPGRP_COOKIE           =   "Cookie";
        public const string DROPGRP_CUPCAKE          =   "Cupcake";
        public const string DROPGRP_SUGAR           =    "Sugar";
	    public const string DROPGRP_CAPSULE          =   "Capsule";
	    public const string DROPGRP_COIN             =   "Coin";
		public const string DROPGRP_GEM              =   "Gem";
		public const string DROPGRP_DONUTPARTICLE    =   "DonutParticle";
	    public const string DROPGRP_CAPSULEPARTICLE  =   "CapsuleParticle";
	    public const string DROPGRP_SMOKEPARTICLE    =   "SmokeParticle";

		public const string BODYPART_TOP             =   "Top";
	    public const string BODYPART_EYE             =   "Eye";
	    public const string BODYPART_BODY            =   "Body";
	    public const string BODYPART_FEET            =   "Feet";

		/// <summary>
		/// These are declared as Vector3 but built from Vector2, so the implicit conversion sets z
		/// to 0 and only x and y carry the bounds.
		/// </summary>
		public static readonly Vector3 minBodySize  =   new Vector2(1f,0.65f);
		public static readonly Vector3 maxBodySize  =   new Vector2(1.5f,1.5f);
		public static readonly Vector3 minLegSize   =   new Vector2(0.8f,1f);
		public static readonly Vector3 maxLegSize   =   new Vector2(1f,2f);

	    /// <summary>
	    /// The reference size is portrait, 1080 wide by 1920 high.
	    /// </summary>
	    public static readonly int referenceWidth    =   1080;
	    public static readonly int referenceHeight    =   1920;
		public static readonly byte   protocolVersion =  1;
		public static readonly string   VERSION_NUMBER  =  "1.1.1";

		#endregion
	}
}
