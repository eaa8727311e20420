/*
 * Destroys the object carrying it when RoomDestruction is called.
 */
using UnityEngine;

public class Room : MonoBehaviour
{
    public void RoomDestruction()
    {
        Destroy(gameObject);
    }
}
