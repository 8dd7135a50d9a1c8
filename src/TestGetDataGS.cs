/*
 * Test harness for GameSparks events. On start it fetches the game configuration and logs its
 * fields. Its public click handlers each send one event (inventory, hero list, add hero) and print
 * the raw script-data JSON of the reply. Every request is a LogEventRequest whose callback
 * branches on HasErrors.
 */
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using UnityEngine;

public class TestGetDataGS : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        GetConfigGame();
    }


    private void GetConfigGame()
    {
        // This is the same request as LoadingResource sends, but only seven fields are logged, and
        // assetsBossUrls is not read here.
        new LogEventRequest().SetEventKey("GET_CONFIG_GAME").SetEventAttribute("os", "ANDROID").SetEventAttribute("version", "1.0.1").Send(delegate(LogEventResponse response)
        {
            if (!response.HasErrors)
            {
                Debug.Log("Recieved Player Data From GameSparks...");
                GSData data = response.ScriptData.GetGSData("ConfigGame");
                Debug.LogError("OS " + data.GetString("os"));
                Debug.LogError("version " + data.GetString("version"));
                Debug.LogError("languages " + data.GetString("languages"));
                Debug.LogError("assetsHeroLinks " + data.GetString("assetsHeroLinks"));
                Debug.LogError("assetsMapUrls " + data.GetString("assetsMapUrls"));
                Debug.LogError("assetsEnemyUrls " + data.GetString("assetsEnemyUrls"));
                Debug.LogError("assetsAstrologyUrls " + data.GetString("assetsAstrologyUrls"));
                
               
            }
            else
            {
                Debug.Log("Error Loading Game Config Data...");
            }
                
        });
    }


    public void InventoryBtnClick()
    {
        Debug.LogError("Invent");
        // The type attribute is always sent as Equipment.
        new LogEventRequest().SetEventKey("INVENTORY").SetEventAttribute("type", "Equipment").Send(delegate(LogEventResponse response)
        {
            if (!response.HasErrors)
            {
                Debug.Log("Recieved Player Data From GameSparks...");
                // ScriptData.JSON prints the whole script-data object as one string, rather than
                // picking fields as GetConfigGame does.
                Debug.LogError(response.ScriptData.JSON);

            }
            else
            {
                Debug.Log("Error Loading Inventory Data...");
            }
                
        });
    }

    public void HeroBtnClick()
    {
        
        Debug.LogError("Hero");
        // No attributes go with GET_HEROES, so the event key alone makes up the request.
        new LogEventRequest().SetEventKey("GET_HEROES").Send(delegate(LogEventResponse response)
         {
             if (!response.HasErrors)
             {
                 Debug.Log("Recieved Player Data From GameSparks...");
                 Debug.LogError(response.ScriptData.JSON);

             }
             else
             {
                 Debug.Log("Error Loading Hero Data...");
             }
                
         });
    }
    
    public void AddBtnClick()
    {
        // The shortCode is fixed to garen, so every click sends the same ADD_HERO request. Its
        // failure message is the same as in HeroBtnClick.
        new LogEventRequest().SetEventKey("ADD_HERO").SetEventAttribute("shortCode", "garen").Send(delegate(LogEventResponse response)
        {
            if (!response.HasErrors)
            {
                Debug.Log("Recieved Player Data From GameSparks...");
                Debug.LogError(response.ScriptData.JSON);

            }
            else
            {
                Debug.Log("Error Loading Hero Data...");
            }
                
        });
    }
    
    public void EquipBtnClick()
    {
        // Only logs; no request is sent.
        Debug.LogError("Equip");
    }
}
