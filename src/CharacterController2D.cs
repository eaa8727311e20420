using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Drives the player body from the input that PlayerMovement passes to Move each frame. FixedUpdate
/// refreshes ground and wall contact and caps the fall speed.
/// </summary>
public class CharacterController2D : MonoBehaviour
{
	[SerializeField] public float m_JumpForce; //Amount of force added when the player jumps.
	[SerializeField] public float m_NormalJumpForce;
	[SerializeField] public float m_BigJumpForce;
	[SerializeField] public float m_SlideForce;
	[SerializeField] [Range(0, 1f)] private float m_CrouchSpeed = .36f; //Amount of maxSpeed applied to crouching movement. 1 = 100%
	[SerializeField] private float m_WallSlideSpeed = 100;
	[SerializeField] private float maxFallSpeed = 10; //Maximum falling speed.
	[SerializeField] [Range(0, .3f)] private float m_MovementSmoothing = .05f; //How much to smooth out the movement
	[SerializeField] private bool m_AirControl = false; //Whether or not a player can steer while jumping;
	[SerializeField] private LayerMask m_WhatIsGround; //A mask determining what is ground to the character
	[SerializeField] private LayerMask m_WhatIsWall; //A mask determining what is a wall to the character
	[SerializeField] private Transform m_GroundCheck; //A position marking where to check if the player is grounded.
	[SerializeField] private Transform m_CeilingCheck; //A position marking where to check for ceilings
	[SerializeField] private Transform m_WallCheck; //A position marking where to check for walls
	[SerializeField] private Collider2D m_CrouchDisableCollider; //A collider that will be disabled when crouching

	const float k_GroundedRadius = .2f; //Radius of the overlap circle to determine if grounded
	public bool m_Grounded; //Whether or not the player is grounded.
	const float k_CeilingRadius = .2f; //Radius of the overlap circle to determine if the player hits a ceiling
	private Rigidbody2D m_Rigidbody2D;
	private bool m_FacingRight = true; //For determining which way the player is currently facing.
	private Vector3 m_Velocity = Vector3.zero;

    [Header("Events")]
	[Space]

	public UnityEvent OnLandEvent;
	public BoolEvent OnCrouchEvent;
	private bool m_wasCrouching = false;

	//Buffers
	public int jumpBufferFrames = 20;
    /// <summary>
    /// Counts calls to Move since a jump was asked for. A value below jumpBufferFrames means a jump
    /// is still buffered.
    /// </summary>
    public int jumpBufferTimer;
    public int coyoteFrames = 20;
    /// <summary>
    /// Counts calls to Move since the player last stood on ground or touched a wall. A jump is
    /// allowed while it stays below coyoteFrames.
    /// </summary>
    public int coyoteTimer;
	public int coyoteWallJumpFrames = 5;
	public int maxStickyWallTime = 20;
	public int stickyWallTimer;
	private bool toggledStickyWall;
	public bool jumpedOnce;

	//WallJump
	public bool m_WallCollided = false;
	public bool isTouchingLeft = false;
	public bool isTouchingRight = false;
	public bool m_wallJumping = false;
	/// <summary>
	/// Set to +1 for a wall on the left and -1 for a wall on the right. It is the x sign of the
	/// wall-jump push, away from the wall. It keeps its last value when no wall is touched.
	/// </summary>
	public int touchingLeftOrRight;
	private bool stickyWallOn = true;
	PlayerMovement playerMovement;

    public static CharacterController2D instance;
    public bool jumpedOnBeat;
    public bool groundPounded;
    public bool usedUppercut;
    public bool usedSlide;
	private void Awake()
	{
        instance = this;
        // Starts the buffer as already used up, so no jump is pending at spawn.
        jumpBufferTimer = jumpBufferFrames;
		m_Rigidbody2D = GetComponent<Rigidbody2D>();
		playerMovement = GetComponent<PlayerMovement>();
		if (OnLandEvent == null)
			OnLandEvent = new UnityEvent();

		if (OnCrouchEvent == null)
            OnCrouchEvent = new BoolEvent();

        // Jump resets the force to this value after every jump, so a larger force set elsewhere
        // lasts for one jump only.
        m_JumpForce = m_NormalJumpForce;
    }

    private void FixedUpdate()
	{
		// Kept so OnLandEvent fires only on the change from air to ground.
		bool wasGrounded = m_Grounded;
		m_Grounded = false;

        // Caps the fall, e.g. maxFallSpeed 10 turns y -14 into -10. This also limits a ground
        // pound on the next physics step.
        if (m_Rigidbody2D.velocity.y < -maxFallSpeed)
        {
            m_Rigidbody2D.velocity = new Vector3(m_Rigidbody2D.velocity.x, -maxFallSpeed);
        }

        // The player is grounded if a circlecast to the groundcheck position hits anything designated as ground
        Collider2D[] colliders = Physics2D.OverlapCircleAll(m_GroundCheck.position, k_GroundedRadius, m_WhatIsGround);
		for (int i = 0; i < colliders.Length; i++)
		{
			// Ignores the player's own collider in case it sits on a ground layer.
			if (colliders[i].gameObject != gameObject)
			{
				m_Grounded = true;
				if (!wasGrounded)
					OnLandEvent.Invoke();
			}
		}

        //If touching wall
        isTouchingLeft = Physics2D.OverlapBox(new Vector2(gameObject.transform.position.x - 0.5f, gameObject.transform.position.y), new Vector2(0.2f, 0.2f), 0, m_WhatIsWall);
        isTouchingRight = Physics2D.OverlapBox(new Vector2(gameObject.transform.position.x + 0.5f, gameObject.transform.position.y), new Vector2(0.2f, 0.2f), 0, m_WhatIsWall);

        // If both sides touch, the left wall wins.
        if (isTouchingLeft)
            touchingLeftOrRight = 1;
        else if (isTouchingRight)
            touchingLeftOrRight = -1;

        if (isTouchingLeft || isTouchingRight)
        {
            // Slides only when exactly one side touches. Inside a shaft touching both walls, there
            // is no slide and no coyote reset.
            if (!isTouchingLeft || !isTouchingRight)
            {
                // Wall contact reopens the coyote jump in Move.
                coyoteTimer = 0;
                WallSlide();
            }
        }

        // Leaving all walls lets the next contact start the sticky timer again.
        if (!isTouchingLeft && !isTouchingRight)
        {
            stickyWallOn = false;
            toggledStickyWall = false;
        }
    }

    /// <summary>
    /// Runs once per Update. move is already scaled by fixedDeltaTime, and ×10 gives the target x
    /// speed. Example: runSpeed 40, full input, step 0.02 gives move 0.8 and a target of 8.
    /// </summary>
    public void Move(float move, bool crouch, bool jump)
	{
        // If not crouching and hitting a ceiling, drop off the wall
        if (!crouch)
        {
            // A ceiling hit while standing drops wall contact. Setting coyoteTimer to
            // coyoteWallJumpFrames (5) still leaves 15 frames of coyote jump with the default 20.
            if (Physics2D.OverlapCircle(m_CeilingCheck.position, k_CeilingRadius, m_WhatIsGround))
            {
                isTouchingLeft = false;
                isTouchingRight = false;
                coyoteTimer = coyoteWallJumpFrames;
            }
        }

		#region Movement
        //only control the player if grounded or airControl is turned on
        if (m_Grounded || m_AirControl)
		{
			//If crouching
			if (crouch && m_Grounded)
			{
				// The crouch event fires only when the state changes.
				if (!m_wasCrouching)
				{
					m_wasCrouching = true;
					OnCrouchEvent.Invoke(true);
				}

				//Reduce the speed by the crouchSpeed multiplier
				move *= m_CrouchSpeed;

				//Disable one of the colliders when crouching
				if (m_CrouchDisableCollider != null)
					m_CrouchDisableCollider.enabled = false;
			} 
			else if (m_wasCrouching)
			{
				m_wasCrouching = false;
				if (m_CrouchDisableCollider != null)
					m_CrouchDisableCollider.enabled = true;
				OnCrouchEvent.Invoke(false);
			}
            
			//Move the character by finding the target velocity
			Vector3 targetVelocity = new Vector2(move * 10f, m_Rigidbody2D.velocity.y);
			//And then smoothing it out and applying it to the character
			m_Rigidbody2D.velocity = Vector3.SmoothDamp(m_Rigidbody2D.velocity, targetVelocity, ref m_Velocity, m_MovementSmoothing);

			//If the input is moving the player right and the player is facing left...
			if (move > 0 && !m_FacingRight)
			{
				//... flip the player.
				Flip();
			}
			//Otherwise if the input is moving the player left and the player is facing right...
			else if (move < 0 && m_FacingRight)
			{
				//... flip the player.
				Flip();
			}
		}

		// Holding away from an airborne wall holds the player on it (x zeroed, slow fall) for up
		// to maxStickyWallTime calls.
		if (playerMovement.horizontalMove < 0 && isTouchingRight && !m_Grounded)
        {
            if (stickyWallTimer < maxStickyWallTime)
            {
				
				StickyWall();
			}
		}

		else if (playerMovement.horizontalMove > 0 && isTouchingLeft && !m_Grounded)
        {
			if (stickyWallTimer < maxStickyWallTime)
			{
				StickyWall();
			}
		}

		//Sticky wall jump time logic
		if (stickyWallTimer < maxStickyWallTime)
		{
			stickyWallTimer++;
		}

		bool userPressedOppositeButtonOfWallSide = (isTouchingRight && playerMovement.horizontalMove < 0) || (isTouchingLeft && playerMovement.horizontalMove > 0);
		if (Input.GetButtonDown("Jump") & userPressedOppositeButtonOfWallSide && !m_Grounded)
        {
			m_wallJumping = true;
			// The flag clears 0.08 s later. Until then the block below reapplies the wall-jump
			// velocity on every Move call.
			Invoke("SetWallJumpingToFalse", 0.08f);
		}
		//If touching a wall while a jump is buffered, you're still wall jumping
		if ((isTouchingLeft || isTouchingRight) && jumpBufferTimer < jumpBufferFrames)
        {
			m_wallJumping = true;
			Invoke("SetWallJumpingToFalse", 0.08f);
		}

		// Only the first call that holds away from a wall restarts the sticky timer. It runs again
		// after leaving walls, jumping or wall jumping.
		if (isTouchingLeft && playerMovement.horizontalMove > 0 && toggledStickyWall == false)
        {
			stickyWallOn = true;
			toggledStickyWall = true;
		}
		if (isTouchingRight && playerMovement.horizontalMove < 0 && toggledStickyWall == false)
        {
			stickyWallOn = true;
			toggledStickyWall = true;
		}

		if (stickyWallOn)
		{
			stickyWallTimer = 0;
			stickyWallOn = false;
		}

		// Ends sticking, ignores the wall for now, and pushes 20 units away from it at jump force.
		// It also uses up the buffered jump.
		if (m_wallJumping)
        {
			stickyWallTimer = maxStickyWallTime;
			isTouchingLeft = false;
			isTouchingRight = false;
			playerMovement.animator.SetBool("IsJumping", true);
			m_Rigidbody2D.velocity = new Vector2(20 * touchingLeftOrRight, m_JumpForce);
			jumpBufferTimer = jumpBufferFrames;
			coyoteTimer = coyoteWallJumpFrames;
		}
        #endregion

        if(jump)
            jumpBufferTimer = 0;
        if (!m_Grounded)
        {
            // A coyote jump is refused after a jump until coyoteTimer passes coyoteFrames, which
            // clears jumpedOnce.
            if (jump && coyoteTimer < coyoteFrames && !jumpedOnce)
            {
                // Setting m_Grounded here makes the grounded block below run in this same call. It
                // clears the air-action flags and uses up the buffer.
                m_Grounded = true;
                Jump();
            }
            if (Input.GetButtonDown("Special") && Input.GetAxisRaw("Vertical") < -0.25f)
            {
                GroundPound(false);
            }
        }

        // These Special checks are independent, so one press can fire several. Special with right
        // plus up triggers uppercut, slide and the uppercut hitbox.
        if (Input.GetButtonDown("Special") && Input.GetAxisRaw("Vertical") > 0.25f)
        {
            Uppercut();
        }

        if (Input.GetButtonDown("Special") && Input.GetAxisRaw("Horizontal") != 0)
        {
            Slide(false);
        }

        if (Input.GetButtonDown("Special") && Input.GetAxisRaw("Horizontal") != 0 && Input.GetAxisRaw("Vertical") > 0.25f)
        {
            PlayerHitboxManager.instance.StartCoroutine(PlayerHitboxManager.instance.ActivateHitbox(0.3f, PlayerHitboxManager.instance.uppercutHitbox));
        }
        if (Input.GetButtonDown("Special") && Input.GetAxisRaw("Horizontal") != 0 && Input.GetAxisRaw("Vertical") < -0.25f)
        {
            PlayerHitboxManager.instance.StartCoroutine(PlayerHitboxManager.instance.ActivateHitbox(0.3f, PlayerHitboxManager.instance.sweepHitbox));
        }

        // Ground restores air actions and takes a jump pressed now or buffered within
        // jumpBufferFrames.
        if (m_Grounded)
        {
            usedUppercut = false;
            usedSlide = false;
            groundPounded = false;
            coyoteTimer = 0;
            if (jump || jumpBufferTimer < jumpBufferFrames)
            {
                m_Grounded = true;
                Jump();
                jumpBufferTimer = jumpBufferFrames;
                coyoteTimer = coyoteFrames;
            }
        }

        // Both counters stop at frames+1. jumpedOnce clears only on the call after coyoteTimer
        // reaches that cap.
        if (jumpBufferTimer < jumpBufferFrames + 1)
        {
            jumpBufferTimer++;
        }

        if (coyoteTimer < coyoteFrames + 1)
        {
            coyoteTimer++;
        }
        else if (coyoteTimer > coyoteFrames)
        {
            jumpedOnce = false;
        }
    }

    /// <summary>
    /// Replaces only downward speed. Upward motion along a wall is left alone.
    /// </summary>
    void WallSlide()
    {
		if (m_Rigidbody2D.velocity.y < 0)
        {
            m_Rigidbody2D.velocity = new Vector2(m_Rigidbody2D.velocity.x, -m_WallSlideSpeed);
		}
	}

	/// <summary>
	/// Like WallSlide, but it also zeroes x so the player stays on the wall.
	/// </summary>
	void StickyWall()
    {
		if (m_Rigidbody2D.velocity.y < 0)
		{
			m_Rigidbody2D.velocity = new Vector2(0, -m_WallSlideSpeed);
		}
	}

	void ToggleStickyWall()
	{
		if (stickyWallOn)
		{
            stickyWallTimer = 0;
            stickyWallOn = false;
        }
	}

    /// <summary>
    /// Sets the top hitbox to break 1 tile, and BigJump sets it to 10. BigJump neither sets
    /// jumpedOnce nor resets m_JumpForce.
    /// </summary>
    public void Jump()
    {
        playerMovement.animator.SetBool("IsJumping", true);
        jumpedOnce = true;
        m_Rigidbody2D.velocity = new Vector2(m_Rigidbody2D.velocity.x, m_JumpForce);
        PlayerHitboxManager.instance.ChangeTileDestroyAmount(PlayerHitboxManager.instance.topHitbox, 1);
        toggledStickyWall = false;
        stickyWallOn = false;
        jumpedOnBeat = false;

        instance.m_JumpForce = instance.m_NormalJumpForce;
    }

    public void BigJump()
    {
        playerMovement.animator.SetBool("IsJumping", true);
        m_Rigidbody2D.velocity = new Vector2(m_Rigidbody2D.velocity.x, m_BigJumpForce);
        PlayerHitboxManager.instance.ChangeTileDestroyAmount(PlayerHitboxManager.instance.topHitbox, 10);
        toggledStickyWall = false;
        stickyWallOn = false;
        jumpedOnBeat = false;
    }

    public void GroundPound(bool usedOnBeat)
    {
        if(!m_Grounded && !groundPounded)
        {
            Debug.Log("GROUND POUND");
            m_Rigidbody2D.velocity = new Vector2(0, -m_JumpForce);
            PlayerHitboxManager.instance.StartCoroutine(PlayerHitboxManager.instance.ActivateHitbox(0.1f, PlayerHitboxManager.instance.bottomHitbox));
            groundPounded = true;
            if (usedOnBeat)
            {
                PlayerHitboxManager.instance.bottomHitbox.GetComponent<EmitOnContact>().canEmit = true;
                usedOnBeat = false;
            }
        }
    }

    public void Slide(bool usedOnBeat)
    {
        // On the ground there is no limit. In the air there is one slide until the grounded block
        // clears usedSlide.
        if ((!m_Grounded && !usedSlide) || m_Grounded)
        {
            // The sign of localScale.x, flipped by Flip, gives the facing direction. A scale other
            // than ±1 also scales the force.
            m_Rigidbody2D.velocity = new Vector2(gameObject.transform.localScale.x * m_SlideForce, m_Rigidbody2D.velocity.y);
            PlayerHitboxManager.instance.StartCoroutine(PlayerHitboxManager.instance.ActivateHitbox(0.3f, PlayerHitboxManager.instance.slideHitbox));
            usedSlide = true;
            if (usedOnBeat)
            {
                PlayerHitboxManager.instance.slideHitbox.GetComponent<EmitOnContact>().canEmit = true;
            }
        }
    }
    public void Uppercut()
    {
        // One uppercut per air time, reset on landing.
        if (!usedUppercut)
        {
            m_Rigidbody2D.velocity = new Vector2(m_Rigidbody2D.velocity.x, m_JumpForce);
            PlayerHitboxManager.instance.StartCoroutine(PlayerHitboxManager.instance.ActivateHitbox(0.3f, PlayerHitboxManager.instance.topHitbox));
            usedUppercut = true;
        }
    }

    void WallJump()
    {
        playerMovement.animator.SetBool("IsJumping", true);
        Jump();
    }

    private void Flip()
	{
		// Switch the way the player is labelled as facing.
		m_FacingRight = !m_FacingRight;

		// Multiply the player's x local scale by -1.
		Vector3 theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;
	}

	/// <summary>
	/// Called by name through Invoke, so renaming it breaks the wall-jump timeout.
	/// </summary>
	private void SetWallJumpingToFalse()
	{
		isTouchingLeft = false;
		isTouchingRight = false;
		m_wallJumping = false;
		toggledStickyWall = false;
		stickyWallOn = false;
	}

	/// <summary>
	/// Serializable so that listeners can be set in the Inspector.
	/// </summary>
	[System.Serializable]
	public class BoolEvent : UnityEvent<bool> { }
}
