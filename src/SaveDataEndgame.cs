using UnityEngine;

/// <summary>
/// dung de luu tu management va ban len server
/// </summary>
public class SaveDataEndgame
{

    public int Level;
    public int Result;
    public int Gold;
    public string Items;
    public int Star;
    public string UserName;

    public bool isCampainGame;

    public SaveDataEndgame()
    {
        isCampainGame = true;
    }
}
