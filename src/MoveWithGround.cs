/*
 * Makes an object ride sideways on whatever ground it stands on. Update records the ground object
 * under groundCheck and the current offset to it, and LateUpdate reapplies that horizontal offset,
 * so any sideways movement of the ground between the two calls is carried over.
 */
using UnityEngine;

public class MoveWithGround : MonoBehaviour
{
    [SerializeField] private LayerMask ground;

    const float groundRadius = .2f;

    [SerializeField] private Transform groundCheck;

    GameObject target;
    Vector3 offset;

    void Update()
    {
        Collider2D hit = Physics2D.OverlapCircle(groundCheck.position, groundRadius, ground);
        if (hit != null)
        {
            // If only the object's own collider is hit, the previous target and offset stay in
            // place.
            if (hit.gameObject != gameObject)
            {
                target = hit.gameObject;
                offset = transform.position - target.transform.position;
            }
        }
        else
        {
            target = null;
        }
    }

    void LateUpdate()
    {
        if (target != null)
        {
            // Only x follows the ground; y is left unchanged.
            transform.position = new Vector2(target.transform.position.x + offset.x, transform.position.y);
        }
    }
}
