/*
 * Drives an expandable menu container that shows one panel at a time: it collapses the container
 * to a closed height, swaps the active panel, then springs it open to the new panel's height.
 * Panels are looked up by GameObject name. A stack of those names records the path, so SwitchBack
 * and the Escape key (in the editor or on Android) return to the previous panel, and close the
 * menu once only one entry is left. The isSwitching flag is set while a transition tween runs;
 * SwitchPanel, SwitchBack and Popup ignore calls until the tween's completion clears it. Messenger
 * events open and close the menu and flip the sign-in buttons, and the sliders forward volume
 * changes to GameManager and the audio helper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using GalvoLor;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pairs a panel object with the container height its content needs; the object's name is its key
/// in panelMap and in navigationStack.
/// </summary>
[Serializable]
public struct PanelInfo 
{
    public GameObject gameObject;
    public float height;

    public PanelInfo(GameObject gameObject, float height) 
    {
        this.gameObject = gameObject;
        this.height = height;
    }
}

public class UIMenuPanelController : EMonoBehaviour
{
    /// <summary>
    /// Container height with no content showing; every transition passes through it, and glow alpha
    /// is measured from it.
    /// </summary>
    const float CLOSED_HEIGHT = 150;

    public RectTransform menuContainer;
    public CanvasGroup   glowUnder;
    public CanvasGroup   glowOver;
    public PanelInfo[]   panels;

    public GameObject    GPGSignIn;
    public GameObject    GPGSignOut;

    public Slider        bgmSlider;
    public Slider        sfxSlider;

    // glow
    public Image topGlow;
    public Image bottomLeftGlow;
    public Image bottomCenterGlow;
    public Image bottomRightGlow;

    public Text  textVersion;

    /// <summary>
    /// Starts as panels[0] and changes only inside Switch.
    /// </summary>
    PanelInfo currentPanel;
    CanvasGroup canvasGroup;

    /// <summary>
    /// Top entry is the name of the panel on screen; Switch never pushes a name that is already on
    /// top.
    /// </summary>
    List<String> navigationStack = new List<String>();
    Dictionary<string, PanelInfo> panelMap = new Dictionary<string, PanelInfo>();

    /// <summary>
    /// Set before a transition tween starts and cleared in its last OnComplete.
    /// </summary>
    bool isSwitching = false;
    /// <summary>
    /// Counts completed forward transitions minus backward ones, floored at zero.
    /// </summary>
    int postStackCount = 0;

    void Start()
    {
        RegisterEvents(this);

        for (int i = 0; i < panels.Length; i++)
        {
            // Dictionary.Add throws on a duplicate key, so panel GameObject names must be unique.
            panelMap.Add(panels[i].gameObject.name, panels[i]);
        }

        // panels must be non-empty; panels[0] is the root panel that PopupExit and OnExit return
        // to.
        currentPanel = panels[0];

        var auth = GPGHelper.Instance.IsAuthenticated();
        GPGSignOut.SetActive(auth);
        GPGSignIn.SetActive(!auth);

        bgmSlider.onValueChanged.AddListener(OnBGMValueChanged);
        sfxSlider.onValueChanged.AddListener(OnSFXValueChanged);

        canvasGroup = GetComponent<CanvasGroup>();
        menuContainer.sizeDelta = new Vector2(menuContainer.sizeDelta.x, CLOSED_HEIGHT);
        glowUnder.alpha = 1;

        Glow();

        textVersion.text = $"Candy King\n{Constants.VERSION_NUMBER}";
    }

    void Update()
    {
        if (Application.isEditor || Application.platform == RuntimePlatform.Android)
        {
            // HANDLE ESCAPE BUTTON press
            if (!RoomCameraController.isMoving && !isSwitching && Input.GetKeyDown(KeyCode.Escape))
            {
                // A count of 1 means only the root panel pushed by OnEnter remains.
                if (navigationStack.Count <= 1)
                {
                    // Nothing left to go back to, go back to the main room
                    if (GameManager.Instance.currentRoom == (int)Room.Battle)
                        // Only go back to the main room if currently in the battle room
                        messenger.Send("MoveToRoom", "targetID", (int)Room.Main);
                }
                else
                    // User is navigating through menu, go back in the navigation stack instead
                    SwitchBack();
            }
        }
    }

    /// <summary>
    /// Endless one-second yoyo tweens toward white; the left and right glows start one second
    /// later, so they pulse out of step with the top and centre ones.
    /// </summary>
    void Glow()
    {
        topGlow.DOColor(Color.white, 1).SetLoops(-1, LoopType.Yoyo);
        bottomCenterGlow.DOColor(Color.white, 1).SetLoops(-1, LoopType.Yoyo);
        bottomLeftGlow.DOColor(Color.white, 1).SetLoops(-1, LoopType.Yoyo).SetDelay(1);
        bottomRightGlow.DOColor(Color.white, 1).SetLoops(-1, LoopType.Yoyo).SetDelay(1);
    }

    public void SwitchBack()
    {
        if (isSwitching)
            return;

        if (navigationStack.Count > 1)
        {
            // Pops the current panel; the new top is the target, and passing false stops it being
            // pushed again. Example: [Menu, Settings, Audio] becomes [Menu, Settings] and shows
            // Settings.
            navigationStack.RemoveAt(navigationStack.Count - 1);
            String targetPanel = navigationStack[navigationStack.Count - 1];
            SwitchPanel(targetPanel, false);
        }
        else
        {
            // Nothing to go back to, so the stack is emptied and the menu closes through the
            // non-battle path.
            ClearNavigationStack();

            PopupExit(false);
        }
    }

    public void ClearNavigationStack()
    {
        navigationStack.Clear();
    }

    public void SwitchPanel(String name)
    {
        SwitchPanel(name, true);
    }

    public void UpdateGPGButton()
    {
        var auth = GPGHelper.Instance.IsAuthenticated();
        GPGSignOut.SetActive(auth);
        GPGSignIn.SetActive(!auth);
    }

    public void ToggleFlick(bool enable)
    {
        if (!enable)
        {
            messenger.Send("ToggleFlick", "enabled", false);
        }
        else
        {
            StartCoroutine(EnableFlickCoroutine());
        }
    }

    /// <summary>
    /// Enabling is delayed to the end of the current frame, while disabling is sent at once.
    /// </summary>
    IEnumerator EnableFlickCoroutine()
    {
        yield return new WaitForEndOfFrame();
        messenger.Send("ToggleFlick", "enabled", true);
    }

    /// <summary>
    /// Collapses to CLOSED_HEIGHT in 0.3 s, swaps the panel, waits 0.3 s, then springs to the new
    /// height over 0.5 s. An unknown name throws KeyNotFoundException at the lookup before any
    /// state changes.
    /// </summary>
    void SwitchPanel(String name, bool addToStack)
    {
        if (isSwitching)
            return;

        float h = currentPanel.height;
        PanelInfo newPanel = panelMap[name];

        menuContainer.gameObject.SetActive(true);

        OnContainerUpdate(h);

        // Both tweens read and write this captured local, so the second tween starts where the
        // first one ended.
        float temp = h;
        isSwitching = true;
        DOTween.To(() => temp,
            x => {
                OnContainerUpdate(x);
                temp = x;
            }, CLOSED_HEIGHT, 0.3f).OnComplete(() => {
                Switch(newPanel, addToStack);
                DOTween.To(() => temp,
                    x => {
                        OnContainerUpdate(x);
                        temp = x;
                }, newPanel.height, 0.5f).SetDelay(0.3f).SetEase(EaseHelper.Spring).OnComplete(() => {
                    isSwitching = false;

                    UpdatePostStackCount(addToStack);
                });
            });
    }

    public void Popup(String name, bool isbattle = false, bool allowRestart = true)
    {
        if (isSwitching)
            return;

        // With restarts disallowed, a popup whose name is already on top of the stack is ignored,
        // so its animation is not replayed.
        if (!allowRestart)
        {
            // Not allowed to rotate from the beginning, now do check
            if (navigationStack.Count > 0 && name.Equals(navigationStack[navigationStack.Count - 1]))
                return;
        }

        PanelInfo newPanel = panelMap[name];
        menuContainer.gameObject.SetActive(true);
        canvasGroup.alpha = 1;

        // The battle path collapses from the current panel first, like SwitchPanel. The other path
        // jumps to the closed height, swaps at once and springs open without a delay.
        if (isbattle)
        {
            float temp = currentPanel.height;
            OnContainerUpdate(temp);
            isSwitching = true;
            DOTween.To(() => temp,
                x => {
                    OnContainerUpdate(x);
                    temp = x;
                }, CLOSED_HEIGHT, 0.3f).OnComplete(() => {
                    Switch(newPanel, true);
                    DOTween.To(() => temp,
                        x => {
                            OnContainerUpdate(x);
                            temp = x;
                    }, newPanel.height, 0.5f).SetDelay(0.3f).SetEase(EaseHelper.Spring).OnComplete(() => {
                        isSwitching = false;

                        UpdatePostStackCount(true);
                    });
                });
        }
        else
        {
            float temp = CLOSED_HEIGHT;
            OnContainerUpdate(temp);
            Switch(newPanel, true);
            GetComponent<CanvasGroup>().alpha = 1;
            isSwitching = true;

            DOTween.To(() => temp,
            x => {
                OnContainerUpdate(x);
                temp = x;
            }, newPanel.height, 0.5f).SetEase(EaseHelper.Spring).OnComplete(() => {
                isSwitching = false;

                UpdatePostStackCount(true);
            });
        }
    }

    void UpdatePostStackCount(bool addToStack)
    {
        if (addToStack)
        {
            postStackCount++;
        }
        else
        {
            postStackCount = Mathf.Max(postStackCount - 1, 0);
        }
    }

    /// <summary>
    /// The battle path returns to the panel named "Menu" through SwitchPanel, which pushes it onto
    /// the stack. The other path collapses in 0.2 s, fades the canvas out in 0.2 s, then resets to
    /// panels[0] without touching the stack and hides the container.
    /// </summary>
    public void PopupExit(bool isbattle = false)
    {
        if (isbattle)
        {
            SwitchPanel("Menu");
        }
        else
        {
            float h = currentPanel.height;
            OnContainerUpdate(h);
            CanvasGroup cg = GetComponent<CanvasGroup>();
            cg.alpha = 1;
            float temp = h;
            isSwitching = true;

            DOTween.To(() => temp,
                x => {
                    OnContainerUpdate(x);
                    temp = x;
                }, CLOSED_HEIGHT, 0.2f).OnComplete(() => {
                    cg.DOFade(0, 0.2f).OnComplete(() => {
                        GetComponent<CanvasMover>().enabled = true;
                        GetComponent<CanvasMover>().UpdatePosition();
                        // With addToStack false, Switch swaps panels unconditionally.
                        Switch(panels[0], false);
                        transform.localPosition = Vector3.zero;
                        isSwitching = false;
                        menuContainer.gameObject.SetActive(false);
                    });
                });
        }
    }

    void Switch(PanelInfo newPanel, bool addToStack)
    {
        string newPanelName = newPanel.gameObject.name;
        // Condition 1: we want to add panel into navigation stack, but the stack empty so we still add
        // Condition 2: same as above but the stack is not empty so we need to check against which panel is on top of the stack
        // because we don't want duplicate
        bool shouldAddToStack = navigationStack.Count == 0 || 
            (navigationStack.Count > 0 && !navigationStack[navigationStack.Count - 1].Equals(newPanelName));

        // If addToStack is false, the swap always happens and the stack is left alone. If it is
        // true, the swap and push happen only when the name differs from the top. Example: with
        // stack [Menu, MPPopUp], Switch(MPPopUp panel, true) changes nothing.
        if(!addToStack || shouldAddToStack)
        {
            // Deactivating before activating keeps a panel visible when the old and new panels are
            // the same object.
            currentPanel.gameObject.SetActive(false);
            menuContainer.gameObject.SetActive(true);
            newPanel.gameObject.SetActive(true);
            currentPanel = newPanel;

            if (addToStack)
                navigationStack.Add(newPanelName);
        }
    }

    void OnContainerUpdate(float x)
    {
        menuContainer.sizeDelta = new Vector2(894, x); // by some weird stuff this value could change, so I hardcode it
        // Both glows fade linearly over the first 50 units above the closed height: x=150 gives 1,
        // x=175 gives 0.5, and x≥200 gives 0; lower values clamp to 1.
        glowUnder.alpha = 1 - Mathf.Clamp((x - CLOSED_HEIGHT), 0, 50) / 50;
        glowOver.alpha = glowUnder.alpha;
    }

    public void OnBGMValueChanged(float value)
    {
        // GameManager keeps the value so that OnEnter can restore the slider later.
        GameManager.Instance.bgmVolume = value;
        AudioManagerUIHelper.Instance.SetBGMVolume(value);
    }

    public void OnSFXValueChanged(float value)
    {
        GameManager.Instance.sfxVolume = value;
        AudioManagerUIHelper.Instance.SetSFXVolume(value);
    }

    /***
     * these stuffs are bound to glowMenu
     */ 
    [Listen("MEOnEnter")]
    public void OnEnter(Message m)
    {
        UpdateGPGButton();

        // When enter, add the first panel to navigation stack.
        navigationStack.Add(panels[0].gameObject.name);

        GetComponent<CanvasGroup>().alpha = 1;

        // After a 0.3 s delay, expands from the closed height to the current panel's height;
        // unlike SwitchPanel, this does not check isSwitching first.
        float temp = CLOSED_HEIGHT;
        OnContainerUpdate(temp);
        isSwitching = true;
        DOTween.To(() => temp,
            x => {
                OnContainerUpdate(x);
                temp = x;
            }, currentPanel.height, 0.5f).SetDelay(0.3f).SetEase(EaseHelper.Spring).OnComplete(() => {
                isSwitching = false;
            });

        // Assigning a changed Slider value fires onValueChanged, which writes the same volume back
        // to GameManager and reapplies it to audio.
        bgmSlider.value = GameManager.Instance.bgmVolume;
        sfxSlider.value = GameManager.Instance.sfxVolume;
    }

    [Listen("MEOnExit")]
    public void OnExit(Message m) 
    {
        // Collapses over 0.5 s and only then resets to panels[0], while the stack is cleared right
        // away below.
        float temp = currentPanel.height;
        isSwitching = true;
        DOTween.To(() => temp,
            x => {
                OnContainerUpdate(x);
                temp = x;
            }, CLOSED_HEIGHT, 0.5f).OnComplete(() => {
                Switch(panels[0], false);
                isSwitching = false;
            });

        ClearNavigationStack();
    }

    [Listen]
    void OnSignInSuccess(Message m) 
    {
        // The buttons are set directly from the event instead of querying GPGHelper as
        // UpdateGPGButton does.
        GPGSignIn.SetActive(false);
        GPGSignOut.SetActive(true);
    }
    
    [Listen]
    void OnSignOut(Message m) 
    {
        GPGSignOut.SetActive(false);
        GPGSignIn.SetActive(true);
    }

}
