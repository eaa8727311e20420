using UnityEngine;

/// <summary>
/// Declares no fields or behaviour beyond the empty Unity callbacks.
/// </summary>
public class Harm : MonoBehaviour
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
