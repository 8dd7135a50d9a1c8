/*
 * Loads the scene at build index 1 as soon as this object wakes, updating a bar, slider and
 * percentage text each frame until loading finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;
using Facebook.Unity;

public class LoadSceneMenu : MonoBehaviour
{
    public GameObject LoadingBar;
    public Text LoadingText;
    public Slider slider;

    private void Awake()
    {
        StartCoroutine(LoadsceneMenu());
    }

    IEnumerator LoadsceneMenu()
    {
        AsyncOperation loading = SceneManager.LoadSceneAsync(1);
        while(!loading.isDone)
        {
            LoadingBar.SetActive(true);
            // Async progress stops at 0.9 until activation, so it is rescaled: 0.45 becomes 0.5,
            // shown as 50%.
            float progess = Mathf.Clamp01(loading.progress / 0.9f);
            LoadingText.text = (progess * 100) + "%";
            slider.value = progess;
            yield return null;
        }
    }
}
