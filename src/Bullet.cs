/*
 * Moves a bullet each physics step at a rate scaled by the current clip loudness. It hands the
 * bullet to its AnimationManager's Die coroutine when it touches a wall layer or its lifetime runs
 * out.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public float moveSpeed = 5f;
    
    public float liveTime = 3f;

    bool active = true;

    Vector2 moveDirection;
    
    public LayerMask m_WhatIsWall;

    private bool collided = false;

    public Vector2 secretVector;

    public Move followingMove;
    [HideInInspector]
    public Vector2 bulDir;


    void OnEnable()
    {
        active = true;
        Invoke("Destroy", liveTime);
    }

    void FixedUpdate()
    {
        secretVector = moveDirection * AudioLoudnessTester.instance.clipLoudness * Time.deltaTime;
        if (active)
        {
            // Loudness multiplies the step, so a silent clip leaves the bullet standing still.
            transform.Translate(moveDirection * AudioLoudnessTester.instance.clipLoudness * Time.deltaTime);
        }
        
        collided = Physics2D.OverlapCircle(new Vector2(gameObject.transform.position.x, gameObject.transform.position.y), 0.25f, m_WhatIsWall);  

        if (collided == true && active)
        {
            GetComponent<AnimationManager>().StartCoroutine("Die");

            // Cleared so Die starts only once and the bullet stops moving.
            active = false;
        }
    }

    public void SetMoveDirection(Vector2 dir)
    {
        moveDirection = dir;
        bulDir = dir;
    }

    void Destroy()
    {
        GetComponent<AnimationManager>().StartCoroutine("Die");
    }

    void OnDisable()
    {
        // Drops the pending lifetime call, so a re-enabled bullet starts a fresh liveTime count in
        // OnEnable.
        CancelInvoke();
    }
}
