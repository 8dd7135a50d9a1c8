/*
 * The transmute screen's two modes; UITransmute stores the name, so ToString must read "Normal".
 */
public enum HandlerModeTransmute
{
    Normal,
    Advance
}
