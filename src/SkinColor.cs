/*
 * Skin colours of the legacy editor's sprites.
 */
public enum SkinColor
{
    White,
    Brown,
    Black,
    Red,
    BlackEbony,
    BrownMedium
}
