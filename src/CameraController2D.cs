/*
 * Drives a 2D camera from a component on the followed object and exposes it through the static
 * instance. Each Update records the camera position and eases it toward this object, or toward the
 * boss battle position while following is off. If a bound flag is set, Update then also eases it
 * toward that stored bound, and any shake is applied last. Boss zone triggers switch following off
 * and on, and leaving a zone also starts SmoothTransition. Other scripts start a shake by setting
 * shakeAmount, shakeDuration and cameraShaking.
 */
using System.Collections;
using UnityEngine;

public class CameraController2D : MonoBehaviour
{
    public bool camReachedLeftBound;
    public bool camReachedRightBound;

    public bool followPlayer = true;

    public Vector2 widthThreshold;
    public Vector2 heightThreshold;

    public Camera mainCamera;
    public Transform cam;

    public LayerMask bossZoneEnter;
    public LayerMask bossZoneExit;

    public GameObject bossZoneCamPos;

    public float camHeight = 9.0f;
    public float camMoveSpeed = 3.0f;
    public float camTransSpeed = 3.0f;
    public float playerCamHeight;

    public float shakeDuration;
    public float decreaseFactor = 1f;
    public float bigShakeAmount = .7f;
    public float smallShakeAmount = .25f;
    public float shakeAmount;

    public bool cameraShaking;
    private bool camTransOn;

    /// <summary>
    /// Assigned in Awake, so other scripts should read it from Start onwards.
    /// </summary>
    public static CameraController2D instance;

    public Vector2 target;
    public Vector2 leftBound;
    public Vector2 rightBound;

    public Vector3 previousCamPos;

    public bool useCamHeight;

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        if (cam == null)
            cam = GameObject.Find("Main Camera").transform;
        
        if (GameManager.instance.ActiveSceneHasFreeCamera())
            useCamHeight = false;
        else
            useCamHeight = true;

        // Each range runs from 0.9 screens before the screen to 0.9 screens past it; at 1920
        // pixels wide this gives (-1728, 3648).
        widthThreshold = new Vector2(Screen.width * -0.9f, Screen.width * 1.9f);
        heightThreshold = new Vector2(Screen.height * -0.9f, Screen.height * 1.9f);
    }

    // Update is called once per frame
    void Update()
    {
        previousCamPos = cam.position;

        if (bossZoneCamPos == null)
            bossZoneCamPos = GameObject.Find("Boss Zone Cam Pos");

        if (followPlayer)
            CamFollowPlayer();
        else if (!followPlayer && (!camReachedLeftBound && !camReachedRightBound))
            CamUnfollowPlayer(BossManager.instance.bossBattleCamPos.transform.position);
        

        if (camReachedLeftBound)
            SetCamFollowTarget(leftBound);
        else if (camReachedRightBound)
            SetCamFollowTarget(rightBound);
        
        if (cameraShaking)
            ShakeCamera(shakeDuration);
    }

    private void SetCamFollowTarget(Vector2 theTarget)
    {
        target = theTarget;
        // Lerping by deltaTime times speed moves a fixed share of the remaining gap each frame;
        // for example, speed 3 at 60 fps covers 5%, so the camera eases in without overshooting.
        cam.position = Vector2.Lerp(cam.position, target, Time.deltaTime * camMoveSpeed);
    }

    private IEnumerator SmoothTransition()
    {
        if (camTransOn == true)
        {
            camTransOn = false;
            Vector2 _target = new Vector2(transform.position.x, camHeight);
            Vector2 _curr = cam.position;
            Vector2 _initial = _curr;

            float _timer = 0f;

            // Lerp clamps its factor at 1, so once the timer passes camTransSpeed seconds the
            // position equals the target exactly and the loop ends.
            while (_curr != _target)
            {
                _curr = Vector3.Lerp(_initial, _target, _timer / camTransSpeed);
                _timer += Time.deltaTime;
                cam.position = _curr;
                yield return null;
            }
        }
        
    }

    void CamFollowPlayer()
    {
        // Scenes without a free camera keep a fixed height, while free-camera scenes track this
        // object's height plus playerCamHeight.
        if (useCamHeight)
            target = new Vector2(transform.position.x, camHeight);
        else if (!useCamHeight)
            target = new Vector2(transform.position.x, transform.position.y + playerCamHeight);
        cam.position = Vector2.Lerp(cam.position, target, Time.deltaTime * camMoveSpeed);
    }

    void CamUnfollowPlayer(Vector2 pos)
    {
        target = pos;
        cam.position = Vector2.Lerp(cam.position, pos, Time.deltaTime * camMoveSpeed);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Masks are turned into layer indices by log base 2, so each mask should hold one layer: a
        // value of 256 gives 8, while a mask with several bits gives a fraction that matches no
        // layer.
        float bossZoneEnterLayer = Mathf.Log(bossZoneEnter.value, 2);
        float bossZoneExitLayer = Mathf.Log(bossZoneExit.value, 2);

        if (collision.gameObject.layer == bossZoneEnterLayer)
        {
            followPlayer = false;
        }
        else if (collision.gameObject.layer == bossZoneExitLayer)
        {
            followPlayer = true;
            // This arms SmoothTransition and runs it.
            camTransOn = true;
            StartCoroutine(SmoothTransition());
        }
    }

    public void ShakeCamera(float duration)
    {
        if (shakeDuration > 0)
        {
            // The shake lasts until shakeDuration, counted down here at decreaseFactor per second,
            // reaches 0; cameraShaking itself stays set.
            cam.localPosition = cam.position + Random.insideUnitSphere * shakeAmount;

            shakeDuration -= Time.deltaTime * decreaseFactor;
        }
    }
}
