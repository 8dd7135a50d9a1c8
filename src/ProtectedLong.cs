/*
 * Holds a long of the player's data (gold, diamonds, experience). set also takes the ints the
 * JSON readers pass; add changes the value by a delta.
 */
using UnityEngine;

[System.Serializable]
public class ProtectedLong
{
    [SerializeField] private long value;

    public ProtectedLong(long value)
    {
        this.value = value;
    }

    public long get()
    {
        return value;
    }

    public void set(long value)
    {
        this.value = value;
    }

    public void add(int value)
    {
        this.value += value;
    }

    public static implicit operator long(ProtectedLong protectedLong)
    {
        return protectedLong.value;
    }

    public override string ToString()
    {
        return value.ToString();
    }
}
