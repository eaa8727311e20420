/*
 * Moves the boss back and forth along x between moveLimitLeft and moveLimitRight at a
 * frame-rate-independent speed.
 */
using UnityEngine;

public class BossMovement : Movement
{
    bool moveRight;
    public float moveLimitRight;
    public float moveLimitLeft;

    // Start is called before the first frame update
    void Start()
    {
        // Any moveSpeed set in the Inspector is replaced with 2 here.
        moveSpeed = 2;
        moveRight = true;
    }

    // Update is called once per frame
    void Update()
    {
        // The direction flips only once the position has passed a limit, so the boss can overshoot
        // by one frame's step before it turns.
        if (transform.position.x > moveLimitRight)
        {
            moveRight = false;
        }
        else if (transform.position.x < moveLimitLeft)
        {
            moveRight = true;
        }

        if (moveRight == true)
        {
            // With moveSpeed 2 and speedFactor 1 at 60 frames per second, each frame moves about
            // 0.033 units.
            transform.position = new Vector2(transform.position.x + moveSpeed * speedFactor * Time.deltaTime, transform.position.y);
        }
        else
        {
            transform.position = new Vector2(transform.position.x - moveSpeed * speedFactor * Time.deltaTime, transform.position.y);
        }
    }
}
