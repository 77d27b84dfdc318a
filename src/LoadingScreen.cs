/*
 * Loads a scene by build index asynchronously while showing a panel whose image fill tracks the
 * load progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingScreen : MonoBehaviour
{
    public GameObject loadingPanel;
    public Image imageFilling;

    public void LoadScene(int scene)
    {
        StartCoroutine(LoadSceneAsync(scene));
    }

    IEnumerator LoadSceneAsync(int scene)
    {
        AsyncOperation operantion = SceneManager.LoadSceneAsync(scene);

        loadingPanel.SetActive(true);

        while (!operantion.isDone)
        {
            // Unity reports load progress only up to 0.9, so dividing by 0.9 maps it onto 0 to 1;
            // for example, a progress of 0.45 fills the image halfway.
            float progressValue = Mathf.Clamp01(operantion.progress / 0.9f);
            imageFilling.fillAmount = progressValue;

            yield return null;
        }
    }

}
