using UnityEngine;

/// <summary>
/// The HitboxManager that the player carries, with its five hitboxes.
/// </summary>
public class PlayerHitboxManager : HitboxManager
{
    public static PlayerHitboxManager instance;

    public GameObject topHitbox;
    public GameObject bottomHitbox;
    public GameObject slideHitbox;
    public GameObject uppercutHitbox;
    public GameObject sweepHitbox;

    void Awake()
    {
        instance = this;
    }

    public void ChangeTileDestroyAmount(GameObject hitbox, int amount)
    {
        hitbox.GetComponent<DestroyTile>().tileDestroyAmount = amount;
    }
}
