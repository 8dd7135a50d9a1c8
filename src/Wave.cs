/*
 * Serializable spawn group: its camp units and a delay time.
 */
using UnityEngine;
[System.Serializable]
public class Wave
{
    public CampUnit[] unit;
    public float DelayTime;

}
