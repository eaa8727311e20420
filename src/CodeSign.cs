using UnityEngine;

/// <summary>
/// This has no behaviour; Unity still calls its empty Start and Update.
/// </summary>
public class CodeSign : MonoBehaviour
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
