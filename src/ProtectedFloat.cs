/*
 * Holds a float of the player's data (stamina).
 */
using UnityEngine;

[System.Serializable]
public class ProtectedFloat
{
    /// <summary>
    /// Unity serializes this private field because of SerializeField, and get and set read and
    /// write it unchanged.
    /// </summary>
    [SerializeField] private float value;

    public ProtectedFloat(float value)
    {
        this.value = value;
    }

    public float get()
    {
        return value;
    }

    public void set(float value)
    {
        this.value = value;
    }

    public override string ToString()
    {
        // Formatting follows the current culture, so the decimal separator may be a comma.
        return value.ToString();
    }
}
