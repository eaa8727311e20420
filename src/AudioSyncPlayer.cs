/*
 * Lines player actions up with the music through two windows counted in physics steps. A press is
 * buffered by setting its timer to 0, and FixedUpdate counts each timer up by one per step until
 * it reaches its frame limit; any beat before then performs the action in OnBeat. Each beat also
 * resets beatTimer, so a press made within beatFrames steps after a beat acts at once. Actions go
 * through the CharacterController2D and ShootController2D instances, and the hitbox coroutines
 * show a hitbox for a given number of seconds before clearing m_isBeat.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioSyncPlayer : AudioSyncer
{
    [HideInInspector]
    public float jumpBufferTimer;
    public float jumpBufferFrames;
    [HideInInspector]
    public float beatTimer;
    public float beatFrames;
    [HideInInspector]
    public float downBufferTimer;
    public float downBufferFrames = 10;
    [HideInInspector]
    public float slideBufferTimer;
    public float slideBufferFrames = 10;
    [HideInInspector]
    public float shootBufferTimer;
    public float shootBufferFrames;

    public GameObject hitbox;
    public GameObject slideHitbox;
    public GameObject topHitbox;

    public bool changedMood;
    void Start()
    {
        // A timer at 0 means just pressed, so nothing is buffered until a press.
        jumpBufferTimer = jumpBufferFrames;
        shootBufferTimer = shootBufferFrames;
        downBufferTimer = downBufferFrames;
        slideBufferTimer = slideBufferFrames;
    }
    public IEnumerator ActivateSlideHitbox(float _time)
    {
        // Counts real seconds through Time.deltaTime, keeping the hitbox active every frame until
        // _time has passed.
        float _timer = 0f;
        while(_timer< _time)
        {
            slideHitbox.SetActive(true);
            _timer += Time.deltaTime;
            yield return null;
        }
        slideHitbox.SetActive(false);
        m_isBeat = false;
    }
    public IEnumerator ActivateTopHitbox(float _time)
    {
        float _timer = 0f;
        while (_timer < _time)
        {
            topHitbox.SetActive(true);
            _timer += Time.deltaTime;
            yield return null;
        }
        topHitbox.SetActive(false);
        m_isBeat = false;
    }
    /// <summary>
    /// Timers stop at their limit, so a value below it means a live press. With jumpBufferFrames 4,
    /// a press stays buffered until the fourth step after it.
    /// </summary>
    public void FixedUpdate()
    {
        if (jumpBufferTimer < jumpBufferFrames)
        {
            jumpBufferTimer++;
        }
        if (shootBufferTimer < shootBufferFrames)
        {
            shootBufferTimer++;
        }
        if(downBufferTimer < downBufferFrames)
        {
            downBufferTimer++;
        }
        if (beatTimer < beatFrames)
        {
            beatTimer++;
        }
        if(slideBufferTimer < slideBufferFrames)
        {
            slideBufferTimer++;
        }
    }
    public override void OnUpdate()
    {
        // Presses are read each frame, as a frame may run no physics step or several.
        // Special plus up is a jump, plus down a ground pound, plus any horizontal a slide; one
        // press can match both up or down and horizontal.
        if(Input.GetButtonDown("Special") && Input.GetAxisRaw("Vertical") > .25f)
        {
            jumpBufferTimer = 0;
            // The buffer is set as well, so a beat within jumpBufferFrames steps also runs the
            // buffered jump in OnBeat.
            if (beatTimer < beatFrames)
            {
                CharacterController2D.instance.jumpedOnBeat = true;
                Debug.Log("JUMPED ON BEAT (COYOTE)");
                
                // The on-press jump keeps the top hitbox for half a second, while the buffered
                // jump in OnBeat keeps it for a full second.
                StartCoroutine(ActivateTopHitbox(.5f));
                
            }

        }
        if(Input.GetButtonDown("Shoot"))
        {
            shootBufferTimer = 0;
            if(beatTimer < beatFrames)
            {
                Debug.Log("SHOT ON BEAT (COYOTE)");
                ShootController2D.instance.PatternShoot();
            }
        }
        if(Input.GetButtonDown("Special") && Input.GetAxisRaw("Vertical") < -.25f)
        {
            // Only airborne down-presses are buffered or turned into a pound.
            if (!CharacterController2D.instance.m_Grounded)
            {
                downBufferTimer = 0;
                if (beatTimer < beatFrames)
                {
                    Debug.Log("GROUND POUND ON BEAT");
                    // Move has already handled this press unarmed; pound again, armed.
                    CharacterController2D.instance.groundPounded = false;
                    CharacterController2D.instance.GroundPound(true);
                }
            }
        }
        // Unlike the down branch, the slide is buffered whether or not the player is grounded.
        if(Input.GetAxisRaw("Horizontal") != 0 && Input.GetButtonDown("Special"))
        {
            slideBufferTimer = 0;
            if (beatTimer < beatFrames)
            {
                Debug.Log("SLIDE ON BEAT");
                CharacterController2D.instance.Slide(true);
            }
        }
        base.OnUpdate();
    }
    public override void OnBeat()
    {
        base.OnBeat();
        // Reset first, so presses in the next beatFrames steps count as on beat; with beatFrames
        // 6, a press three steps later still does.
        beatTimer = 0;
        // Buffers are not cleared after use, so a press still under its limit at a second beat
        // fires again.
        if (jumpBufferTimer < jumpBufferFrames)
        {
            Debug.Log("JUMPED ON BEAT (JUMP BUFFER)");
            CharacterController2D.instance.Jump();
            StartCoroutine(ActivateTopHitbox(1f));
        }
        if(shootBufferTimer < shootBufferFrames)
        {
            Debug.Log("SHOT ON BEAT (SHOOT BUFFER)");
            ShootController2D.instance.PatternShoot();
        }
        if(downBufferTimer < downBufferFrames)
        {
            // The press already pounded once in the air; the beat pounds again, armed.
            CharacterController2D.instance.groundPounded = false;
            CharacterController2D.instance.GroundPound(true);
        }
        if(slideBufferTimer < slideBufferFrames)
        {
            CharacterController2D.instance.Slide(true);
            Debug.Log("SLIDE ON BEAT");
        }
        
    }
}
