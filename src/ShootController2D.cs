/*
 * Fires a ring of player bullets from this object's position, each taken from PlayerBulletPool and
 * spaced evenly by angle.
 */
using UnityEngine;

/// <summary>
/// Fires the player's pattern: a ring of bulletsAmount bullets from PlayerBulletPool.
/// </summary>
public class ShootController2D : MonoBehaviour
{
    public static ShootController2D instance;
    public int bulletsAmount = 8;

    void Awake()
    {
        instance = this;
    }

    public void PatternShoot()
    {
        for (int i = 0; i < bulletsAmount; i++)
        {
            // The angle is measured clockwise from straight up. With 8 bullets, i = 2 gives 90°,
            // so (sin, cos) is (1, 0), pointing right.
            float angle = i * 360f / bulletsAmount * Mathf.Deg2Rad;
            GameObject bullet = PlayerBulletPool.instance.GetBullet();
            bullet.transform.position = transform.position;
            bullet.GetComponent<Bullet>().SetMoveDirection(new Vector2(Mathf.Sin(angle), Mathf.Cos(angle)));
            bullet.SetActive(true);
        }
    }
}
