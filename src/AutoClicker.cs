/*
 * Repeatedly sends a "ProcessTouch" message through messenger while active, at tps messages per
 * second. Space, the on-screen AutoClick button and the [Listen]-marked ToggleAutoClicker all
 * toggle it. The minus and equals keys, or the + and - buttons shown while active, change the
 * rate.
 */
using UnityEngine;
using System.Collections;

public class AutoClicker : EMonoBehaviour {

    bool active;

    public int tps = 5;

    /// <summary>
    /// This is the number of seconds between sends, and Max keeps tps at least 1: tps 5 gives 0.2,
    /// while tps 0 or below gives 1.
    /// </summary>
    float interval {
        get {
            return 1f/Mathf.Max(tps, 1);
        }
    }

	void Start () {
        RegisterEvents (this);
	}

    void Update() {
        if(Input.GetKeyDown(KeyCode.Space)) {
            _ToggleAutoClicker();
        } 
        else if(Input.GetKeyDown(KeyCode.Minus)) {
            tps--;
        }
        else if(Input.GetKeyDown(KeyCode.Equals)) {
            tps++;
        }
    }

    [Listen]
    void ToggleAutoClicker(Message m) {
        _ToggleAutoClicker();
    }

    void _ToggleAutoClicker() {
        active = !active;
        // Stopping first means only one send loop runs, however often the toggle is pressed.
        StopAllCoroutines();
        if (active) {
            StartCoroutine(AutoClickCoroutine());
        }
    }

    IEnumerator AutoClickCoroutine() {
        while(active) {
            messenger.Send(new Message("ProcessTouch"));
            // interval is read again on each pass, so a change to tps takes effect from the next
            // wait.
            yield return new WaitForSeconds(interval);
        }
    }

    void OnGUI() {
        if(GUI.Button(new Rect(10, 10, 70, 50), "AutoClick")) {
            _ToggleAutoClicker();
        }    

        if (active) {
            if (GUI.Button(new Rect(10, 70, 70, 50), "+")){
                tps++;
            }
            else if (GUI.Button(new Rect(10, 130, 70, 50), "-")) {
                tps--;
            }
        }
    }
}
