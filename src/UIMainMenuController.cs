/*
 * Drives the main eating screen. Taps and a timed minion tick take HP off the current food, each
 * emptied food counts as a delivery, and a full delivery count starts a timed boss round that
 * either advances the stage or is cancelled. State is split between this controller (the delay and
 * fart flags, the tap-rate ring buffer, the looping timer sound) and the shared GameManager and
 * MainStageManager, which hold food HP, counts, multipliers and the stage. Messenger events arrive
 * through the [Listen] handlers, and Update polls the minion tick and the boss countdown each
 * frame. FoodCountChecker is the one place food HP is reduced; it calls SetDeliveryCount, which
 * may call SetBoss or close out a boss round.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System.Linq;

public class UIMainMenuController : EMonoBehaviour
{
    #region Constants
    /// <summary>
    /// Number of slots in the tap-rate ring buffer. Each slot covers one 0.2-second tick, so ten
    /// slots span two seconds.
    /// </summary>
    private const int TAP_MEAN_COUNT = 10;
    private const string POSITION = "position";
    private const string WBC_CAMERASHAKE = "CameraShake";
    private const string WBC_TIME = "time";
    #endregion

    #region Serialized Fields
    public ParticleSystem tapParticle, tapParticleCritical;
    #endregion

    #region Public Fields

    /// <summary>
    /// Gates EnterBoss; CancelBossCoroutine clears it for half a second.
    /// </summary>
    private bool canClickBossButton = true;

    #endregion

    #region Private Fields
    private GameManager gameManager;
    private UIMainMenuView mainMenuView;
    public MainStageManager manager;
    public DataManager dataManager;

    public BossPanelController bossPanelController;

    /// <summary>
    /// Built in InitializeValues and passed as the callback of the ChangeWindow message after a
    /// boss win. It re-enables flicking and taps and ends bonus mode.
    /// </summary>
    private System.Action onWindowChangeComplete;
    /// <summary>
    /// Holds the looping timer sound started in SetBoss, so a win or CancelBoss can stop it.
    /// </summary>
    private AudioSource timerSource;
    /// <summary>
    /// True while the Delay coroutine runs. During that time player taps only play a particle
    /// instead of eating, and Update skips the minion damage tick.
    /// </summary>
    private bool isDelay;
    private bool isFarting;
    private bool isPlayerFinished;

    private MonsterManager monsterManager;
    /// <summary>
    /// Damage summed per 0.2-second slot; tapMeansIndex is the slot currently collecting.
    /// </summary>
    private int[] tapMeans = new int[TAP_MEAN_COUNT];
    private Vector3 particlePos = Vector3.zero;
    private readonly string[] coinDropClipNames = new[] { "Coin drop v1", "Coin drop v2", "Coin drop v3" };

    private int tapMeansIndex;
    private int tapMeansFilled;
    float windowChangeStart;
    #endregion

    #region Monobehaviour Methods
    private void Awake()
    {
        dataManager = DataManager.Instance;
        gameManager = GameManager.Instance;

        mainMenuView = GetComponent<UIMainMenuView>();
        manager = MainStageManager.Instance;
    }

    private void Start()
    {
        // Values must be set before the display reads them, and InitializeValues also registers
        // the message listeners.
        InitializeValues();
        InitializeDisplayValues();
    }

    private void InitializeValues()
    {
        RegisterEvents(this);

        monsterManager = gameManager.monsterManager;

        onWindowChangeComplete = () =>
        {
            messenger.Send("ToggleFlick", "enabled", true);
        };

        // The second lambda is chained onto the first, so one callback invocation runs both in
        // order.
        onWindowChangeComplete += () =>
        {
            gameManager.acceptTap = true;
            BonusModeController.Instance.Deactivate();
            Debug.Log("windowtime: " + (Time.time - windowChangeStart));
        };

        // Stage-scaled setup adds to whatever the manager already holds. At stage 3, for example,
        // bossMultiplier gains 6, miniBossMultiplier gains 1.5 and cntMaxMinion gains 3 ×
        // tapMultiplier.
        manager.cntMaxFood = dataManager.GetBossXP(gameManager.stage);
        manager.cntPrevMaxFood = manager.cntMaxFood;
        manager.bossMultiplier += gameManager.stage * 2;
        manager.miniBossMultiplier += gameManager.stage * 0.5f;
        manager.cntMaxMinion += gameManager.stage * manager.tapMultiplier;

        SetTotalHPS();

        Debug.Log(" STAGE " + gameManager.stage.ToString());

        StartCoroutine(GetCurrentHPSCoroutine());
    }

    private void InitializeDisplayValues()
    {
        mainMenuView.SetMinionCount(manager.tapValue, manager.cntMaxMinion);
        mainMenuView.SetTotalHPS(gameManager.totalHPS);
        mainMenuView.SetTotalCoin(gameManager.coins);
        mainMenuView.SetTotalGem(gameManager.gems);
        Debug.Log("INIT: " + GameManager.Instance.foodHP);
        mainMenuView.SetFoodCount(GameManager.Instance.foodHP, manager.cntMaxFood, false);
        mainMenuView.SetDeliveryCount(gameManager.cntDelivery, manager.cntMaxDelivery);
        mainMenuView.SetBossTimer(gameManager.isBossDelivery ? manager.bossTimer : 0);
        mainMenuView.SetMinionBarBG(manager.IsMinionMax);

        CheckForBossReached();

        PropsManager.Instance.ShowBossIcon(gameManager.isBossDelivery);
    }

    [Listen]
    void CheckForBossReached(Message m)
    {
        CheckForBossReached();
    }

    /// <summary>
    /// When the boss is reached, auto-fight and boss delivery are cleared and the manual Fight
    /// button is shown with its warning. Otherwise the timer and fight animations go back to their
    /// defaults.
    /// </summary>
    void CheckForBossReached()
    {
        if (manager.bossReached)
        {
            gameManager.isAutoFightBoss = false;
            gameManager.isBossDelivery = false;
            isDelay = false;
            mainMenuView.PlayFightAnimation(mainMenuView.ENTER);
            mainMenuView.SetFightBossStatus(gameManager.stage);
            mainMenuView.btnFight.SetActive(true);
            mainMenuView.btnCancel.SetActive(false);
            mainMenuView.ShowFightButtonWarning(true);
        }
        else
        {
            mainMenuView.PlayTimerAnimation(mainMenuView.DEFAULT);
            mainMenuView.PlayFightAnimation(mainMenuView.DEFAULT);
        }
    }

    private void Update()
    {
        // The minion bar drains by 0.05 every frame it is not empty, so the drain rate depends on
        // frame rate.
        if (!manager.IsMinionEmpty)
            DecrementMinionTapValue();

        // Minion damage tick: once every hpsInterval seconds, and only while taps are accepted and
        // no Delay is running, it applies the total minion HPS. In bonus mode the tick timestamp
        // still advances but no damage is dealt.
        if (gameManager.acceptTap && !isDelay && manager.hpsTimer + manager.hpsInterval < Time.time)
        {
            // Check for BonusMode AND Add tap in HpsTimer
            if (!BonusModeController.Instance.bonusModeActive)
            {
                FoodCountChecker(false);
            }

            manager.hpsTimer = Time.time;
        }

        // Boss countdown: the timer drops by frame time, and reaching zero cancels the boss round.
        if (gameManager.isBossDelivery)
        {
            manager.bossTimer -= Time.deltaTime;
            mainMenuView.SetBossTimer(manager.bossTimer);

            if (manager.bossTimer <= 0)
            {
                CancelBoss();
            }
        }

        if (isFarting)
        {
            // Fullness is fixed at 1, so the target width is the full body width and the body
            // eases 10% of the way toward it each frame.
            float fullness = 1;
            float gutSize = Mathf.Lerp(1.5f, monsterManager.currentBodySize.x, fullness);

            monsterManager.bodyWidth = Mathf.Lerp(monsterManager.bodyWidth,
                                                  gutSize,
                                                  0.1f);
        }
    }

    public void AddToCurrentHPS(int hps)
    {
        tapMeans[tapMeansIndex] += hps;
    }

    /// <summary>
    /// Each 0.2-second tick sums the first tapMeansFilled slots, converts the sum to a per-second
    /// rate, then moves to the next slot and zeroes it for new damage.
    /// </summary>
    IEnumerator GetCurrentHPSCoroutine()
    {
        while (true)
        {
            float currentHPS = 0;

            for (var i = 0; i < tapMeansFilled; i++)
                currentHPS += tapMeans[i];

            // Dividing by filled × 0.2 turns a sum into a per-second rate. With a full buffer
            // holding 50 damage, the result is 50 / (10 × 0.2) = 25 per second. With nothing
            // filled yet, the displayed rate is 0.
            if (tapMeansFilled > 0)
                currentHPS /= tapMeansFilled * 0.2f;
            tapMeansFilled = Mathf.Min(tapMeansFilled + 1, TAP_MEAN_COUNT);
            tapMeansIndex = (tapMeansIndex + 1) % TAP_MEAN_COUNT;
            tapMeans[tapMeansIndex] = 0;
            mainMenuView.SetTotalHPS((int) currentHPS);

            yield return new WaitForSeconds(0.2f);
        }
    }

    private void OnEnable()
    {
        InitializeDisplayValues();
    }

    private void OnDisable()
    {
        // The disable stops a running Delay before it clears isDelay, which would stop all eating.
        isDelay = false;
        mainMenuView.PlayTimerAnimation(mainMenuView.DEFAULT);
        mainMenuView.PlayFightAnimation(mainMenuView.DEFAULT);
    }
    #endregion

    [Listen]
    void OnFoodEaten(Message m)
    {
        // The position is unboxed to Vector3, so the message must carry a Vector3 under
        // "position".
        DropController.Instance.PlayDonutParticle((Vector3) m.Get(POSITION));
    }

    [Listen]
    void OnCapsuleEaten(Message m)
    {
        DropController.Instance.PlayCapsuleParticle((Vector3) m.Get(POSITION));
        GameManager.Instance.capsules++;
    }

    #region Events

    /// <summary>
    /// Tap event listener and handler
    /// </summary>
    /// <param name="m"></param>
    [Listen]
    public void Tap(Message m)
    {
        // The particle position is only updated when the tap carries a position; otherwise
        // particles play at the last known spot.
        if (m.Get(POSITION) != null)
            particlePos = (Vector3) m.Get(POSITION);

        AddTap(true);
    }

    [Listen]
    public void TapPassive(Message m)
    {
        AddTap();
    }

    [Listen]
    public void SetGemCount(Message m)
    {
        SetGemCount();
    }

    [Listen]
    public void SetGatcha(Message m)
    {
        // A roll in [0, 100) below 0.8 gives a 0.8% chance per message. The flag is only ever set
        // true here, never cleared.
        float rate = Random.Range(0f, 100f);
        if (rate < 0.8f)
            GameManager.Instance.isGatchaAvailable = true;
    }

    [Listen]
    private void SetTotalHPS(Message m)
    {
        SetTotalHPS();
    }
    #endregion

    #region Public Events
    /// <summary>
    /// Plays the eating pause after a win. It blocks eating and the minion tick, widens the body,
    /// plays the "delicious" reaction after 0.3 s and clears both flags one second later. The fart
    /// effect only plays if the body is already at full width or wider.
    /// </summary>
    private IEnumerator Delay()
    {
        isDelay = true;
        if (monsterManager.bodyWidth >= monsterManager.currentBodySize.x)
            PropsManager.Instance.PlayEffects(5, FXType.FXFART);
        isFarting = true;
        yield return new WaitForSeconds(0.3f);
        PController.instance.PlayDelicious();
        yield return new WaitForSeconds(1f);
        PropsManager.Instance.StopEffects(5);
        isDelay = false;
        isFarting = false;
    }

    public void SetGemCount()
    {
        mainMenuView.SetTotalGem(gameManager.gems);
    }

    [Listen]
    private void OnGemPickup(Message m)
    {
        MonoSingleton<StatIncrementor>.Instance.DisplayGemText();

        IncrementGem(1);
    }

    [Listen]
    private void OnCoinPickup(Message m)
    {
        // The coin amount is unboxed to int from the "value" key.
        var amount = (int) m.Get("value");
        MonoSingleton<StatIncrementor>.Instance.DisplayCoinText();
        IncrementCoin(amount);
    }

    public void IncrementCoin(int amount)
    {
        gameManager.coins += amount;
        mainMenuView.SetTotalCoin(gameManager.coins);
        UIUpgradeController.Instance.UpdateContentButtonStatus();
    }

    public void IncrementGem(int amount)
    {
        gameManager.gems += amount;
        mainMenuView.SetTotalGem(gameManager.gems);
        UIUpgradeController.Instance.UpdateContentButtonStatus();
    }

    /// <summary>
    /// Adds the last computed cntCoinGain to the coins and to the lifetime coin statistic, then
    /// refreshes the view and the upgrade buttons.
    /// </summary>
    public void SetCoin()
    {
        gameManager.coins += manager.cntCoinGain;
        MonoSingleton<StatsManager>.Instance.totalCoinsCollected += manager.cntCoinGain;
        mainMenuView.SetTotalCoin(gameManager.coins);
        UIUpgradeController.Instance.UpdateContentButtonStatus();
    }

    public void UpdatePlayerStatView()
    {
        mainMenuView.SetTotalCoin(gameManager.coins);
        mainMenuView.SetMinionBarBG(manager.IsMinionMax);
        mainMenuView.SetTotalGem(gameManager.gems);
        SetTotalHPS();
    }

    public void SetCoinView()
    {
        mainMenuView.SetTotalCoin(gameManager.coins);
    }

    public void SetMinionBarBG()
    {
        mainMenuView.SetMinionBarBG(manager.IsMinionMax);
    }

    public void SetTotalHPS()
    {
        gameManager.totalHPS = DataManager.Instance.TotalHPS;
        mainMenuView.SetTotalHPS(gameManager.totalHPS);
    }

    /// <summary>
    /// Each spawn empties the bar and raises its capacity by tapMultiplier. The bar redraw waits
    /// for the glow animation's callback.
    /// </summary>
    public void ResetMinionCount()
    {
        manager.tapValue = 0;
        manager.cntMaxMinion += manager.tapMultiplier;
        mainMenuView.GlowMinionBar(() =>
        {
            mainMenuView.SetMinionCount(manager.tapValue, manager.cntMaxMinion);
        });

        if (manager.IsMinionMax)
            mainMenuView.SetMinionBarBG(manager.IsMinionMax);
    }

    /// <summary>
    /// Passive taps (istapping false) only feed bonus mode and refresh the minion bar. Real taps
    /// also fill the minion bar and either eat or, during Delay, play a particle. Nothing happens
    /// while taps are not accepted.
    /// </summary>
    public void AddTap(bool istapping = false)
    {
        if(gameManager.acceptTap)
        {
            BonusModeController.Instance.ProcessTap();

            if (istapping)
            {
                if (BonusModeController.Instance.bonusModeActive)
                    PlayTapParticle(this.tapParticle);
                if (!manager.IsMinionMax)
                {
                    // During the tutorial the bar fills only from the TAPSPAWNMINION step onward.
                    // The first spawn in that step moves the tutorial to IDLE.
                    if ((gameManager.isTutorial 
                         && TutorialManager.Instance.GetCurrentState >= TutorialState.TAPSPAWNMINION)
                        || TutorialManager.Instance.GetCurrentState == TutorialState.IDLE)
                    {
                        manager.tapValue += manager.itemTapMultiplier;

                        if (manager.IsMinionFull)
                        {
                            GameManager.Instance.monsterGenerator.SpawnMinion();
                            ResetMinionCount();

                            if (TutorialManager.Instance.GetCurrentState == TutorialState.TAPSPAWNMINION)
                                TutorialManager.Instance.ChangeTutorialState(TutorialState.IDLE);
                        }
                    }


                    // Outside the tutorial the bar fills here by itemTapMultiplier, and a full bar
                    // spawns a minion and resets.
                    if (!gameManager.isTutorial)
                    {
                        manager.tapValue += manager.itemTapMultiplier;

                        if (manager.IsMinionFull)
                        {
                            GameManager.Instance.monsterGenerator.SpawnMinion();
                            ResetMinionCount();
                        }
                    }
                }
            }

            if (istapping && !BonusModeController.Instance.bonusModeActive)
            {
                if (!isDelay)
                {
                    // Fullness is the share of food HP left. For example, 30 of 100 gives 0.3, so
                    // the target width sits 30% of the way from 1.5 to the full body width, and
                    // the body moves 20% toward it per tap.
                    float fullness = (float) GameManager.Instance.foodHP / manager.cntMaxFood;
                    float gutSize = Mathf.Lerp(1.5f, monsterManager.currentBodySize.x, fullness);

                    monsterManager.bodyWidth = Mathf.Lerp(monsterManager.bodyWidth,
                                                          gutSize,
                                                          0.2f);

                    Eat(true);
                }
                else
                {
                    PlayTapParticle(this.tapParticle);
                }

                PropsManager.Instance.PlayDonutAnimation();
            }

            mainMenuView.SetMinionCount(manager.tapValue, manager.cntMaxMinion);
        }
    }

    public void DecrementMinionTapValue()
    {
        manager.tapValue = Mathf.Max(manager.tapValue - 0.05f, 0);
        mainMenuView.SetMinionCount(manager.tapValue, manager.cntMaxMinion);
    }
    #endregion

    #region Private Events
    /// <summary>
    /// Damage is applied before the drop, the mouth animation and the timer check.
    /// </summary>
    private void Eat(bool isplayer)
    {
        FoodCountChecker(isplayer: isplayer);

        DropController.Instance.OnDropRequested();
        PController.instance.OpenMouth();
        PropsManager.Instance.CheckTimer();
    }

    private void FoodCountChecker(bool isplayer = true)
    {
        // A player tap deals the player's HPS; the minion tick deals the combined minion HPS.
        int valueToDeduct = isplayer ?
                            dataManager.GetPlayerData.HPS :
                            dataManager.TotalMinionHPS;

        if(isplayer)
        {
            if(manager.hasCriticalChance)
            {
                // A critical hit happens when chance × 100 beats a roll in [0, 101). For example,
                // a chance of 0.25 beats the roll about 25 times in 101. A critical adds the
                // rounded damage × multiplier: 10 damage at 1.5 becomes 10 + 15 = 25.
                bool isCritical = manager.criticalChanceMultiplier * 100f > Random.Range(0f, 101f);

                if (isCritical)
                {
                    if (manager.hasCriticalDamage)
                        valueToDeduct += Mathf.RoundToInt(valueToDeduct * manager.criticalDamageMultiplier);
                    else
                        valueToDeduct += Mathf.RoundToInt(valueToDeduct * manager.defaultCriticalDamage);

                    messenger.Send(WBC_CAMERASHAKE, WBC_TIME, 0.5f);
                    PlayTapParticle(this.tapParticleCritical);
                }
                else
                    PlayTapParticle(this.tapParticle);
            }
            else
            {
                bool isCritical = manager.defaultCriticalChance * 100f > Random.Range(0f, 101f);

                if (isCritical)
                {
                    if (manager.hasCriticalDamage)
                        valueToDeduct += Mathf.RoundToInt(valueToDeduct * manager.criticalDamageMultiplier);
                    else
                        valueToDeduct += Mathf.RoundToInt(valueToDeduct * manager.defaultCriticalDamage);

                    messenger.Send(WBC_CAMERASHAKE, WBC_TIME, 0.5f);
                    PlayTapParticle(this.tapParticleCritical);
                }
                else
                    PlayTapParticle(this.tapParticle);
            }
        }

        // During a boss round, player damage only counts while the drop controller's dropBossFood
        // is set; minion damage always counts.
        if (gameManager.isBossDelivery)
        {
            if(isplayer){
                if (DropController.Instance.dropBossFood)
                {
                    GameManager.Instance.foodHP -= valueToDeduct;
                }
            }
            else
            {
                GameManager.Instance.foodHP -= valueToDeduct;
            }
        }
        else
        {
            GameManager.Instance.foodHP -= valueToDeduct;
        }

        AddToCurrentHPS(valueToDeduct);
        mainMenuView.SetFoodCount(GameManager.Instance.foodHP, manager.cntMaxFood, false);

        isPlayerFinished = isplayer;

        // Emptied food is counted and refilled to the current stage's XP, and then counts as a won
        // delivery.
        if (GameManager.Instance.foodHP <= 0)
        {
            GameManager.Instance.foodEaten++;
            AudioManager.Play("Coin Release", "SFX_Main");
            int coinDropClip = Random.Range(0, coinDropClipNames.Length);
            AudioManager.Play(coinDropClipNames[coinDropClip], "SFX_Main", volume: 0.6f);
            mainMenuView.GlowDonutLight();
            ResetFoodCount(dataManager.GetBossXP(gameManager.stage));
            SetDeliveryCount(false, true);

            if (gameManager.isTutorial
                && TutorialManager.Instance.GetCurrentState == TutorialState.TAPTOFINISHFOOD)
                TutorialManager.Instance.ChangeTutorialState(TutorialState.SWIPECOIN);
        }
    }

    private void PlayTapParticle(ParticleSystem particle)
    {
        particle.transform.position = particlePos;
        particle.Play();
    }

    private void ResetFoodCount(int max)
    {
        // The chained assignment makes the new maximum both the current HP and the bar's cap.
        GameManager.Instance.foodHP = manager.cntMaxFood = max;
        mainMenuView.SetFoodCount(GameManager.Instance.foodHP, max, true);
    }

    /// <summary>
    /// isinit resets the delivery count to zero. Otherwise the count is advanced, and win also pays
    /// coins and starts Delay. Afterwards a count above the maximum closes a boss round, and a
    /// count equal to it readies the boss. The boss timer and delivery display are refreshed on
    /// every path.
    /// </summary>
    public void SetDeliveryCount(bool isinit = false, bool win = false)
    {
        var isMainRoom = gameManager.currentRoom == (int)Room.Main;

        if (!isinit)
        {
            // The count may step one past the maximum only during a boss delivery; reaching that
            // value is what marks the boss round as finished below.
            if (gameManager.cntDelivery < manager.cntMaxDelivery ||
                (gameManager.cntDelivery == manager.cntMaxDelivery && gameManager.isBossDelivery))
                gameManager.cntDelivery += 1;

            if (win)
            {
                manager.cntCoinGain = dataManager.GetCoin(gameManager.stage, false);

                if (MainStageManager.Instance.hasCoinPrize)
                    manager.cntCoinGain += Mathf.RoundToInt(manager.cntCoinGain *
                                                            MainStageManager.Instance.coinPrizeMultiplier);

                MonoSingleton<StatsManager>.Instance.totalCoinsCollected += manager.cntCoinGain;
                AudioManager.Play("SFX_Boss", "SFX_Main");
                // The visible drop is capped at 10 coins while still carrying the full cntCoinGain
                // value.
                DropController.Instance.DropCoinMultiple(Mathf.Min(manager.cntCoinGain, 10), false, manager.cntCoinGain);

                // Started by name so that SetBoss and CancelBoss can stop it with
                // StopCoroutine("Delay").
                StartCoroutine("Delay");
            }
        }
        else
        {
            gameManager.cntDelivery = 0;
        }

        if (gameManager.cntDelivery > manager.cntMaxDelivery)
        {
            // Finishing a boss round removes 30% of the current food cap from foodMultiplier. For
            // example, a cap of 200 removes 60.
            int valueToDeduct = Mathf.RoundToInt(manager.cntMaxFood * 0.3f);
            gameManager.foodMultiplier -= valueToDeduct;
            gameManager.isBossDelivery = false;
            PropsManager.Instance.ShowBossIcon(gameManager.isBossDelivery);

            manager.cntCoinGain = dataManager.GetCoin(gameManager.stage, true);

            if (MainStageManager.Instance.hasCoinPrize)
                manager.cntCoinGain += Mathf.RoundToInt(manager.cntCoinGain * MainStageManager.Instance.coinPrizeMultiplier);

            AudioManager.Play("SFX_Boss", "SFX_Main");
            DropController.Instance.DropCoinMultiple(Mathf.Min(manager.cntCoinGain, 50), false, manager.cntCoinGain);

            mainMenuView.btnFight.SetActive(false);

            // A win stops the timer sound, starts bonus mode, resizes the model and changes the
            // window with the completion callback. It then turns auto-fight back on and advances
            // the stage.
            if (win)
            {
                manager.cntBoss++;

                if (timerSource)
                    timerSource.Stop();

                BonusModeController.Instance.Activate();
                monsterManager.SetModelSize(gameManager.stage);
                windowChangeStart = Time.time;

                messenger.Send("ChangeWindow", "index", gameManager.stage, "callback", onWindowChangeComplete);
                gameManager.isAutoFightBoss = true;
                ResetBossTimer();
                mainMenuView.btnFight.SetActive(false);
                mainMenuView.btnCancel.SetActive(false);
                gameManager.stage++;

                Debug.Log("WIN STAGE " + gameManager.stage);

                mainMenuView.PlayFightAnimation(mainMenuView.EXIT);
            }

            // Once more than cntMaxBoss wins have been counted, the win counter resets and both
            // multipliers grow.
            if (manager.cntBoss > manager.cntMaxBoss && win)
            {
                Debug.Log("Defeated Boss ------ " + gameManager.stage);
                manager.cntBoss = 0;
                manager.bossMultiplier += 0.5f;
                manager.miniBossMultiplier += 0.2f;
                ResetBossTimer();
            }

            // This recursive call only resets the delivery count to zero and refreshes the timer
            // and display, since isinit skips the win branch. The food cap is then set for the
            // stage just reached.
            SetDeliveryCount(true, win);
            manager.cntMaxFood = dataManager.GetBossXP(gameManager.stage);
        }
        else if (gameManager.cntDelivery == manager.cntMaxDelivery)
        {
            // The boss only starts automatically in the main room with auto-fight on. Otherwise
            // the Fight button stays available for EnterBoss.
            manager.cntPrevMaxFood = manager.cntMaxFood;

            if (gameManager.isAutoFightBoss && isMainRoom)
                SetBoss();

            mainMenuView.btnFight.SetActive(!gameManager.isAutoFightBoss);
            mainMenuView.btnCancel.SetActive(gameManager.isBossDelivery);
        }
        // Reset timer for boss
        manager.bossTimer = 25;
        mainMenuView.SetBossTimer(0);
        mainMenuView.SetDeliveryCount(gameManager.cntDelivery, manager.cntMaxDelivery);
    }

    private void ResetBossTimer()
    {
        manager.bossTimer = 25;
        mainMenuView.SetBossTimer(0);
        mainMenuView.PlayTimerAnimation(mainMenuView.EXIT);
        messenger.Send("OnBossFoodReset");
    }

    /// <summary>
    /// Stops any running Delay first, so eating is not blocked during the boss. The food HP becomes
    /// the boss XP for the stage, and the looping timer sound is kept in timerSource.
    /// </summary>
    public void SetBoss()
    {
        Debug.Log("SET BOSS");
        this.isDelay = false;
        StopCoroutine("Delay");
        messenger.Send("ToggleFlick", "enabled", false);

        // When the win counter equals cntMaxBoss the full boss increment is applied; any other
        // count uses the mini-boss increment.
        if (manager.cntBoss == manager.cntMaxBoss)
        {
            manager.incBoss += Mathf.RoundToInt(manager.cntMaxFood * manager.bossMultiplier);
            gameManager.foodMultiplier += manager.incBoss;
        }
        else
        {
            manager.incMiniBoss += Mathf.RoundToInt(manager.cntMaxFood * manager.miniBossMultiplier);
            gameManager.foodMultiplier += manager.incMiniBoss;
        }

        gameManager.isBossDelivery = true;
        PropsManager.Instance.ShowBossIcon(gameManager.isBossDelivery);

        manager.cntMaxFood = dataManager.GetBossXP(gameManager.stage, true);
        GameManager.Instance.foodHP = manager.cntMaxFood;

        AudioManager.Play("Boss arm swing (start)", "SFX_Main");
        timerSource = AudioManager.Play("Timer Mili sec.", "SFX_Main", loop: true);

        mainMenuView.PlayTimerAnimation(mainMenuView.ENTER);
        mainMenuView.PlayFightAnimation(mainMenuView.ENTER);
        mainMenuView.SetFightBossStatus(gameManager.stage);

        // The panel is flagged on every fifth stage (stage % 5 == 0).
        this.bossPanelController.ShowPanel(gameManager.stage % 5 == 0);

        mainMenuView.ShowFightButtonWarning(false);
    }

    /// <summary>
    /// SetDeliveryCount with no arguments advances the count without a win. At the maximum in the
    /// main room it calls SetBoss, and the food is then refilled to boss XP.
    /// </summary>
    public void EnterBoss()
    {
        if (this.canClickBossButton)
        {
            gameManager.isAutoFightBoss = true;
            SetDeliveryCount();
            ResetFoodCount(dataManager.GetBossXP(gameManager.stage, true));
        }
    }

    /// <summary>
    /// Reverts a boss round. Delay and flicking are restored, food is refilled to normal stage XP,
    /// and the Fight button is shown again with auto-fight off.
    /// </summary>
    public void CancelBoss()
    {
        this.isDelay = false;
        StopCoroutine("Delay");
        gameManager.isBossDelivery = false;
        PropsManager.Instance.ShowBossIcon(gameManager.isBossDelivery);
        messenger.Send("OnBossFoodReset");
        messenger.Send("ToggleFlick", "enabled", true);
        ResetBossTimer();

        GameManager.Instance.foodHP = dataManager.GetBossXP(gameManager.stage, false);
        ResetFoodCount(dataManager.GetBossXP(gameManager.stage, false));

        // The multipliers grow by the same stage-scaled amounts as at start-up, and the increments
        // are reduced by the new products with the current food cap.
        manager.bossMultiplier += gameManager.stage * 2;
        manager.miniBossMultiplier += gameManager.stage * 0.5f;
        manager.incBoss -= Mathf.RoundToInt(manager.cntMaxFood * manager.bossMultiplier);
        manager.incMiniBoss -= Mathf.RoundToInt(manager.cntMaxFood * manager.miniBossMultiplier);

        mainMenuView.btnFight.SetActive(true);
        mainMenuView.btnCancel.SetActive(false);
        gameManager.isAutoFightBoss = false;

        AudioManager.Play("Boss arm swing (end)", "SFX_Main");
        if (timerSource)
            timerSource.Stop();

        this.bossPanelController.HidePanel(0);

        mainMenuView.PlayTimerAnimation(mainMenuView.EXIT);
        mainMenuView.PlayFightAnimation(mainMenuView.ENTER);
        mainMenuView.ShowFightButtonWarning(true);
    }

    /// <summary>
    /// Blocks EnterBoss for half a second.
    /// </summary>
    private IEnumerator CancelBossCoroutine()
    {
        canClickBossButton = false;
        yield return new WaitForSeconds(0.5f);
        canClickBossButton = true;
    }

    #endregion

    #region Android Notification Of Play

    [Listen]
    private void PlayGachaNotification(Message m)
    {
    }

    [Listen]
    private void PlayCapsuleNotification(Message m)
    {
    }

    [Listen]
    private void StopGachaNotification(Message m)
    {
    }

    [Listen]
    private void StopCapsuleNotification(Message m)
    {
    }

    /// <summary>
    /// Sends a NotificationButtonEvent message with no payload.
    /// </summary>
    private void DispatchButtonEvents()
    {
        messenger.Send(new Message("NotificationButtonEvent"));
    }
    #endregion
}
