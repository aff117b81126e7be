/*
 * Drives the step-by-step tutorial and saves the current step under "TutorialState" so it resumes
 * across sessions. ChangeTutorialState records and saves a step, picks its text and delay, and
 * then runs the ChangeState coroutine. ChangeState hides the previous hint, waits, and shows the
 * new step's hand and text through tutorialView. Reaching NONE ends tutorial mode and opens the
 * daily reward. A flag rejects further changes while a transition is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager : MonoSingleton<TutorialManager> {
    private TutorialState _currentState = TutorialState.TAPANYWHERE;

    public TutorialState GetCurrentState {
        get { return _currentState; }
    }

    public TutorialView tutorialView;
    private float delayTime = 0;
    public bool isIdle =false;

    private string message = string.Empty;

    /// <summary>
    /// This is the integer form of _currentState, which is the value that gets saved.
    /// </summary>
    private int tutorialState = 1;

    private bool isChangeState = false;

    void Awake()
    {
        // On the first run, 1 is stored as the starting step before it is read back, so the cast
        // below always has a stored value to work from.
        if (!PreviewLabs.PlayerPrefs.HasKey("TutorialState"))
        {
            PreviewLabs.PlayerPrefs.SetInt("TutorialState", tutorialState);
        }

        tutorialState = PreviewLabs.PlayerPrefs.GetInt("TutorialState");
        _currentState = (TutorialState)tutorialState;
        Debug.LogError("CURRENT STATE " + _currentState.ToString());
    }

	void Start () {
        // On launch this re-applies the saved step, so its hint is shown whenever tutorial mode is
        // on.
        if(GameManager.Instance.isTutorial)
        {
            if (_currentState != TutorialState.TAPANYWHERE)
                ChangeTutorialState(_currentState);
            else
                ChangeTutorialState(_currentState);
        }
	}

    public void ChangeTutorialState(TutorialState state)
    {
        // Calls that arrive while a transition is running are dropped, not queued; ChangeState
        // clears the flag when it ends.
        if (!isChangeState)
        {
            _currentState = state;

            if (_currentState == TutorialState.IDLE)
                isIdle = true;
            else
                isIdle = false;

            tutorialState = (int)_currentState;
            PreviewLabs.PlayerPrefs.SetInt("TutorialState", tutorialState);

            // GetMessage also sets delayTime, so it has to run before delayTime is passed to
            // ChangeState.
            message = GetMessage(state);
            StartCoroutine(ChangeState(delayTime));
            isChangeState = true;
        }
    }

    IEnumerator ChangeSwipe()
    {
        yield return new WaitForSeconds(3);
        ChangeTutorialState(TutorialState.TAPSPAWNMINION);
    }

    /// <summary>
    /// Returns the message field, so steps without a case, such as IDLE and NONE, keep the previous
    /// text and delay.
    /// </summary>
    string GetMessage(TutorialState state)
    {
        switch (state)
        {
            case TutorialState.TAPANYWHERE:
                message = "Tap to feed the king with candies!";
                delayTime = 0.5f;
                break;
            case TutorialState.TAPTOFINISHFOOD:
                message = "This bar shows how many candies are left. Eat them all to clear the stage!";
                delayTime = 0.8f;
                break;
            case TutorialState.SWIPECOIN:
                message = "Tap or Swipe to pick up coins!";
                delayTime = 0.8f;
                break;
            case TutorialState.TAPSPAWNMINION:
                message = "Keep tapping to fill the minion bar. Once filled, you'll spawn a minion!";
                delayTime = 0.8f;
                break;
            case TutorialState.UPGRADEONE:
                message = "Level up your minions so that they can eat more candies!";
                delayTime = 0.2f;
                break;
            case TutorialState.UPGRADEMINION:
                message = "Level up your minions so that they can eat more candies!";
                delayTime = 0f;
                break;
            case TutorialState.UPGRADETWO:
                message = "Increase the king's level so that they can eat more candies!";
                delayTime = 0.8f;
                break;
            case TutorialState.UPGRADEPLAYER:
                message = "Increase the king's level so that they can eat more candies!";
                delayTime = 0f;
                break;
            case TutorialState.TAPCHEST:
                message = "Tap rapidly to get bonus before it's gone!";
                delayTime = 0.2f;
                break;
        }

        return message;
    }

    IEnumerator ChangeState(float delay)
    {
        // For every step except TAPANYWHERE the previous hand is hidden, and the text is faded out
        // only when a wait follows.
        if (_currentState != TutorialState.TAPANYWHERE)
        {
            tutorialView.HideHand();
            if (delay > 0 || _currentState == TutorialState.IDLE || _currentState == TutorialState.UPGRADEMINION || _currentState == TutorialState.UPGRADEPLAYER || _currentState == TutorialState.NONE)
                tutorialView.HideText(0);
        }

        if (delay > 0 || _currentState == TutorialState.IDLE || _currentState == TutorialState.UPGRADEMINION || _currentState == TutorialState.UPGRADEPLAYER || _currentState == TutorialState.NONE)
            yield return new WaitForSeconds(delay);

        if (_currentState != TutorialState.IDLE && _currentState != TutorialState.NONE)
        {
            tutorialView.ShowHand(_currentState);
            tutorialView.ShowText(message);

            // SWIPECOIN moves on to TAPSPAWNMINION by itself three seconds later.
            if (_currentState == TutorialState.SWIPECOIN)
                StartCoroutine(ChangeSwipe());
        }

        if(_currentState == TutorialState.NONE)
        {
            // isTutorial is cleared before the one-second wait, so the tutorial counts as finished
            // before the daily reward loads.
            GameManager.Instance.isTutorial = false;
            yield return new WaitForSeconds(1f);
            GameManager.Instance.LoadDailyReward();
        }
        isChangeState = false;
    }
}
