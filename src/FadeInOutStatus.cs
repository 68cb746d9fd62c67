/// <summary>
/// Enumerates seven fade in/out states, four of them tied to collisions.
/// </summary>
public enum FadeInOutStatus
{
    In,
    Out,
    InOut,
    In_OutAfterCollision,
    InAfterCollision,
    OutAfterCollision,
    InOutAfterCollision
}
