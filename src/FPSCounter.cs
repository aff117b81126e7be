/*
 * Shows a frame rate averaged over half-second windows, coloured red, yellow or white. Update adds
 * one sample per frame. Every 0.5 seconds the coroutine divides the sum by the frame count, prints
 * the result and resets both.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FPSCounter : MonoBehaviour {
    public Text uiText;

    private const float fpsMeasurePeriod = 0.5f;
    private float m_FpsAccumulator = 0;
    private int m_CurrentFps;
    private int frames = 0;

    private const string display = "<color=\"{0}\">{1} FPS</color>";
    private const string COL_RED = "red";
    private const string COL_YELLOW = "yellow";
    private const string COL_WHITE = "white";

    void Start() {
        StartCoroutine(FPS());
    }

    void Update() {
        // unscaledDeltaTime ignores timeScale, so this gives real frames per second even while
        // the game is paused at timeScale 0.
        m_FpsAccumulator += 1f / Time.unscaledDeltaTime;
        ++frames;
    }

    IEnumerator FPS() {
        while(true) {
            m_CurrentFps = (int)(m_FpsAccumulator / Mathf.Max(frames, 1));
            uiText.text = string.Format(display, GetColor(m_CurrentFps), m_CurrentFps);
            m_FpsAccumulator = 0;
            frames = 0;
            // WaitForSeconds counts scaled time.
            yield return new WaitForSeconds(fpsMeasurePeriod);
        }
    }

    /// <summary>
    /// Below 15 is red, 15 to 29 is yellow, and 30 or more is white.
    /// </summary>
    string GetColor(int fps) {
        if(fps < 15) {
            return COL_RED;
        }
        else if(fps < 30) {
            return COL_YELLOW;
        }
        return COL_WHITE;
    }
}
