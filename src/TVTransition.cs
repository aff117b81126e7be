/*
 * Animates an old-TV switch-off and switch-on by squeezing the viewport of every listed camera
 * toward a horizontal line at the centre of the screen. A white overlay fades over the views
 * during the effect. Input is blocked through the EventSystem while the screen is off, and a
 * background camera is shown behind the shrinking views. The 9 and 0 keys trigger the two effects.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class TVTransition : MonoSingleton<TVTransition> {
    public Camera[] cameras;
    public EventSystem eventSystem;
    public Image overlay;
    public Camera bgCamera;

	void Awake() {
        
    }

    void Start () {
        overlay.gameObject.SetActive(false);
    }

    void Update() {
        if(Input.GetKeyDown(KeyCode.Alpha9)) {
            SwitchOff();
        }

        if(Input.GetKeyDown(KeyCode.Alpha0)) {
            SwitchOn();
        }
    }

    public void SwitchOffFast() {
        eventSystem.enabled = false;
        bgCamera.gameObject.SetActive(true);
        OnUpdate(0, true);
    }

    public void SwitchOff() {
        eventSystem.enabled = false;
        bgCamera.gameObject.SetActive(true);
        overlay.gameObject.SetActive(true);
        float value = 1;
        OnUpdate(value, true);
        DOTween.To(() => value, x => {
            OnUpdate(x);
            value = x;
        }, 0, 0.2f).
            SetEase(Ease.OutQuad);

    }

    public void SwitchOn() {
        eventSystem.enabled = true;
        float value = 0;
        OnUpdate(value, true);
        overlay.color = Color.white;
        overlay.gameObject.SetActive(true);
        DOTween.To(() => value, x => {
            OnUpdate(x, false);
            value = x;
        }, 1, 0.3f).SetEase(Ease.InQuad).
        OnComplete( () => {
            bgCamera.gameObject.SetActive(false);
            overlay.DOColor(new Color(1, 1, 1, 0), 0.2f).
                OnComplete(() => {
                    overlay.gameObject.SetActive(false);
                });
        });

    }

    void OnUpdate(float value, bool changeOverlay = true) {
        // value 1 gives the full screen (y 0, height 1), while value 0 collapses the view to zero
        // height at y 0.5. Overlay alpha is (1 - value) * 3, clamped, so it is 0 at value 1 and
        // fully opaque from value 2/3 down.
        float viewY = Mathf.Lerp(0.5f, 0, value);
        float viewHeight = value;
        if (changeOverlay) {
            overlay.color = new Color(1, 1, 1, Mathf.Lerp(0, 1, (1 - value) * 3));
        }

        for (int i = 0; i < cameras.Length; i++) {
            
            cameras[i].rect = new Rect(0, viewY, 1, viewHeight);
        }
    }
}
