/*
 * On every beat detected by AudioSyncer, takes a mob from MobSpawnPool, moves it to this object's
 * position and activates it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioSyncSpawn : AudioSyncer
{
    IEnumerator Spawn()
    {
        GameObject toSpawn = MobSpawnPool.instance.GetMob();
        toSpawn.transform.position = transform.position;
        toSpawn.SetActive(true);
        yield return null;
    } 

    public override void OnUpdate()
    {
        base.OnUpdate();
        if (m_isBeat) return;
    }

    public override void OnBeat()
    {
        base.OnBeat();
        // Stopping by name first ends any earlier Spawn still paused at its yield before a new one
        // starts.
        StopCoroutine("Spawn");
        StartCoroutine("Spawn");
    }
}
