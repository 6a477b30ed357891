/// <summary>
/// A dango's colour. none comes first, so a slot that SendData leaves unset reads as none.
/// </summary>
public enum DangoColor
{
    none,
    red,
    white,
    green
}
