/*
 * When the tutorial chapter is 0, shows the teleport gate and moves the victory gate to a fixed
 * position; otherwise hides the teleport gate.
 */
using UnityEngine;

public class Map0Tutorial : MonoBehaviour
{
    public GameObject VictoryGate;
    public GameObject TeleportGate;

    // Use this for initialization
    void Start()
    {
        if(DataManager.Instance.TutorialChap == 0)
        {
            TeleportGate.SetActive(true);
            VictoryGate.transform.position = new Vector3(-1.8f, 62.28f, 0);
        }
        else
        {
            TeleportGate.SetActive(false);
        }
    }
}
