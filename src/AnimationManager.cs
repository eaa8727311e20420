/*
 * Drives an Animator on the same object by setting named bool parameters, one setter per state.
 * Die flags death, waits a quarter second, then deactivates the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimationManager : MonoBehaviour
{
    [HideInInspector] public Animator animator;

    // Start is called before the first frame update
    void Start()
    {
        // This is assigned in Start, so the setters below need Start to have run before they are
        // called.
        animator = GetComponent<Animator>();
    }

    public void PlayHurtAnimation(bool isPlaying)
    {
        animator.SetBool("IsHurt", isPlaying);
    }

    public void PlayDeathAnimation(bool isPlaying)
    {
        animator.SetBool("IsDead", isPlaying);
    }
    
    public void PlayThrowAnimation(bool isPlaying)
    {
        animator.SetBool("IsThrowing", isPlaying);
    }

    public void PlayEquipAnimation(bool isPlaying)
    {
        animator.SetBool("IsEquipping", isPlaying);
    }

    public void PlayAttackAnimation(bool isPlaying)
    {
        animator.SetBool("IsAttacking", isPlaying);
    }

    public void PlayIdleAnimation(bool isPlaying)
    {
        animator.SetBool("IsIdle", isPlaying);
    }

    public IEnumerator Die()
    {
        animator.SetBool("IsDead", true);
        
        // Gives the death animation 0.25 seconds to play before the object is hidden.
        yield return new WaitForSeconds(.25f);

        gameObject.SetActive(false);
    }
}
