/*
 * Reads input each frame into a horizontal speed, a jump flag and a crouch flag, updates the Speed
 * animator parameter, and passes these to controller.Move. OnLanding and OnCrouching only set
 * animator bools.
 */
using TMPro;
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public CharacterController2D controller;
    public Animator animator;
    public float runSpeed = 40f;

    public float horizontalMove = 0f;
	private float verticalMove = 0f;
	public bool jump = false;
	private bool crouch = false;


    // Update is called once per frame
    void Update()
    {
        horizontalMove = Input.GetAxisRaw("Horizontal") * runSpeed;
		verticalMove = Input.GetAxisRaw("Vertical");

        animator.SetFloat("Speed", Mathf.Abs(horizontalMove));

		if (Input.GetButtonDown("Jump"))
		{
			jump = true;
		}

		// Crouch holds while the button is down or the stick is pushed at least 0.75 down.
		if (Input.GetButton("Crouch") || verticalMove <= -0.75)
		{
			crouch = true;
		} else if (Input.GetButtonUp("Crouch") || verticalMove > -0.75)
		{
			crouch = false;
		}

        // Move our character
        controller.Move(horizontalMove * Time.fixedDeltaTime, crouch, jump);
        // Clearing the flag right after Move means each press reaches Move only once.
        jump = false;
    }

	public void OnLanding()
	{
		animator.SetBool("IsJumping", false);
	}

	public void OnCrouching(bool isCrouching)
	{
		animator.SetBool("IsCrouching", isCrouching);
	}

	void FixedUpdate()
    {
    }
}
