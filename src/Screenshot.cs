/*
 * Captures a high-resolution render from a dedicated camera, blends the frame texture over it,
 * saves the result as a PNG in persistent data and shows it in a tweened preview panel. Capture
 * resets the panel and sets takeHiResShot, and the next LateUpdate renders and reads the pixels.
 * It then starts CombineTextureCoroutine, whose callback writes the file, shows the image and sets
 * finishedProcessing again. finishedProcessing stays false from Capture until that callback, so
 * Capture and Share do nothing in between. Old screenshot files are deleted before each Capture
 * and when the application quits.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Screenshot : EMonoBehaviour {
    public int resWidth = 2550;
    public int resHeight = 3300;
    public Texture2D frame;
    public CanvasGroup group;
    public Image flash;
    public RawImage image;
    public Image blankImage;
    public Image glow;
    public Rect cropSize;
    public Camera cam;
    public CanvasGroup buttonCanvasGroup;
    private string currentDestination;
    private bool finishedProcessing = true;

    private string tempPath;
    private bool takeHiResShot = false;

	/// <summary>
	/// Deletes every file in persistent data whose name starts with "screenshot", which matches the
	/// names the LateUpdate callback writes.
	/// </summary>
	private void Cleanup() {
		string search = "screenshot*";
		string[] files = System.IO.Directory.GetFiles(Application.persistentDataPath, search);
		foreach (string file in files) {
			Debug.Log(file + " will be deleted");
			System.IO.File.Delete(file);
		}
	}

    public void Capture() {
        if (!finishedProcessing) {
            return;
        }

	    Cleanup();
        // Cleared because Cleanup has just deleted the file it named; the callback sets it again
        // once the new PNG is written.
        currentDestination = null;

        // The previous texture was created by CombineTextureCoroutine and belongs to this
        // component, so it is destroyed before a new one replaces it.
        if (image.texture != null) {
            Destroy(image.texture);
            image.texture = null;
        }

        // The blank card starts tilted 20 degrees and 500 units toward the camera; the sequence
        // below brings it to z 0 and zero rotation over 0.5 s while the flash fades out.
        blankImage.transform.localEulerAngles = new Vector3(0, 0, 20);

        buttonCanvasGroup.interactable = false;
        buttonCanvasGroup.alpha = 0f;

        // Stops the fade-in and endless glow loop left from the last shot so they cannot overwrite
        // the alpha reset here.
        image.DOKill();
        image.color = new Color(1f, 1f, 1f, 0);

        takeHiResShot = true;
        finishedProcessing = false;

        glow.DOKill();
        glow.color = new Color(1f, 1f, 1f, 0);

        group.alpha = 1f;

        flash.color = Color.white;
        blankImage.rectTransform.anchoredPosition3D = new Vector3(0f, 200f, -500f);
        group.gameObject.SetActive(true);
        Sequence sequence = DOTween.Sequence();
        sequence.Append(flash.DOFade(0f, 0.5f)).Join(blankImage.rectTransform.DOAnchorPos3D(new Vector3(0f, 200f, 0f), 0.5f)).Join(blankImage.rectTransform.DOLocalRotate(Vector3.zero, 0.5f));
    }

    public void ClosePanel() {
        group.DOFade(0f, 0.5f).OnComplete(delegate {
            group.gameObject.SetActive(false);
        });
    }

    private void ShowImage() {
    }

    /// <summary>
    /// Only sets the flag, without Capture's panel reset or file cleanup; the render itself happens
    /// in LateUpdate.
    /// </summary>
    public void TakeHiResShot() {
        takeHiResShot = true;
    }

    private void LateUpdate() {
        if (Input.GetKeyDown(KeyCode.Y)) { Capture(); }

        if (Input.GetKeyDown(KeyCode.U)) { Cleanup(); }

        takeHiResShot |= Input.GetKeyDown("k");

        if (takeHiResShot) {
            cam.gameObject.SetActive(true);
            RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
            cam.targetTexture = rt;
            Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
            cam.Render();
            RenderTexture.active = rt;
            // Copies the cropSize region to 10 px from the left and 10 px below the top of the
            // texture, because texture rows count from the bottom; a crop height of 3000 with
            // resHeight 3300 gives destination y 290.
            screenShot.ReadPixels(cropSize, 10, resHeight - (int) cropSize.height - 10);

            takeHiResShot = false;
            StartCoroutine( CombineTextureCoroutine(screenShot, frame, delegate(Texture2D x) {
                // The camera target and the active render texture are released before rt is
                // destroyed.
                cam.targetTexture = null;
                RenderTexture.active = null;
                Destroy(rt);
                Destroy(screenShot);
                byte[] bytes = x.EncodeToPNG();
                currentDestination = System.IO.Path.Combine(Application.persistentDataPath, "screenshot_" + DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
                System.IO.File.WriteAllBytes(currentDestination, bytes);
                Debug.Log(String.Format("Took screenshot to: {0}", currentDestination));
                cam.gameObject.SetActive(false);
                image.texture = x;
                image.DOFade(1f, 0.5f);
                // The glow fades to 0.25 after 0.2 s and then swings between 0.25 and 0.1 until
                // the next Capture kills it.
                glow.DOFade(0.25f, 0.5f).SetDelay(0.2f).OnComplete( delegate {
                    glow.DOFade(0.1f, 0.5f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
                });
                buttonCanvasGroup.DOFade(1f, 0.2f).SetDelay(0.3f).OnComplete( delegate {
                    buttonCanvasGroup.interactable = true;
                });
                finishedProcessing = true;
            }));
        }
    }

    /// <summary>
    /// Blends aToCopyTexture over aBaseTexture pixel by pixel using the same index for both, so the
    /// frame texture is expected to have the same width and height as the base.
    /// </summary>
    private IEnumerator CombineTextureCoroutine( Texture2D aBaseTexture, Texture2D aToCopyTexture, Action<Texture2D> callback ) {
        int aWidth = aBaseTexture.width;
        int aHeight = aBaseTexture.height;

		Texture2D aReturnTexture = new Texture2D(aWidth, aHeight, TextureFormat.RGBA32, false);
        Color[] aBaseTexturePixels = aBaseTexture.GetPixels();
        Color[] aCopyTexturePixels = aToCopyTexture.GetPixels();
        Color[] aColorList = new Color[aBaseTexturePixels.Length];
        int aPixelLength = aBaseTexturePixels.Length;

        // Sets the loop to yield about 60 times: 2550 x 3300 gives 2550 * 55 = 140250 pixels per
        // step, so 60 steps cover all 8415000 pixels.
        int frameWindowSize = (int)(aWidth * (aHeight / 60f));

        for (int aPixelCount = 0; aPixelCount < aPixelLength; aPixelCount++) {
            // The frame's alpha picks the color: an opaque frame pixel replaces the shot, a
            // transparent one keeps it; the result alpha is the larger of the two.
            aColorList[aPixelCount] = Color.Lerp(aBaseTexturePixels[aPixelCount], aCopyTexturePixels[aPixelCount], aCopyTexturePixels[aPixelCount].a);
            aColorList[aPixelCount].a = Mathf.Max(aBaseTexturePixels[aPixelCount].a, aCopyTexturePixels[aPixelCount].a);

            if (aPixelCount % frameWindowSize == 0) {
                Debug.Log("Processing " + (aPixelCount * 100f / aPixelLength) + "%");
                yield return new WaitForEndOfFrame();
            }
        }

        aReturnTexture.SetPixels(aColorList);
        aReturnTexture.Apply(false);

        callback ?.Invoke(aReturnTexture);
        yield break;
    }

    /// <summary>
    /// Builds an Android ACTION_SEND intent carrying the saved PNG as a file URI plus a text extra,
    /// and starts it from Unity's current activity.
    /// </summary>
    public void Share() {
	    if (finishedProcessing) {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://"+currentDestination);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
            intentObject.Call<AndroidJavaObject>("setType", "image/png");
            string message = "Here's my Candy King! Get yours now! http://get.example/app";
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), message);
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("startActivity", intentObject);
        }
    }

    void OnApplicationQuit() {
        Cleanup();
    }
}
