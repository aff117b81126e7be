/*
 * Animates the stage window backdrop. Start loads the artwork set, picks a sprite and light colour
 * from the saved stage index, and starts an endless bob on the holder. A ChangeWindow message
 * plays a sound and runs a coroutine. The coroutine shakes the camera, drops and flashes the
 * artwork, and fades speed lines in. It then blends the lines and light to the next colour, swaps
 * the sprite, springs the artwork back, fades the lines out and calls the callback. Start must run
 * before any message, because it loads rm.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using PreviewLabs;

public class WindowBGController : EMonoBehaviour
{
    const string WBC_STAGE = "SStage";
    const string WBC_INDEX = "index";
    const string WBC_CALLBACK = "callback";
    const string WBC_CAMERASHAKE = "CameraShake";
    const string WBC_TIME = "time";

    public string resourceName;

    public SpriteRenderer bg;
    public SpeedlineController speedlines;
    public SpriteRenderer bright;
    public SpriteRenderer mainLight;
    public Transform holder;

	public Color[] speedlinePalette;

    public float changeDuration = 2f;
    public float easeDuration = 0.4f;

    ResourceManager rm;

	void Start ()
    {
        RegisterEvents(this);

        rm = ResourceManager.LoadResource(resourceName);
        // The modulo wraps the saved stage into the sprite range, so stage 7 with 5 sprites gives
        // 2. The same index reads speedlinePalette, so the palette needs at least rm.Count
        // entries.
        int index = PreviewLabs.PlayerPrefs.GetInt(WBC_STAGE) % rm.Count;

        bg.sprite = rm.Get<Sprite>(index.ToString());
		mainLight.color = speedlinePalette[index];

        holder.DOLocalMoveY(-0.3f, 3f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo); 
	}

    [Listen]
    void ChangeWindow(Message m)
    {
        int from = ((int)m.Get(WBC_INDEX)) % rm.Count;
        // The next stage wraps to the first, so 4 of 5 steps to 0.
        int next = (from + 1) % rm.Count;
        System.Action onComplete = m.Get<System.Action>(WBC_CALLBACK);
        AudioManager.Play("LiftOff", "SFX_Main");
        StartCoroutine(ChangeWindowCoroutine(from, next, onComplete));
    }

    IEnumerator ChangeWindowCoroutine(int stageFrom, int stageTo, System.Action onComplete)
    {
        messenger.Send(WBC_CAMERASHAKE, new object[] { WBC_TIME, 7f });

        yield return new WaitForSeconds(easeDuration);

        var seq = DOTween.Sequence();

        seq.Append(bg.transform.DOLocalMoveY(-0.7f, easeDuration * 1.5f).SetEase(Ease.InQuad))
            .InsertCallback(easeDuration - 0.1f, () =>
                {
                    bright.color = Color.white;
                })
            .Insert(easeDuration, bright.DOFade(0f, 0.6f).SetEase(Ease.InQuad));

        yield return new WaitForSeconds(easeDuration);
        float alpha = 0f;
        speedlines.gameObject.SetActive(true);
        float timer = easeDuration;
		speedlines.color = speedlinePalette[stageFrom];
		mainLight.color = speedlinePalette[stageFrom];

        while (timer > 0)
        {
            // Alpha rises from 0 toward 1 as the timer counts down by frame time.
            alpha = 1f - timer / easeDuration;
            speedlines.color = speedlines.color.SetA(alpha);

            timer -= Time.deltaTime;

            yield return new WaitForEndOfFrame();
        }

        timer = changeDuration;

        while (timer > 0)
        {
            // The weight timer / changeDuration starts near 1, which gives the old colour, and
            // falls toward 0, which gives the new one. With 1 of 2 seconds left, the two colours
            // mix evenly.
            speedlines.color = Color.Lerp(speedlinePalette[stageTo], speedlinePalette[stageFrom], timer / changeDuration);
			mainLight.color = Color.Lerp(speedlinePalette[stageTo], speedlinePalette[stageFrom], timer / changeDuration);

            timer -= Time.deltaTime;

            yield return new WaitForEndOfFrame();
        }

        // The artwork jumps above the frame before the sprite swap, so the spring tween brings the
        // new art down into place.
        bg.transform.localPosition = new Vector3(0f, 3f, 2f);

		// The blend loop stops just short of weight 0, so these lines pin the exact target colour.
		speedlines.color = speedlinePalette[stageTo];
		mainLight.color = speedlinePalette[stageTo];

        bg.sprite = rm.Get<Sprite>(stageTo.ToString());

        timer = easeDuration;
        alpha = 1f;
        bg.transform.DOLocalMoveY(1.2f, easeDuration * 3f).SetEase(EaseHelper.Spring); 

        while (timer > 0)
        {
            alpha = timer / easeDuration;
            speedlines.color = speedlines.color.SetA(alpha);

            timer -= Time.deltaTime;

            yield return new WaitForEndOfFrame();
        }           
            
        speedlines.gameObject.SetActive(false);

        onComplete();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            messenger.Send(WBC_CAMERASHAKE, new object[] { WBC_TIME, 5f });
        }       
    }
}
