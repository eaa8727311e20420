/*
 * Provides a coroutine-based camera shake reached through the static instance, and callers must
 * run ShakeCamera with StartCoroutine. Each frame it places the camera at CameraController2D's
 * current target plus a random offset of up to shakeAmount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public Transform camTransform;
    public float shakeDuration;
    public float shakeAmount = .25f;
    public float bigShakeAmount = .7f;
    public float smallShakeAmount = .25f;
    public float decreaseFactor = 1f;

    public static CameraShake instance;

    private bool cameraShakeStarted;
    private Vector3 originalPos;

    public Transform player;

    private void Awake()
    {
        instance = this;

        if (camTransform == null)
        {
            camTransform = GetComponent<Transform>();
        }
    }

    void OnEnable()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public IEnumerator ShakeCamera(float duration)
    {
        float curr = duration;

        if (duration > 0)
        {
            while (curr > 0)
            {
                camTransform.localPosition = new Vector3(CameraController2D.instance.target.x, CameraController2D.instance.target.y, 0f) + Random.insideUnitSphere * shakeAmount;

                // Time runs at decreaseFactor times real time, so a duration of 0.3 with factor 2
                // shakes for about 0.15 seconds.
                curr -= Time.deltaTime * decreaseFactor;

                yield return null;
            }
        }
    }
}
