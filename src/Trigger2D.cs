using UnityEngine;

/// <summary>
/// Holds the collider now inside this trigger, null once it has left.
/// </summary>
public class Trigger2D : MonoBehaviour
{
    public Collider2D _col;

    private void OnTriggerEnter2D(Collider2D col)
    {
        _col = col;
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if (_col == col)
            _col = null;
    }
}
