/*
 * Holds an int of the player's data (level, rank, stars, chances, item level and sockets). Values
 * come in through set from server JSON and go out through get or the implicit conversion.
 */
using UnityEngine;

[System.Serializable]
public class ProtectedInteger
{
    [SerializeField] private int value;

    public ProtectedInteger(int value)
    {
        this.value = value;
    }

    public int get()
    {
        return value;
    }

    public void set(int value)
    {
        this.value = value;
    }

    public static implicit operator int(ProtectedInteger protectedInteger)
    {
        return protectedInteger.value;
    }

    public override string ToString()
    {
        return value.ToString();
    }
}
