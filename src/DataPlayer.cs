/*
 * ScriptableObject asset, creatable from the asset menu, wrapping one PlayerDataModel.
 */
using UnityEngine;

[CreateAssetMenuAttribute]
public class DataPlayer : ScriptableObject
{

    #region PLAYER DATA
    public PlayerDataModel PlayerData;
    #endregion

}
