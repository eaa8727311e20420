/*
 * Each PrimaryMove fires one pooled bullet and turns the aim by 10 degrees, so repeated calls
 * trace a single spiral.
 */
using UnityEngine;

public class Spiral : Move
{
    float angle;
    public override void PrimaryMove()
    {
        float bulletDirX = transform.position.x + Mathf.Sin((angle * Mathf.PI) / 180);
        float bulletDirY = transform.position.y + Mathf.Cos((angle * Mathf.PI) / 180);

        Vector2 bulletMoveDirection = (new Vector3(bulletDirX, bulletDirY, 0) - transform.position).normalized;

        GameObject bullet = ObjectPool.instance.GetObject(objectToGet);

        bullet.transform.position = transform.position;
        bullet.transform.rotation = transform.rotation;
        bullet.SetActive(true);
        bullet.GetComponent<Bullet>().SetMoveDirection(bulletMoveDirection);
        // The angle is never wrapped, but sine and cosine repeat every 360 degrees, so the pattern
        // repeats every 36 calls.
        angle += 10;
    }
}
