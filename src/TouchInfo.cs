/// <summary>
/// タッチの状態。Began to Canceled line up with TouchPhase, so TapTrigger can cast the phase;
/// None means no touch.
/// </summary>
public enum TouchInfo
{
    None = -1,
    Began = 0,
    Moved = 1,
    Stationary = 2,
    Ended = 3,
    Canceled = 4,
}
