// The scenes' declarations: which root components each scene holds and which objects start hidden. Their other
// content is filled with placeholders by the engine stand-in.
using UnityEngine;

public static class Scenes
{
    static GameObject Root(string name, params System.Type[] components)
    {
        return EngineLoop.NewObject(name, null, components);
    }

    public static void Build(int index)
    {
        Root("SmartPool", typeof(SmartPool));
        Root("SoundController", typeof(SoundController));
        switch (index)
        {
            case 0:
                Root("DataManager", typeof(DataManager));
                Root("AssetBundleController", typeof(AssetBundleController));
                Root("LoadDataFromJson", typeof(LoadDataFromJson));
                Root("RequestData", typeof(RequestData));
                Root("GameManager", typeof(GameManager));
                Root("AdsManager", typeof(AdsManager));
                Root("UILogin", typeof(UILogin));
                break;
            case 1:
                Root("Fading", typeof(Fading));
                Root("UIMainMenu", typeof(UIMainMenu));
                break;
            case 2:
                Root("SmoothCamera2D", typeof(SmoothCamera2D));
                Root("UIGamePlayController", typeof(UIGamePlayController));
                Root("GamePlayController", typeof(GamePlayController));
                break;
        }
    }

    static void Hide(GameObject go) { go.SetActive(false); }

    public static void Built(int index)
    {
        switch (index)
        {
            case 0:
                var login = Object.FindObjectOfType<UILogin>();
                Hide(login.NetworkError);
                Hide(login.PanelLoading);
                // The data assets come from the config bundle (DataManager.LoadAsset); the loading screens' art is the scene's.
                var data = Object.FindObjectOfType<DataManager>();
                data.dataBossDefault = null;
                data.dataEnemyDefault = null;
                data.dataGameConfig = null;
                data.GamePlayResource = null;
                data.dataTutorial.SpritesLoading = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
                break;
        }
    }
}
