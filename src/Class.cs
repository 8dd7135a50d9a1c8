/*
 * Hero class filter of the transmute list; its name is compared with the items' class names.
 */
public enum Class
{
    All
}
