/*
 * Tracks a boss's lives as it is hit by objects on harmful layers, updating the shared health bar
 * and the emotion shown on each life, and marks the boss beaten and spawns the level exit when its
 * lives run out. Respawn hides the boss and stops its firing for respawnTime, then brings it back
 * as a kinematic body.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossHealth : Health
{
    AudioSyncFireBullets fb;
    AudioSyncCamShake cs;
    OpenDoorOnDeath openDoor;
    BossHealthBar healthBar;

    private void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
        fb = GetComponent<AudioSyncFireBullets>();
        rb = GetComponent<Rigidbody2D>();
        col = GetComponent<BoxCollider2D>();
        cs = GetComponent<AudioSyncCamShake>();
        healthBar = GetComponent<BossHealthBar>();
        openDoor = GetComponent<OpenDoorOnDeath>();
        layersToCheck = LayerMask.GetMask(harmfulLayers);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // A hit counts only from a harmful layer, outside the invincibility window and while lives
        // remain; the Invincible coroutine then guards against repeated hits.
        if (collision.gameObject.IsInLayerMasks(layersToCheck) && !isInvincible && livesNumber > 0)
        {
            if (livesNumber > 0)
            {
                StartCoroutine(Invincible());
                SubtractLife(1);
                healthBar.UpdateHealthBar();
                // The index is livesNumber as left by SubtractLife, so the slot updated is the one
                // at the new count.
                lives[livesNumber].SetEmotion(false, true);
            }
            // This is checked within the same hit, so the hit that takes the last life also sets
            // the mood to Happy, marks the boss beaten and spawns the exit.
            if (livesNumber <= 0)
            {
                GetComponent<Mob>().mood = "Happy";                
                GetComponent<Boss>().isBeaten = true;
                GetComponent<Boss>().SpawnExit();
            }
        }
    }

    void Die()
    {
        sr.enabled = false;
        fb.enabled = false;
        col.enabled = false;
        rb.bodyType = RigidbodyType2D.Static;
    }

    public void ResetLives()
    {
        
    }

    IEnumerator Respawn()
    {
        isInvincible = true;
        sr.enabled = false;
        fb.enabled = false;
        rb.bodyType = RigidbodyType2D.Static;
                
        yield return new WaitForSeconds(respawnTime);

        sr.enabled = true;
        fb.enabled = true;
        rb.bodyType = RigidbodyType2D.Kinematic;
        isInvincible = false;
        ResetLives();
    }
}
