/*
 * Each beat advances beatRotation.z by rotateStep. During the enemy's turn it also restarts a
 * coroutine that eases the z rotation from its current local angle to that target over timeToBeat
 * seconds.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Audiosync code for the Alters 
/// </summary>
public class AudioSyncRotate : AudioSyncer
{
    public Vector3 _initial;
    public Vector3 beatRotation;

    public float restRotation;
    public float rotateStep;

    IEnumerator Rotate(Vector3 _target)
    {
        Vector3 _curr = transform.localEulerAngles;
        _initial = _curr;
        float _timer = 0f;
        // Wraps past a full turn: at 350 plus a step of 30, the target 380 becomes 20 and the
        // rotation starts from 0.
        if (_target.z > 360f)
        {
            _target.z %= 360f;
            beatRotation.z %= 360f;
            _initial.z = 0;
        }
        // Vector3.Lerp clamps its factor to 1, so once _timer reaches timeToBeat, _curr equals the
        // target and the loop ends.
        while (_curr != _target)
        {
            _curr = Vector3.Lerp(_initial, _target, _timer / timeToBeat);
            _timer += Time.deltaTime;
            transform.rotation = Quaternion.Euler(0, 0, _curr.z);
            yield return null;
        }
        m_isBeat = false;
    }
    public override void OnUpdate()
    {
        base.OnUpdate();
    }
    public override void OnBeat()
    {
        beatRotation.z += rotateStep;

        base.OnBeat();
        if(TurnManager.instance.isEnemyTurn)
        {
            StopCoroutine("Rotate");
            StartCoroutine("Rotate", beatRotation);
        }
        
    }
}
