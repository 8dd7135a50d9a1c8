/// <summary>
/// Concrete UnityEvent subclass with one int argument, so listeners receive an integer payload.
/// </summary>
public class ButttonIntEvent : UnityEngine.Events.UnityEvent<System.Int32>
{
}
