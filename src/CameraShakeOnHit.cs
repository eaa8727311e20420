/*
 * Turns a loss of lives into a big camera shake. Each Update compares Health's livesNumber with
 * the previous frame's value. A drop arms CameraController2D's shake for shakeDuration seconds,
 * and reaching zero stops the shaking.
 */
using UnityEngine;

public class CameraShakeOnHit : MonoBehaviour
{
    Health health;
    public CameraShake cs;

    public float shakeDuration;

    private int previousLivesNumber;

    // Start is called before the first frame update
    void Start()
    {
        health = GetComponent<Health>();
        cs = CameraShake.instance;

        previousLivesNumber = health.maxLivesNumber;
    }

    // Update is called once per frame
    void Update()
    {
        if (health.livesNumber == 0)
        {
            CameraController2D.instance.cameraShaking = false;
        }
        else if (health.livesNumber < previousLivesNumber)
        {
            CameraController2D.instance.cameraShaking = true;
            CameraController2D.instance.shakeAmount = CameraController2D.instance.bigShakeAmount;
            CameraController2D.instance.shakeDuration = shakeDuration;
        }


        // Stored after the check, so each drop in lives arms the shake in one frame only.
        previousLivesNumber = health.livesNumber;
    }
}
