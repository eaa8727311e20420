/*
 * Provides a coroutine, run with StartCoroutine, that keeps a hitbox active for a set time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HitboxManager : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        
    }

    public IEnumerator ActivateHitbox(float _time, GameObject hitbox)
    {
        float _timer = 0f;

        while (_timer < _time)
        {
            // Reactivated each frame; a time of 0 or less only deactivates the hitbox.
            hitbox.SetActive(true);
            _timer += Time.deltaTime;

            yield return null;
        }
        hitbox.SetActive(false);
    }
}
