using UnityEngine;

public class CameraLane : MonoBehaviour
{
    //The skyscape lanes here
    public int lane = 1; // 1 is the floor of the skyscape. 2 is the second floor of the skyscape 3 is the lowest of the skyscape
    
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Lane 1 sets camera height to 8, lane 2 to -12, lane 3 to -32; any other lane keeps the
    /// current height.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            if (lane == 1)
           {
                col.gameObject.GetComponent<CameraController2D>().camHeight = 8;
            }
            else if (lane == 2)
            {
                col.gameObject.GetComponent<CameraController2D>().camHeight = -12;
            }
            else if (lane == 3)
            {
                col.gameObject.GetComponent<CameraController2D>().camHeight = -32;
            }

            // Bounds keep their x but take the new height; for example, a left bound of (-5, 8)
            // becomes (-5, -12) on entering lane 2.
            Vector2 _leftBoundPos = col.gameObject.GetComponent<CameraController2D>().leftBound;
            Vector2 _rightBoundPos = col.gameObject.GetComponent<CameraController2D>().rightBound;

            // Read back after the change, so an unknown lane reapplies the existing height.
            float _camHeight = col.gameObject.GetComponent<CameraController2D>().camHeight;

            col.gameObject.GetComponent<CameraController2D>().leftBound = new Vector2(_leftBoundPos.x, _camHeight);
            col.gameObject.GetComponent<CameraController2D>().rightBound = new Vector2(_rightBoundPos.x, _camHeight);
        }
    }
}
