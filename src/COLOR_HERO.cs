/*
 * A hero's colour grade, the server's "color" 0 to 5; the hero screens colour the name white,
 * green, blue, magenta, orange and red in this order.
 */
public enum COLOR_HERO
{
    NORMAL,
    GREEN,
    BLUE,
    SPURPLE,
    RED,
    PURPLE
}
