using UnityEngine;

public class ChangeMobMood : MonoBehaviour
{
    //calm - starts doing things
    //hurl - starts angered
    //scream - starts scared

    public string[] harmfulLayers;
    public int layersToCheck;


    // Start is called before the first frame update
    void Start()
    {
        // Converts the layer names into one bitmask for the contact check.
        layersToCheck = LayerMask.GetMask(harmfulLayers);
    }

    private void OnDisable()
    {
        // A mood change lasts only while this object is enabled; disabling clears the parent's
        // flag.
        transform.parent.GetComponent<AudioSyncPlayer>().changedMood = false;
    }

    private void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.IsInLayerMasks(layersToCheck))
        {
            // Requires the parent to carry an AudioSyncPlayer.
            transform.parent.GetComponent<AudioSyncPlayer>().changedMood = true; 
        }
    }
}
