using UnityEngine;

/// <summary>
/// Has no behaviour. The ground pound runs in CharacterController2D.GroundPound.
/// </summary>
public class GroundPound : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
