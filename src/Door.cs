/*
 * Slides a door between a closed spot, which is its starting position, and an open spot three
 * units above; the door begins open. Each frame, Update starts MoveDoor toward open when the open
 * trigger holds any collider, or toward closed when the close trigger holds the player. The
 * moveDoorStarted flag blocks a new move until the current one arrives. OpenDoors pins a set of
 * doors open by setting keepDoorsOpen, which stops their trigger checks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Door : MonoBehaviour
{
    public int timeToOpen;

    public Vector2 openPosition;

    public Vector2 closedPosition;

    public Trigger2D openTrigger;
    public Trigger2D closeTrigger;

    public bool keepDoorsOpen;
    
    bool moveDoorStarted;
    // Start is called before the first frame update
    void Awake()
    {
        openPosition = new Vector2(transform.position.x, transform.position.y + 3); // Where door will be when opened.

        closedPosition = new Vector3(transform.position.x, transform.position.y);

        transform.position = openPosition;
    }

    // Update is called once per frame
    void Update()
    {
        if (keepDoorsOpen == false)
        {
            if (openTrigger != null)
            {
                if (openTrigger._col != null && moveDoorStarted == false)
                {
                    StartCoroutine("MoveDoor", openPosition);
                }
            }
            
            if (closeTrigger != null)
            {
                if (closeTrigger._col != null && closeTrigger._col.gameObject.CompareTag("Player") && moveDoorStarted == false)
                {
                    StartCoroutine("MoveDoor", closedPosition);
                }
            }
        }
    }

    public IEnumerator MoveDoor(Vector2 _target)
    {
        moveDoorStarted = true;

        Vector2 _curr = transform.position;

        Vector2 _initial = _curr;
        
        float _timer = 0f; // zeroed out here for every run

        while (_curr != _target) 
        {
            // Lerp clamps its fraction at 1, so once the timer reaches timeToOpen the position
            // equals the target and the loop ends. With timeToOpen 2, after one second the door is
            // 1.5 units along.
            _curr = Vector3.Lerp(_initial, _target, _timer / timeToOpen);

            _timer = _timer + Time.deltaTime;

            transform.position = _curr;
            
            yield return null;
        }
        
        // The door has arrived, so the triggers may move it again.
        moveDoorStarted = false;
    }

    void OpenDoors(Door[] doorsToOpen)
    {
        for (int i = 0; i < doorsToOpen.Length; i++)
        {
            doorsToOpen[i].keepDoorsOpen = true;
            doorsToOpen[i].StartCoroutine("MoveDoor", doorsToOpen[i].openPosition);
        }
    }
}
