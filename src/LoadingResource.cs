/*
 * Asks the GameSparks backend for the game configuration when the component starts and prints the
 * returned fields to the Unity console. Start sends one LogEventRequest. Its callback reads the
 * ConfigGame object from the reply's script data on success, or logs a failure message.
 */
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using UnityEngine;

public class LoadingResource : MonoBehaviour
{
    private void Start()
    {
        GetConfigGame();
    }
    
    private void GetConfigGame()
    {
        Debug.Log("GetConfigGame");
        // The GET_CONFIG_GAME key goes out with fixed os and version attributes, and the delegate
        // runs when the reply arrives.
        new LogEventRequest().SetEventKey("GET_CONFIG_GAME").SetEventAttribute("os", "ANDROID").SetEventAttribute("version", "1.0.1").Send(delegate(LogEventResponse response)
        {
            if (!response.HasErrors)
            {
                Debug.Log("Recieved Player Data From GameSparks...");
                GSData data = response.ScriptData.GetGSData("ConfigGame");
                
                // Values are written with Debug.LogError, so they show as errors in the console
                // even on success.
                Debug.LogError("OS " + data.GetString("os"));
                Debug.LogError("version " + data.GetString("version"));
                Debug.LogError("languages " + data.GetString("languages"));
                Debug.LogError("assetsHeroLinks " + data.GetString("assetsHeroLinks"));
                Debug.LogError("assetsMapUrls " + data.GetString("assetsMapUrls"));
                Debug.LogError("assetsEnemyUrls " + data.GetString("assetsEnemyUrls"));
                Debug.LogError("assetsAstrologyUrls " + data.GetString("assetsAstrologyUrls"));
                Debug.LogError("assetsBossUrls " + data.GetString("assetsBossUrls"));
            }
            else
            {
                Debug.Log("Error Loading Game Config Data...");
            }
                
        });
    }
}
