public class GPGResources 
{
	/***** ACHIEVEMENTS *****/

	/* Collect your first finger munch! */
	public const string ACH_FIRST_MUNCHES = "ACHIEVEMENT_ID_01";
	
	/* Roll 50 pies! */
	public const string ACH_ROLLIN_ROLLIN = "ACHIEVEMENT_ID_02";
	
	/* take 50 slows! */
	public const string ACH_TAKIN_IT_SLOOOW = "ACHIEVEMENT_ID_03";
	
	/* Call back! */
	public const string ACH_SEE_YA_LATER_BOY = "ACHIEVEMENT_ID_04";
	
	public const string ACH_LOOK_MA_NO_HANDS = "ACHIEVEMENT_ID_05";
	
	/* o.O! */
	public const string ACH__O_O = "ACHIEVEMENT_ID_06";
	
	/* Go to Marbles! */
	public const string ACH_GOING_TO_PARADISE_FALLS = "ACHIEVEMENT_ID_07";
	
	public const string ACH_FROM_THAT_CAT_FROM_THE_FUTURE = "ACHIEVEMENT_ID_08";
	
	/* Tutorial finished */
	public const string ACH_BUT_IM_NOT_BLIND = "ACHIEVEMENT_ID_09";
	
	/* Shoot up into space... and come blasting back to earth -- fast! */
	public const string ACH_BLAST_OFF = "ACHIEVEMENT_ID_10";
	
	/* Unlock level 1 */
	public const string ACH_JUNIOR_CHOMPER = "ACHIEVEMENT_ID_11";
	
	/* Unlock level 2 */
	public const string ACH_OOHSASSY = "ACHIEVEMENT_ID_12";
	
	/* Reach level 3 */
	public const string ACH_ONES_NEVER_ENOUGH = "ACHIEVEMENT_ID_13";
	
	/* Unlock level 4 */
	public const string ACH_THE_FINAL_FRONTIER = "ACHIEVEMENT_ID_14";
	
	/* See every type of minion! */
	public const string ACH_OBLIGATORY_CAMEO = "ACHIEVEMENT_ID_15";
	
	/* Stage 7 failed! */
	public const string ACH_ROUGH_LANDING = "ACHIEVEMENT_ID_16";
	
	/* Three enemies on one stage! */
	public const string ACH_NEENERNEENERNEENER = "ACHIEVEMENT_ID_17";
	
	/* Do a 20x comboo! */
	public const string ACH_THERES_NO_FOREVER = "ACHIEVEMENT_ID_18";
	
	/* Do a 40x combo! */
	public const string ACH_FOREVERMORE = "ACHIEVEMENT_ID_19";
	
	/* Collect 200 coins! */
	public const string ACH_MY_LOYAL_MINION = "ACHIEVEMENT_ID_20";
	
	/* Kill 1,000 enemies */
	public const string ACH_MASTER_CHOMPER = "ACHIEVEMENT_ID_21";
	
	/* Log in once a day for 10 days! */
	public const string ACH_YOU_HAVE_NO_LIFE = "ACHIEVEMENT_ID_22";
	
	/* Collect 10,000 coins! */
	public const string ACH_MINIONAIRE = "ACHIEVEMENT_ID_23";
	
	

	/***** LEADERBOARDS *****/

	/* # of Stages Completed */
	public const string LEAD_STAGES_COMPLETED = "LEADERBOARD_ID_01";
	
	/* Total Coin Collected */
	public const string LEAD_TOTAL_COIN_COLLECTED = "LEADERBOARD_ID_02";
	
	/* Multiplayer Wins */
	public const string LEAD_MULTIPLAYER_WINS = "LEADERBOARD_ID_03";
	
	/* Total Time Played */
	public const string LEAD_TOTAL_TIME_PLAYED = "LEADERBOARD_ID_04";
}
