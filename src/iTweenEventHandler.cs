using System;
using UnityEngine;

/// <summary>
/// iTween event handler component that allows Action delegates to be invoked.
/// </summary>
public class iTweenEventHandler : MonoBehaviour
{
    public Action<Vector2> OnUpdateMoveDelegate { get; set; }
    /// <summary>
    /// Receives iTween's per-frame move value; does nothing when no delegate is set.
    /// </summary>
    public void OnUpdateMove(Vector2 value)
    {
        if (OnUpdateMoveDelegate != null)
        {
            OnUpdateMoveDelegate(value);
        }
    }

    /// <summary>
    /// Invokes the delegate assigned to the OnCompleteDelegate property.
    /// </summary>
    public Action OnCompleteDelegate { get; set; }
    /// <summary>
    /// Called by iTween when the tween ends; does nothing if unset.
    /// </summary>
    public void OnComplete()
    {
        if (OnCompleteDelegate != null)
        {
            OnCompleteDelegate();
        }
    }
}
