using UnityEngine;

/// <summary>
/// Fires one pooled bullet from this object toward the player on each beat.
/// </summary>
public class AudioSyncFireBullets : AudioSyncer
{
    public string objectToGet = "Bullet";

    public override void OnBeat()
    {
        base.OnBeat();
        Vector2 direction = (GameManager.instance.player.transform.position - transform.position).normalized;
        GameObject bullet = ObjectPool.instance.GetObject(objectToGet);
        bullet.transform.position = transform.position;
        bullet.SetActive(true);
        bullet.GetComponent<Bullet>().SetMoveDirection(direction);
        m_isBeat = false;
    }
}
