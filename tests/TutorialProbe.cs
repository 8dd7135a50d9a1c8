using Xunit;
using UnityEngine;
using System.Linq;

public class TutorialProbe
{
    static void Log(string s) { System.IO.File.AppendAllText("/tmp/t16/log.txt", s + "\n"); }
    static void Dump(string tag) { Log("== " + tag + " scene " + EngineLoop.ActiveScene + " chap " + DataManager.Instance.TutorialChap); foreach (var l in GameHost.Screen()) if (l.Contains("uiTutorial") || l.Contains("hand") || l.StartsWith("text") && !l.Contains("UIMainMenu/txt")) Log(l); }
    static void Skip(int n) { for (int i = 0; i < n; i++) { GameHost.Wait(2); GameHost.Call("MainTutorial.OnSkipTextClick"); } }
    [Fact]
    public void Probe()
    {
        System.IO.File.WriteAllText("/tmp/t16/log.txt", "");
        Play.Start(1);
        try {
        GameHost.Wait(3);
        Dump("start");
        Skip(3);
        Dump("after text6");
        GameHost.Type("UIMainMenu/uiTutorial/uiChangeName/InputField", "Hero");
        GameHost.Tap("UIMainMenu/uiTutorial/uiChangeName/btnOk");
        GameHost.Wait(1);
        Dump("after name");
        Skip(4);
        Dump("after text7");
        GameHost.Tap("UIMainMenu/hand/uIButtonHand");
        GameHost.Wait(2);
        Dump("after hand camp");
        GameHost.Tap("UIMainMenu/hand/uIButtonHand");
        GameHost.Wait(2);
        Dump("after hand map1");
        GameHost.Tap("UIMainMenu/uiLevelDetail/BtnStart");
        EngineLoop.RunUntil(() => EngineLoop.ActiveScene == 2, 30);
        GameHost.Wait(3);
        Log("map " + GameManager.Instance.CurrentSelectedMap + " scene " + EngineLoop.ActiveScene);
        GamePlayController.Instance.StartCoroutine(GamePlayController.Instance.OnVictory());
        GameHost.Wait(8);
        Dump("victory");
        foreach (var l in GameHost.Screen()) if (l.Contains("UIEndGame") && l.StartsWith("button")) Log(l);
        GameHost.Tap("UIGamePlayController/UIEndGame/UILevelUp/btnLevelUpOk");
        GameHost.Wait(5);
        Dump("victory2");
        foreach (var l in GameHost.Screen()) if (l.StartsWith("button") && !l.Contains("UIEndGame/UILevelUp")) Log(l);
        GameHost.Tap("UIGamePlayController/BtnHome");
        EngineLoop.RunUntil(() => EngineLoop.ActiveScene == 1, 30);
        GameHost.Wait(3);
        Dump("home");
        } catch (System.Exception e) { Log(e.ToString()); }
    }
}
