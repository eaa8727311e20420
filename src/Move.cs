using UnityEngine;

/// <summary>
/// An enemy attack that AudioSyncMoveManager can pick on a beat.
/// </summary>
public abstract class Move : MonoBehaviour
{
    // The ObjectPool key of what the move fires.
    public string objectToGet;

    public abstract void PrimaryMove();
}
