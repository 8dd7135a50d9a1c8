/*
 * Persistent game state across scenes: the map chosen in the campaign and whether the menu is
 * entered back from a level. The player's figures are read through DataManager.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public int CurrentSelectedMap { get; set; }

    public bool IsBackFromGamePlay { get; set; }

    public long gold { get { return DataManager.Instance.GetPlayerGold(); } }

    public long Diamond { get { return DataManager.Instance.GetPlayerDiamond(); } }

    public int PlayerLevel { get { return DataManager.Instance.GetPlayerLevel(); } }

    public string PlayerName { get { return DataManager.Instance.GetPlayerName(); } }

    public Sprite PlayerAvatar { get { return DataManager.Instance.GetPlayerAvatar(); } }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void OnLevelUpPlayer()
    {
        Debug.Log("Level up: " + PlayerLevel);
    }
}
