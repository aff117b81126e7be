/*
 * Runs the loading screen. Start initialises DOTween, resets the time scale, unloads unused
 * assets, tries a silent sign-in and waits a second before letting Update begin loading "Game"
 * additively. ShowProgress eases the bar toward the load progress, completes it, lights the glow
 * and fades the screen out before deactivating it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class Loader : MonoBehaviour
{
	public CanvasGroup canvasGroup;
    public Image loadingBar;
    public Image glow;
    public string levelName;
    /// <summary>
    /// This starts true so Update waits for Start. Start sets it false once, and Update sets it
    /// back to true, so the load begins exactly once.
    /// </summary>
    private bool hasRun = true;

    IEnumerator Start()
    {
        DOTween.Init();

        yield return new WaitForEndOfFrame();
        Time.timeScale = 1;
        Resources.UnloadUnusedAssets();

        Singleton<GPGHelper>.Instance.TrySilentSignIn();
        
        yield return new WaitForSeconds(1f);
        hasRun = false;
    }

	void Update()
	{
        if (!hasRun)
        {
            hasRun = true;
            AsyncOperation async = Application.LoadLevelAdditiveAsync("Game");
            StartCoroutine(ShowProgress(async));
        }
    }

    IEnumerator ShowProgress(AsyncOperation async)
    {
        while (!async.isDone)
        {
			// Each frame closes a fifth of the gap: from 0 toward a progress of 0.9, the bar reads
			// 0.18, then 0.324.
			loadingBar.fillAmount = Mathf.Lerp(loadingBar.fillAmount, async.progress, 0.2f);
            yield return new WaitForEndOfFrame();
        }

        loadingBar.DOFillAmount(1f, 0.1f);
		glow.DOColor(Color.white, 0.3f);

        yield return new WaitForSeconds(1f);

        canvasGroup.DOFade(0, 0.3f).SetEase(Ease.OutQuad).OnComplete(
            delegate () {
                this.gameObject.SetActive(false);
            }
                );
    }
}
