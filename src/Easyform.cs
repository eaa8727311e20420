/*
 * While the player is inside this trigger, collisions between the player's circle and box
 * colliders and this object's box collider are ignored, so the player passes through. Leaving the
 * trigger turns those collisions back on.
 */
using UnityEngine;

public class Easyform : MonoBehaviour
{
    public LayerMask steppers;
    public Trigger2D topTrig; // will be called "ground" for this physics shortcut.
    public Trigger2D botTrig; // will be walls
    
    public CircleCollider2D playerBottom;
    public BoxCollider2D playerTop;

    Component[] colliders;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            Debug.Log("AFPAEJFIAJFPAE");
            // Both player colliders are set, or the other one would still block.
            Physics2D.IgnoreCollision(col.gameObject.GetComponent<CircleCollider2D>(), GetComponent<BoxCollider2D>(), true);
            Physics2D.IgnoreCollision(col.gameObject.GetComponent<BoxCollider2D>(), GetComponent<BoxCollider2D>(), true);
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            // Undone on exit, since an ignored pair stays ignored until turned off.
            Physics2D.IgnoreCollision(col.gameObject.GetComponent<CircleCollider2D>(), GetComponent<BoxCollider2D>(), false);
            Physics2D.IgnoreCollision(col.gameObject.GetComponent<BoxCollider2D>(), GetComponent<BoxCollider2D>(), false);
        }
    }
}
