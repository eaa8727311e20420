using UnityEngine;
using UnityEngine.InputSystem;

public class CursorController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Raw axis values from -1 to 1 span the screen, so a centred stick puts the cursor mid-screen.
        Mouse.current.WarpCursorPosition(new Vector2((Input.GetAxisRaw("Horizontal") + 1) / 2 * Screen.width, (Input.GetAxisRaw("Vertical") + 1) / 2 * Screen.height));
    }
}
