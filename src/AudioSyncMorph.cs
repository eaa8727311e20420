/*
 * When a beat arrives after the object has been alive longer than enableAfterThisTime seconds, it
 * swaps itself for a pooled object named by objectToGet and then deactivates. The replacement
 * takes over its position, rotation and bullet direction. The morphed flag allows one swap per
 * enable, and the enable and disable handlers clear the flag and the timer, so a reused pooled
 * instance starts fresh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioSyncMorph : AudioSyncer
{
    private bool morphed;
    public string objectToGet;
    public float enableAfterThisTime = 1f;
    public AnimationManager animationManager;

    public float aliveTimer;
    private void OnDisable()
    {
        aliveTimer = 0;
    }

    private void OnEnable()
    {
        morphed = false;
    }

    void Start()
    {
        animationManager = GetComponent<AnimationManager>();    
    }
    private IEnumerator Morph()
    {
        if(!morphed)
        {
            GameObject replacement = ObjectPool.instance.GetObject(objectToGet);
            replacement.transform.position = transform.position;
            replacement.transform.rotation = transform.rotation;
            replacement.SetActive(true);
            // Both objects need a Bullet component, and the replacement continues along this
            // bullet's bulDir.
            replacement.GetComponent<Bullet>().SetMoveDirection(GetComponent<Bullet>().bulDir);
            m_isBeat = false;
            morphed = true;
            gameObject.SetActive(false);
        }
        yield return null;
    }
    

    public override void OnUpdate()
    {
        base.OnUpdate();
        // Counts seconds alive, so the default enableAfterThisTime morphs after a second.
        aliveTimer += Time.deltaTime;
    }
    public override void OnBeat()
    {
        if(aliveTimer > enableAfterThisTime)
        {
            StartCoroutine(Morph());
            aliveTimer = 0;
        }
        base.OnBeat();
    }
}
