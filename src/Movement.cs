/*
 * Holds a move speed and a speed factor that starts at 1.
 */
using UnityEngine;

public class Movement : MonoBehaviour
{
    public float moveSpeed;
    public float speedFactor = 1f;
}
