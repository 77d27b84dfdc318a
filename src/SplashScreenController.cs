/*
 * Plays the splash video from StreamingAssets and loads build index 1 in the background with
 * activation held back. After fadeTimer seconds the screen fades to black, and one second later
 * the loading panel appears. The coroutine fills the progress bar. Once loading reaches 0.9, the
 * new scene activates when the video ends, or earlier on input after inputTimer seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using Random = UnityEngine.Random;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Video;

public class SplashScreenController : MonoBehaviour
{
    public Image fade;
    public float fadeTimer = 6;

    public float inputTimer = 2;

    private VideoPlayer videoPlayer;
    private bool canLoad;
    private bool logoFinish;

    public string videoFileName;

    public GameObject loadingPanel;
    public Image imageFill;

    void Start()
    {
        videoPlayer = GetComponent<VideoPlayer>();
        string videoPath = Path.Combine(Application.streamingAssetsPath, videoFileName);
        videoPlayer.url = videoPath;
        videoPlayer.Play();
        // loopPointReached fires when playback reaches the end, marking the logo as finished.
        videoPlayer.loopPointReached += NextScene;
        Invoke("Fade", fadeTimer);
        StartCoroutine(LoadScene());
    }

    private void NextScene(VideoPlayer vp)
    {
        logoFinish = true;
    }

    void Fade()
    {
        fade.DOFade(1, 1);
        // Waits for the one-second fade to end before showing the loading panel.
        Invoke("LoadingPanel", 1);
    }

    void LoadingPanel()
    {
        loadingPanel.SetActive(true);
    }

    IEnumerator LoadScene()
    {
        // Waits one frame before the load starts.
        yield return null;
        AsyncOperation asyncOperation = SceneManager.LoadSceneAsync(1);
        // With activation held, Unity's progress stops at 0.9 and isDone stays false until
        // activation is allowed, so the loop below keeps running.
        asyncOperation.allowSceneActivation = false;
        Debug.Log("Pro :" + asyncOperation.progress);

        while (!asyncOperation.isDone)
        {
            // Rescales 0 to 0.9 into 0 to 1; for example, progress 0.45 fills the bar halfway.
            float progress = Mathf.Clamp01(asyncOperation.progress / .9f);
            imageFill.fillAmount = progress;

            if (asyncOperation.progress >= 0.9f)
            {
                print("Scene Loaded");

                if (SetMobile.isMobile)
                {
                    // A touch or key press skips the video only once canLoad is set; the video's
                    // end alone is always enough.
                    if (Input.touchCount > 0 && canLoad)
                    {
                        asyncOperation.allowSceneActivation = true;
                    }
                    else if (logoFinish == true)
                    {
                        asyncOperation.allowSceneActivation = true;
                    }
                }
                else
                {
                    if (Input.anyKey && canLoad)
                    {
                        asyncOperation.allowSceneActivation = true;
                    }
                    else if (logoFinish == true)
                    {
                        asyncOperation.allowSceneActivation = true;
                    }
                }


            }
            yield return null;
        }
    }
    void Update()
    {
        inputTimer -= Time.deltaTime;

        // canLoad is set once, after inputTimer seconds (2 by default), so early input cannot skip
        // the splash.
        if (inputTimer <= 0 && canLoad == false)
        {
            canLoad = true;
        }

    }
}
