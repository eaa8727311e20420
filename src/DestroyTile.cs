using UnityEngine;
using UnityEngine.Tilemaps;

public class DestroyTile : MonoBehaviour
{
    public int tileDestroyAmount = 1;

    public string[] destroyableTiles;
    int layersToCheck;

    private int tileDestroyCounter = 0;
    // Built on waking, as a hitbox switched on inside a physics step meets its tile before Start.
    void Awake()
    {
        layersToCheck = LayerMask.GetMask(destroyableTiles);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnEnable()
    {
        // Each enable starts a fresh count, so every activation may break tiles again.
        tileDestroyCounter = 0;
    }

    public void DestroySetAmountOfTiles(GameObject tile)
    {
        // At most tileDestroyAmount tiles break per activation.
        if (tileDestroyCounter < tileDestroyAmount)
        {
            // Only objects on the named layers count toward the limit.
            if (tile.IsInLayerMasks(layersToCheck))
            {
                tile.SetActive(false);
                Debug.Log("BYE BYE TILE!!! YOU GOT GROUNDPOUNDED!!!!!");
                 
                tileDestroyCounter++;
            }
        }
    }

    public void ResetTileDestroyCounter()
    {
        tileDestroyCounter = 0;
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        DestroySetAmountOfTiles(col.gameObject);
    }
}
