/// <summary>
/// Picks which axis pair or triple a random move uses, or None.
/// </summary>
public enum RandomMoveCoordinates
{
    None,
    XY,
    XZ,
    YZ,
    XYZ
}
