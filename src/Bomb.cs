/*
 * Switches on a bomb's hitboxes for a given time, then switches them and the bomb itself off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bomb : MonoBehaviour
{
    public GameObject[] hitboxes;

    public IEnumerator Explode(float _time)
    {
        float _timer = 0;
        
        while (_timer < _time)
        {
            foreach (GameObject hitbox in hitboxes)     
            {
                hitbox.SetActive(true);
                // The timer gains one frame's deltaTime per hitbox, since each hitbox step yields
                // a frame.
                _timer += Time.deltaTime;
                yield return null;
            }
        }
        
        foreach (GameObject hitbox in hitboxes)
        {
            hitbox.SetActive(false);
        }
        
        gameObject.SetActive(false);
    }
}
