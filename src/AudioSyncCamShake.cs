using UnityEngine;

/// <summary>
/// Shakes the camera on each beat.
/// </summary>
public class AudioSyncCamShake : AudioSyncer
{
    public float shakeDuration = 0.2f;

    public override void OnBeat()
    {
        base.OnBeat();
        CameraShake.instance.StartCoroutine(CameraShake.instance.ShakeCamera(shakeDuration));
        m_isBeat = false;
    }
}
