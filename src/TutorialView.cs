/*
 * Shows the tutorial's pointing hand and hint text. Hand images and target positions are set up in
 * arrays indexed by step value minus one. Awake maps each step to its hand image. SetHandState
 * activates that image and tweens it back and forth toward the step's target without end. Text
 * fades in and out through a CanvasGroup.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TutorialView : MonoBehaviour {
    public CanvasGroup textGroup;
    public Text statusText;

    public RectTransform iconHand;
    public Animator tapAnimator;

    public RectTransform[] iconHandRect;

    public Vector3[] position;

    Vector3 targetPosition;
    Vector3 startPosition;
    CanvasGroup canvasGroup;

    Dictionary<TutorialState, RectTransform> rectDict = new Dictionary<TutorialState, RectTransform>();

    void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();

        // Step values start at 1, so iconHandRect[0] belongs to step 1; all hand images start out
        // hidden.
        for (int i = 1; i < iconHandRect.Length + 1; i++)
        {
            rectDict.Add((TutorialState)i, iconHandRect[i - 1]);
            iconHandRect[i - 1].gameObject.SetActive(false);
        }

        // Outside tutorial mode, the whole view is switched off at startup.
        if (!GameManager.Instance.isTutorial)
            this.gameObject.SetActive(false);

        tapAnimator.gameObject.SetActive(false);
    }

    RectTransform GetIconHandRect(TutorialState state)
    {
        Debug.Log(state.ToString());
        if(rectDict.ContainsKey(state))
        {
            rectDict[state].gameObject.SetActive(true);
            return rectDict[state];
        }        
        return new RectTransform();
    }

    void DisableHand()
    {
        // Uses the same step values that Awake put into rectDict, so it hides every hand image.
        for (int i = 1; i < iconHandRect.Length+1; i++)
        {
            TutorialState state = ((TutorialState)i);
            rectDict[state].gameObject.SetActive(false);
        }
    }

    void SetHandRotation(float rotation)
    {
        iconHand.localRotation = Quaternion.Euler(new Vector3(0, 0, rotation));
    }

    public void SetHandTargetPosition(Vector3 targetpos)
    {
        targetPosition = targetpos;
    }

    public void ShowHand(TutorialState state)
    {
        SetHandState(state);
    }

    public void HideHand()
    {
        DisableHand();
    }

    public void FinishTutorial()
    {
        canvasGroup.DOFade(0 ,0.5f).OnComplete(() =>
        {
            this.gameObject.SetActive(false);
        });
    }

    public void SetHandState(TutorialState state)
    {
        Debug.Log("STATE "+ state.ToString());
        iconHand = GetIconHandRect(state);
        // position[0] is the target for step value 1, which matches the hand image mapping.
        SetHandTargetPosition(position[(int)state - 1]);

        if (state == TutorialState.TAPANYWHERE)
        {
            tapAnimator.gameObject.SetActive(true);
            int i = 0;
            // The yoyo loop completes one step per leg, and the first leg moves toward the target.
            // Counting the steps therefore fires the tap animation on odd legs, each time the hand
            // arrives at the target.
            iconHand.DOAnchorPos3D(targetPosition, state == TutorialState.SWIPECOIN ? 1.2f : 0.7f).SetLoops(-1, LoopType.Yoyo).SetDelay(0.2f).SetEase(Ease.Linear).OnStepComplete(() =>
            {
                i++;
                if (i % 2 != 0)
                {
                    tapAnimator.SetTrigger("play");
                }
            });
        }
        else
        {
            tapAnimator.gameObject.SetActive(false);
            // Other steps loop without the animator; SWIPECOIN moves more slowly, taking 1.2
            // seconds per leg instead of 0.7.
            iconHand.DOAnchorPos3D(targetPosition, state == TutorialState.SWIPECOIN ? 1.2f : 0.7f).SetLoops(-1, LoopType.Yoyo).SetDelay(0.2f).SetEase(Ease.Linear);
        }
    }

    public void SetText(string text)
    {
        statusText.text = text;
    }

    public void ShowText(string text)
    {
        // Resetting alpha first makes each new message fade in from invisible over 0.2 seconds.
        textGroup.alpha = 0;
        statusText.text = text;
        textGroup.DOFade(1, 0.2f);
    }

    public void HideText(float delay = 0)
    {
        textGroup.DOFade(0, 0.2f).SetDelay(delay).SetEase(Ease.OutQuad);
    }

    public void ToggleText(bool enabled)
    {
        statusText.enabled = enabled;
    }
}
