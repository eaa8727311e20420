/*
 * Each PrimaryMove fires two pooled bullets in opposite directions and turns the pair by 10
 * degrees, so repeated calls trace a two-armed spiral.
 */
using UnityEngine;

public class DoubleSpiral : Move
{
    float angle;
    Vector2 bulletMoveDirection;

    public override void PrimaryMove()
    {
        for (int i = 0; i <= 1; i++)
        {
            // Sine for x and cosine for y make angle 0 point up and angle 90 point right; the
            // second bullet adds 180, so at angle 30 the pair goes out at 30 and 210 degrees.
            float bulletDirX = transform.position.x + Mathf.Sin(((angle + 180 * i) * Mathf.PI) / 180);
            float bulletDirY = transform.position.y + Mathf.Cos(((angle + 180 * i) * Mathf.PI) / 180);

            Vector2 bulletMoveDirection = (new Vector3(bulletDirX, bulletDirY, 0) - transform.position).normalized;

            GameObject bullet = ObjectPool.instance.GetObject(objectToGet);

            bullet.transform.position = transform.position;
            bullet.transform.rotation = transform.rotation;
            bullet.SetActive(true);
            bullet.GetComponent<Bullet>().SetMoveDirection(bulletMoveDirection);
        }
        angle += 10;
        // After 36 calls the angle reaches 360 and wraps back to 0.
        if (angle >= 360)
        {
            angle = 0;
        }
    }
}
