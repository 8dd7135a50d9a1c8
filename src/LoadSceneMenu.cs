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
        AsyncOperation async = SceneManager.LoadSceneAsync(1);
        while(!async.isDone)
        {
            LoadingBar.SetActive(true);
            float progess = Mathf.Clamp01(async.progress / 0.9f);
            LoadingText.text = (progess * 100) + "%";
            slider.value = progess;
            yield return null;
        }
    }
}
