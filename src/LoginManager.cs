/*
 * Signs the device in to GameSparks, reads the game config (GET_CONFIG_GAME) into
 * AssetBundleController.srcOnline and starts the bundle download: the tutorial's on a first run
 * (TutorialChap 0), the normal one otherwise. A failure shows the login screen's network error,
 * whose button retries the step that failed.
 */
using GameSparks.Api.Requests;
using Newtonsoft.Json;
using SimpleJSON;
using UnityEngine;

public class LoginManager : MonoBehaviour
{
    private void Start()
    {
        DefaultLogin();
    }

    public void DefaultLogin()
    {
        new DeviceAuthenticationRequest().Send((response) =>
        {
            if (response.HasErrors)
            {
                Debug.LogError(response.Errors.JSON);
                UILogin.Instance.ShowNetworkError(UILogin.Instance.OntryToReLogin, true, "DISCONNECT");
                return;
            }
            // A linked account (2 Facebook, 3 Google, recorded by the settings) stays recorded.
            if (!PlayerPrefs.HasKey("PP_LOGIN"))
            {
                PlayerPrefs.SetInt("PP_LOGIN", 1);
            }
            FetchDataAsync();
        });
    }

    public void FetchDataAsync()
    {
        new LogEventRequest().SetEventKey("GET_CONFIG_GAME").SetEventAttribute("os", "ANDROID")
            .SetEventAttribute("version", "1.0.1").Send((response) =>
        {
            if (response.HasErrors)
            {
                Debug.LogError(response.Errors.JSON);
                UILogin.Instance.ShowNetworkError(UILogin.Instance.OntryToReFetchFireBase, true, "DISCONNECT");
                return;
            }
            string config = JSON.Parse(response.ScriptData.JSON)["ConfigGame"].ToString();
            AssetBundleController.Instance.srcOnline = JsonConvert.DeserializeObject<ServerResponseConfig>(config);
            DataManager.Instance.StoreLink = AssetBundleController.Instance.srcOnline.StoreLink;
            if (DataManager.Instance.TutorialChap == 0)
            {
                AssetBundleController.Instance.StartCoroutine(AssetBundleController.Instance.DownloadAssetBundleBeforeTutorial());
            }
            else
            {
                AssetBundleController.Instance.StartCoroutine(AssetBundleController.Instance.DownloadAssetBundle());
            }
        });
    }
}
