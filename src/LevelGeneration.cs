using UnityEngine;

/// <summary>
/// What a level generator walks with: where it may start, the rooms it drops and its step.
/// </summary>
public class LevelGeneration : MonoBehaviour
{
    public Transform[] startPositions;
    public GameObject startRoom;
    public GameObject[] rooms;
    public GameObject endRoom;
    public LayerMask room;

    public int direction;
    public float moveAmount;
    public float maxX;
    public float timeBtwRoom;
    public float startTimeBtwRoom = 0.25f;
    public bool stopGeneration;
    public int downCounter;

    public GameObject levelPack;
    public GameObject spawnPos;
    public GameObject exitPos;
    public GameObject player;
}
