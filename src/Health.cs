using System.Collections;
using UnityEngine;

/// <summary>
/// Lives of a player or mob. A trigger contact with an object on a harmful layer takes one life and
/// makes it invincible for a while; when the lives run out it dies.
/// </summary>
public class Health : MonoBehaviour
{
    public int maxLivesNumber = 3;
    public int livesNumber;
    public Mob[] lives;

    public string[] harmfulLayers;
    public int layersToCheck;

    public bool isInvincible;
    public float invincibleTime = 1f;
    public int respawnTime = 1;

    public SpriteRenderer sr;
    public Rigidbody2D rb;
    public BoxCollider2D col;

    // Start, not Awake, since BossHealth declares its own Awake.
    void Start()
    {
        livesNumber = maxLivesNumber;
        layersToCheck = LayerMask.GetMask(harmfulLayers);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.IsInLayerMasks(layersToCheck) && !isInvincible && livesNumber > 0)
        {
            StartCoroutine(Invincible());
            SubtractLife(1);
        }
    }

    public virtual void SubtractLife(int amount)
    {
        livesNumber -= amount;
        if (livesNumber <= 0)
            StartCoroutine(Die(respawnTime));
    }

    public IEnumerator Invincible()
    {
        isInvincible = true;
        yield return new WaitForSeconds(invincibleTime);
        isInvincible = false;
    }

    /// <summary>
    /// Ends the lives, waits the given seconds, then switches the object off.
    /// </summary>
    public virtual IEnumerator Die(int seconds)
    {
        livesNumber = 0;
        yield return new WaitForSeconds(seconds);
        gameObject.SetActive(false);
    }
}
