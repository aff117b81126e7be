/*
 * Drives the battle stage's lighting and overlay. Setting lightsOn fades the shade and light
 * groups in and the tint group out, or the reverse, over 0.1 seconds through DOTween, and a toggle
 * message flips it. Enter and exit messages fade a black overlay image between transparent and 80%
 * opacity. An update message copies the timer's text and colour from its payload. Start registers
 * the listeners and snaps the groups to the current light state without a fade.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BattleStageController : EMonoBehaviour {

    public GameObject[] toggleGameObjects;
    public GameObject[] untoggleGameObjects;
    public CanvasGroup shadeGroup, lightGroup, tintGroup;
    public Image tint;
    public Text timerText;
    public string leftName, rightName;
    public RectTransform menuContainer;
    public bool lightSwitch;
    bool holdValue;
    bool _lightsOn;
    public bool lightsOn {  get { return _lightsOn; } set { _lightsOn = value; SwitchLights(value); } }
    void Start() {
        RegisterEvents(this);
        OnSwitchUpdate(lightsOn? 1: 0);
    }

    [Listen] void Toggle(Message m) => lightsOn = !lightsOn;

    bool isTweening;
    /// <summary>
    /// isTweening lets only one fade run at a time and is cleared in OnComplete, so a call made
    /// while a fade is running returns, and OnComplete then fades to the state set meanwhile.
    /// </summary>
    void SwitchLights(bool active) {
        if(isTweening) return;
        isTweening = true;
        
        if(active) {
            AudioManager.Play("Multiplayer Light", "SFX_Battle");
            float v = 0;
            OnSwitchUpdate(v);
            // The tween's setter sends every step through OnSwitchUpdate, so all three groups move
            // together from 0 to 1.
            DOTween.To(()=>v, x => { OnSwitchUpdate(x); v=x; }, 1, 0.1f).SetEase(Ease.InOutQuad).OnComplete(() => { isTweening = false; if(lightsOn != active) SwitchLights(lightsOn); });
        }
        else {
            float v = 1;
            OnSwitchUpdate(v);
            DOTween.To(()=>v, x => { OnSwitchUpdate(x); v=x; }, 0, 0.1f).SetEase(Ease.InOutQuad).OnComplete(() => { isTweening = false; if(lightsOn != active) SwitchLights(lightsOn); });
        }
    }
    void OnSwitchUpdate(float value) {
        shadeGroup.alpha = value;
        lightGroup.alpha = value;
        // The tint group always shows the inverse, so a value of 0.25 gives shade and light 0.25
        // and tint 0.75.
        tintGroup.alpha = 1-value;
    }
    void Toggle(GameObject[] gameObjects, bool active) {
        for(int i = 0; i < gameObjects.Length; i++) {
            if(gameObjects[i] != null)
                gameObjects[i].SetActive(active);
        }
    }

    [Listen("MEOnEnter")]
    public void OnEnter(Message m) {
        Color start = new Color(0, 0, 0, 0.0f);
        Color end = new Color(0, 0, 0, 0.8f);
        tint.color = start;
        tint.DOColor(end, 0.5f);
    }
    [Listen("MEOnExit")]
    public void OnExit(Message m) {
        Color start = new Color(0, 0, 0, 0.0f);
        Color end = new Color(0, 0, 0, 0.8f);
        tint.color = end;
        tint.DOColor(start, 0.5f);
    }
    [Listen("MEUpdate")]
    void OnUpdate(Message m) {
        timerText.text = (string)m.Get("time");
        timerText.color = (Color)m.Get("color");
    }

    void OnTintUpdate(Color col) {
        tint.color = col;
    }
}
