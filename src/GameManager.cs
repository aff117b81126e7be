/*
 * Holds the game's shared state as a singleton: most counters and settings are properties whose
 * getters reload from PreviewLabs PlayerPrefs and whose setters write back, with disk saves forced
 * in Start and on pause or quit. Setting currentRoom calls OnExit on the old room's IRoomManager
 * and OnEnter on the new one. OnRoomChangeComplete later suspends the previous room and resumes
 * the current one once the camera has finished moving. Start seeds first-run reward timestamps,
 * caches them as DateTime values and starts a self-rearming daily reward loop that repeatingAssert
 * polls from Update. Ads play with game time frozen until their result callback runs.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using DG.Tweening;
using PreviewLabs;
using UnityEngine.Advertisements;
using GalvoLor;
using PlayerPrefs = PreviewLabs.PlayerPrefs;
public class GameManager : MonoSingleton<GameManager>, IGameManager {
	/// <summary>
	/// Length of the daily reward streak cycle; OnClaimDailyReward wraps the streak from this value
	/// back to 1.
	/// </summary>
	public const int MAXDAYS = 5;
    public bool enableMultiTap;
    public bool isGatchaAvailable;
    public bool isBossDelivery;
    public bool isAutoFightBoss;
    public bool signedIn;
    public string username;
    public bool isPendingDelete;
    public bool allowGameExit;
    public StateManager stateManager;
    public UIDailyRewardController dailyRewardController;
	public int previousRoom;
	public bool enableTap = true;
	public bool acceptTap = true;


	#region Member Variable
	private int _currentRoom;
	private int _coins;
	private int _gems;
	private int _capsules;
	private int _totalMinion = 0;
	private int _totalHPS = 0;

	private int _foodHP = 100;
	private int _foodMultiplier = 100;
	private int _bonusMultiplier = 1;
	private int _critMultiplier = 1;

	private int _cntDelivery = 1;
	private int _stage = 1;

	private bool _isTutorial = true;
	private bool _isDoubleValue = false;

	private string _dailyRewardTimestamp = string.Empty;
	private int _dailyRewardStreak = 0;
	private string _hourlyRewardTimestamp = string.Empty;

	private int _resetCount = 0;
	private float _bgmVolume = 1.0f;
	private float _sfxVolume = 1.0f;

	private float _foodEaten = 0;


	/// <summary>
	/// Advanced once per frame from Update; the daily reward wait registered through AssertUntil
	/// depends on it.
	/// </summary>
	private RepeatingAssert repeatingAssert = new RepeatingAssert(2);

	#endregion

	#region Properties

	public MonsterManager monsterManager { get; set; }

	public MonsterGenerator monsterGenerator { get; set;}

	public int currentRoom {
		get { return _currentRoom; }
		// Order matters: the old room gets OnExit before previousRoom is overwritten, and the new
		// room gets OnEnter only after _currentRoom changes. Rooms without a manager are skipped.
		set
		{
			IRoomManager manager = GetStage(_currentRoom);
			if(manager != null)
			{
				manager.OnExit();
			}
			previousRoom = _currentRoom;	
			_currentRoom = value;
			manager = GetStage(value);
			if(manager != null)
			{
				manager.OnEnter();
			}
		}
	}

    public bool isRoomSwipeLocked { get; set; }



	/// <summary>
	/// The getter reloads from the "CCoins" key, falling back to the cached field; the setter
	/// writes through but does not call Save. The persisted properties below follow the same
	/// pattern, each with its own key.
	/// </summary>
	public int coins {
		get { 
			_coins = PlayerPrefs.GetInt("CCoins", _coins);
			return _coins; }
		set { 
			_coins = value;
			PlayerPrefs.SetInt("CCoins", _coins);
		}
	}

	public int gems {
		get {
			_gems = PlayerPrefs.GetInt("CGems", _gems);
			return _gems; }
		set {
			_gems = value;
			PlayerPrefs.SetInt("CGems", _gems);
		}
	}

	public int capsules {
		get {
			_capsules = PlayerPrefs.GetInt("Capsules", _capsules);
			return _capsules; }
		set {
			_capsules = value;
			PlayerPrefs.SetInt("Capsules", _capsules);
		}
	}

	/// <summary>
	/// Read-only and recomputed from MinionDataManager on every get; the field only keeps the last
	/// value read.
	/// </summary>
	public int totalMinion {
		get { 
			_totalMinion = MinionDataManager.instance.GetTotalMinionCount;
			return _totalMinion; }
	}


	/// <summary>
	/// Not persisted; it lives only in memory for the session.
	/// </summary>
	public int totalHPS {
		get { 
			return _totalHPS; }
		set {
			_totalHPS = value;
		}
	}



	public int foodHP
	{
		get {
			_foodHP = PlayerPrefs.GetInt("FoodHP", _foodHP);
			return _foodHP; }
		set {
			_foodHP = value;
			PlayerPrefs.SetInt("FoodHP", _foodHP);}
	}
	public int foodMultiplier
	{
		get {
			_foodMultiplier = PlayerPrefs.GetInt("FMultiplier", _foodMultiplier);
			return _foodMultiplier; }
		set {
			_foodMultiplier = value;
			PlayerPrefs.SetInt("FMultiplier", _foodMultiplier);}
	}
	public int bonusMultiplier
	{
		get {
			_bonusMultiplier = PlayerPrefs.GetInt("BMultiplier", _bonusMultiplier);
			return _bonusMultiplier; }
		set {
			_bonusMultiplier = value;
			PlayerPrefs.SetInt("BMultiplier", _bonusMultiplier);}
	}
	public int critMultiplier
	{
		get {
			_critMultiplier = PlayerPrefs.GetInt("CMultiplier", _critMultiplier);
			return _critMultiplier; }
		set {
			_critMultiplier = value;
			PlayerPrefs.SetInt("CMultiplier", _critMultiplier);}
	}
	public int cntDelivery
	{
		get {
			_cntDelivery = PlayerPrefs.GetInt("CDelivery", _cntDelivery);
			return _cntDelivery; }
		set {
			_cntDelivery = value;
			PlayerPrefs.SetInt("CDelivery", _cntDelivery);
		}
	}
	public int stage
	{
		get {
			_stage = PlayerPrefs.GetInt("SStage", _stage);
			return _stage; 
		}
		set {
			_stage = value;
			PlayerPrefs.SetInt("SStage", _stage);
		}
	}
	/// <summary>
	/// The getter ignores the field and defaults to 1, so a fresh install starts in the tutorial;
	/// any nonzero stored value reads as true.
	/// </summary>
	public bool isTutorial
	{
		get { 
			return  _isTutorial = PlayerPrefs.GetInt("IsTutorial", 1) == 0?false:true;
		}
		set { 
			_isTutorial = value;
			PlayerPrefs.SetInt("IsTutorial", _isTutorial? 1 : 0);
		}
	}


	/// <summary>
	/// Defaults to 0, so it reads false until something stores a nonzero value.
	/// </summary>
	public bool isDoubleValue
	{
		get {
			return  _isDoubleValue = PlayerPrefs.GetInt("IsDoubleValue", 0) == 0?false:true;
		}
		set { 
			_isDoubleValue = value;
			PlayerPrefs.SetInt("IsDoubleValue", _isDoubleValue? 1 : 0);
		}
	}


	public string dailyRewardTimestamp
	{
		get { 
			_dailyRewardTimestamp = PlayerPrefs.GetString("DailyRewardTimestamp", _dailyRewardTimestamp);
			return _dailyRewardTimestamp; }
		set { 
			_dailyRewardTimestamp = value;
			PlayerPrefs.SetString("DailyRewardTimestamp", _dailyRewardTimestamp);
		}
	}

	public int dailyRewardStreak
	{
		get { 
			_dailyRewardStreak = PlayerPrefs.GetInt("DailyRewardStreak", _dailyRewardStreak);
			return _dailyRewardStreak; }
		set { 
			_dailyRewardStreak = value;
			PlayerPrefs.SetInt("DailyRewardStreak", _dailyRewardStreak);
		}
	}

	public string hourlyRewardTimestamp
	{
		get { 
			_hourlyRewardTimestamp = PlayerPrefs.GetString("HourlyRewardTimestamp", _hourlyRewardTimestamp);
			return _hourlyRewardTimestamp; }
		set { 
			_hourlyRewardTimestamp = value;
			PlayerPrefs.SetString("HourlyRewardTimestamp", _hourlyRewardTimestamp);
		}
	}

	public int resetCount
	{
		get { 
			_resetCount = PlayerPrefs.GetInt("ResetCount", _resetCount);
			return _resetCount; }
		set { 
			_resetCount = value;
			PlayerPrefs.SetInt("ResetCount", _resetCount);
		}
	}

	public float bgmVolume
	{
		get { 
			_bgmVolume = PlayerPrefs.GetFloat("BGMVolume", _bgmVolume);
			return _bgmVolume; }
		set { 
			_bgmVolume = value;
			PlayerPrefs.SetFloat("BGMVolume", _bgmVolume);
		}
	}

	public float sfxVolume
	{
		get { 
			_sfxVolume = PlayerPrefs.GetFloat("SFXVolume", _sfxVolume);
			return _sfxVolume; }
		set { 
			_sfxVolume = value;
			PlayerPrefs.SetFloat("SFXVolume", _sfxVolume);
		}
	}


	public float foodEaten
	{
		get {
			_foodEaten = PlayerPrefs.GetFloat("FoodEaten", _foodEaten);
			return _foodEaten; }
		set { 
			_foodEaten = value;
			PlayerPrefs.SetFloat("FoodEaten", _foodEaten);
		}
	}

	#endregion

	#region Unity Event Handler

	/// <summary>
	/// Puts the game in the main room and the pre-game battle state, registers message listeners,
	/// then initializes ads a first time; Start initializes them again after a frame.
	/// </summary>
	void Awake() {
		currentRoom = (int)Room.Main;
		battleState = GalvoLor.BattleState.PreGame;

		RegisterEvents(this);
		OverrideSingletonGrouping();

		InitializeAds();
		enableTap = true;
		acceptTap = true;
		Debug.Log("IS TUTORIAL " + isTutorial);
	}

	/// <summary>
	/// Initializes achievements and refreshes leaderboards.
	/// </summary>
	void InitializeGPG()
	{
		AchievementManager.Instance.Initialize();
		LeaderboardManager.Instance.UpdateLeaderboard();
	}



	IEnumerator Start()
	{

		// set to current time for first timers
		if(string.IsNullOrEmpty(hourlyRewardTimestamp))
		{
			// A first launch seeds the hourly timestamp with the current time, so the first hourly
			// reward comes an hour later. The "s" sortable format is what DateTime.Parse reads
			// back below.
			_hourlyRewardTimestamp = DateTime.Now.ToString("s");
			PlayerPrefs.SetString("HourlyRewardTimestamp", _hourlyRewardTimestamp);
			PlayerPrefs.Save();
		}
		if(string.IsNullOrEmpty(dailyRewardTimestamp))
		{
			// Seeded one day back so IsEligibleForDailyReward is true at once: a timestamp of
			// 10:00 yesterday plus one day equals 10:00 now.
			_dailyRewardTimestamp = DateTime.Now.AddDays(-1).ToString("s");
			PlayerPrefs.SetString("DailyRewardTimestamp", _dailyRewardTimestamp);
			PlayerPrefs.Save();
		}
		// These cached DateTime copies drive every eligibility and remaining-time check that
		// follows.
		cHourlyRewardTimestamp = DateTime.Parse(hourlyRewardTimestamp);
		cDailyRewardTimestamp  = DateTime.Parse(dailyRewardTimestamp);
		UpdateDailyRewardEffects();


		AudioManagerUIHelper.Instance.SetBGMVolume(bgmVolume);
		AudioManagerUIHelper.Instance.SetSFXVolume(sfxVolume);	

		AudioManager.Play("BGM", "BGM", true);
		yield return new WaitForEndOfFrame();
		InitializeAds();
		AchievementManager.Instance.Initialize();
		// The daily reward loop is started only once the tutorial is finished.
		if(!isTutorial)
		{
			LoadDailyReward();
		}
		// The screen is blanked at once and switched back on a second later; game exit is allowed
		// one further second after that.
		TVTransition.Instance.SwitchOffFast();

		yield return new WaitForSeconds(1f);
		TVTransition.Instance.SwitchOn();
		Invoke("DelayAllowGameExit" ,1f);
	}

	void DelayAllowGameExit()
	{
		allowGameExit = true;
	}

	#endregion

	public void InitializeAds()
	{
		Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
		Debug.Log(string.Format("ADS: INIT: {0} READY:{1} SUPPORTED:{2}", Advertisement.isInitialized, Advertisement.IsReady() , Advertisement.isSupported));

	}

	void Update()
	{
		repeatingAssert.Update();
	}

    /// <summary>
    /// When no ad is ready this does nothing and calls neither callback. Time.timeScale is zeroed
    /// while the ad plays and restored in the result callback. Only a result named "Failed" calls
    /// onFail; any other result, such as a skip, calls onSuccess.
    /// </summary>
    public void ShowAds(Action onSuccess=null, Action onFail=null)
    {
        if(Advertisement.IsReady())
        {
			float originalTimeScale = Time.timeScale;
			Time.timeScale = 0f;
			var options = new ShowOptions{pause = false, resultCallback = result => {
				
				if(result.ToString().Equals("Failed")) 
				{
					if(onFail !=null)
						onFail();
				} else 
				{
					if(onSuccess != null)
						onSuccess();
				}
				Time.timeScale = originalTimeScale;
				
			}};
            Advertisement.Show(null, options);
            
        }
    }

	#region Daily rewards
	/// <summary>
	/// Waits until the cached daily timestamp is a day old, claims, then calls itself to wait
	/// again. Claiming moves the timestamp to now, so each round waits a full day.
	/// </summary>
	public void LoadDailyReward()
	{
		WaitForDailyRewardEligibility().OnComplete(()=>{
            ClaimDailyReward();
            LoadDailyReward();
        });
	}


	public void ClaimDailyReward () {
        Debug.Log("CLAIM");
		OnClaimDailyReward();
		UpdateDailyRewardEffects();
	}

	/// <summary>
	/// Streak day 4 doubles capsule drops; every other day uses 1. It is rerun after each claim and
	/// once in Start.
	/// </summary>
	public void UpdateDailyRewardEffects() {
		if(dailyRewardStreak == 4)  {
			capsuleDropMultiplier = 2;
		} else {
			capsuleDropMultiplier = 1;
		}

		Debug.Log("capsule drop multiplier = " + capsuleDropMultiplier);
	} 

	/// <summary>
	/// Written only by UpdateDailyRewardEffects.
	/// </summary>
	public int capsuleDropMultiplier = 1;



	RepeatingAssert.AssertInfo WaitForDailyRewardEligibility()
	{
        Debug.Log("GOING HERE DAILY REWARD");
		return repeatingAssert.AssertUntil(() => IsEligibleForDailyReward());
	}

	#endregion

	#region Stage Management
	/// <summary>
	/// Maps a room value to its scene object and returns that object's IRoomManager. Unknown values
	/// or unassigned objects give null, which every caller here checks.
	/// </summary>
	IRoomManager GetStage(int room) {
		GameObject go;
		switch((Room)room)
		{
            case Room.Main:
                go = mainGO;
                break;
            case Room.Battle:
                go = battleGO;
                break;
            case Room.Capsule:
                go = capsuleGO;
                break;
            case Room.Character:
                go = characterGO;
                break;
            case Room.Wardrobe:
                go = wardrobeGO;
                break;
            default:
                go = null;
                break;
		}

		if(go != null)
		{
			return go.GetIComponent<IRoomManager>();
		}
		return null;
	}

	/// <summary>
	/// RoomCameraController calls this after a transition ends; it relies on the currentRoom setter
	/// having already updated previousRoom.
	/// </summary>
	public void OnRoomChangeComplete()
	{
		IRoomManager prev = GetStage(this.previousRoom);
		if(prev != null)
		{
			prev.OnSuspend();
		}

		IRoomManager current = GetStage(this.currentRoom);
		if(current != null)
		{
			current.OnResume();
		}
	}

	#endregion

	#region Hourly Reward
	DateTime cHourlyRewardTimestamp;
	DateTime cDailyRewardTimestamp;

	/// <summary>
	/// True once an hour has passed since the cached last claim.
	/// </summary>
	public bool IsEligibleForHourlyReward()
	{
		return true
			&& this.cHourlyRewardTimestamp.AddHours(1) <= System.DateTime.Now;
	}

	public void OnClaimHourlyReward()
	{
		this.cHourlyRewardTimestamp = System.DateTime.Now;
		this.hourlyRewardTimestamp = this.cHourlyRewardTimestamp.ToString("s");
	}

	public long GetHourlyRewardTimeRemainingTicks()
	{
		// Positive while waiting, zero or negative once eligible; a tick is 100 nanoseconds.
		return (this.cHourlyRewardTimestamp.AddHours(1) - System.DateTime.Now).Ticks;
	}

	public long GetDailyRewardTimeRemainingTicks()
	{
		return (this.cDailyRewardTimestamp.AddDays(1) - System.DateTime.Now).Ticks;
	}

	public bool IsEligibleForDailyReward()
	{
		return true
			&& this.cDailyRewardTimestamp.AddDays(1) <= System.DateTime.Now;
	}

	/// <summary>
	/// Missing a day resets the streak: if the last claim plus two days has passed, the streak
	/// restarts at 1. Otherwise it advances and wraps, so 3 becomes 4 and 5 becomes 5%5+1 = 1. The
	/// old timestamp must be read before it is overwritten below.
	/// </summary>
	public void OnClaimDailyReward()
	{
		DateTime streakExpiry = DateTime.Parse(dailyRewardTimestamp).AddDays(2);
		if(streakExpiry <= System.DateTime.Now) {
			dailyRewardStreak = 1;
		} else {
			dailyRewardStreak = dailyRewardStreak%MAXDAYS + 1;
		}
		dailyRewardController.ShowDailyReward(dailyRewardStreak);
        Debug.Log("DAILY REWARD");
		this.dailyRewardTimestamp = System.DateTime.Now.ToString("s");
		// Reparsed from the stored string so the cache has the same whole-second precision as the
		// persisted value.
		this.cDailyRewardTimestamp = System.DateTime.Parse(this.dailyRewardTimestamp);
	}

	private string GetDailyRewardRemainingTimeText()
	{
		long timeRemaining = GetDailyRewardTimeRemainingTicks();
		if(timeRemaining >= 0)
		{
			// A DateTime built from the remaining ticks is used only to format the span as minutes
			// and seconds.
			System.DateTime t = new DateTime(timeRemaining);
			return  string.Format("{0:mm:ss}", t);
		}
		else
		{
			return "0:00:00";
		}
	}


	#endregion

	#region Quit / Application Destroy
	/// <summary>
	/// Saves only on the transition into pause: play time is recorded, then monster data and prefs
	/// are flushed unless isPendingDelete is set.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		if(pauseStatus)
		{
            StatsManager.Instance.RecordPlayTime();
            if(!isPendingDelete) {
				if(monsterGenerator != null) monsterGenerator.SaveData(true);
				PlayerPrefs.Save();
			}
		}
	}

	/// <summary>
	/// Same save path as pausing, run on quit.
	/// </summary>
	void OnApplicationQuit() {
        StatsManager.Instance.RecordPlayTime();
        if(!isPendingDelete) {
			if(monsterGenerator != null) monsterGenerator.SaveData(true);
			PlayerPrefs.Save();
		}
	}
	#endregion

	#region Signin
	/// <summary>
	/// Message handler; the name comes from the message's "username" entry.
	/// </summary>
	[Listen("OnSignInSuccess")]
	private void OnSignIn(Message m)
	{
		signedIn = true;
		username = (string)m.Get("username");
	}

	[Listen("OnSignOut")]
	private void OnSignOut(Message m)
	{
		signedIn = false;
		username = string.Empty;
	}
	#endregion

    #region GalvoLor Group

    /// <summary>
    /// Awake sets this to PreGame before anything else reads it.
    /// </summary>
    public BattleState battleState {get;set;}
    public uint playerTaps { get; set;}
    public uint enemyTaps {get; set;}
    #endregion


    #region Prefab References
    /// <summary>
    /// Scene objects for each room, looked up by GetStage; room callbacks are skipped for any
    /// object lacking an IRoomManager.
    /// </summary>
    public GameObject mainGO;
    public GameObject characterGO;
    public GameObject wardrobeGO;
    public GameObject battleGO;
    public GameObject capsuleGO;
	#endregion
}
