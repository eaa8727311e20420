/*
 * Generates a level by walking a spawner rightward and placing rooms. Start finds the Level Pack
 * objects, then places the start room, spawn point and player at a random start position. Update
 * calls Move every startTimeBtwRoom seconds until stopGeneration is set, and each step adds a
 * random room. Once maxX is reached, the next step destroys the last room and places endRoom
 * there.
 */
using UnityEngine;

public class HorizontalLevelGeneration : LevelGeneration
{
    void Start()
    {
        levelPack = GameObject.Find("Level Pack");
        spawnPos = levelPack.transform.Find("Spawn Position").gameObject;
        exitPos = levelPack.transform.Find("Win Trigger").gameObject;
        player = levelPack.transform.Find("Player").gameObject;

        int randStartPos = Random.Range(0, startPositions.Length);
        transform.position = startPositions[randStartPos].position;
        Instantiate(startRoom, transform.position, Quaternion.identity);

        spawnPos.transform.position = transform.position;
        player.transform.position = transform.position;

        direction = 1;
    }

    /// <summary>
    /// Random.Range with int bounds excludes the maximum, so direction is 1 to 5, and any value
    /// other than 1 makes the next Move end generation.
    /// </summary>
    public void GenerateLevel()
    {
        int randStartPos = Random.Range(0, startPositions.Length);
        transform.position = startPositions[randStartPos].position;
        Instantiate(rooms[0], transform.position, Quaternion.identity);

        direction = Random.Range(1, 6);
    }

    void Update()
    {
        if (timeBtwRoom <= 0 && !stopGeneration)
        {
            Move();
            timeBtwRoom = startTimeBtwRoom;
        }
        else
        {
            timeBtwRoom -= Time.deltaTime;
        }
    }

    void Move()
    {
        // Taken before moving, so it finds the room at the current spot, which the ending branch
        // destroys.
        Collider2D roomDetection = Physics2D.OverlapCircle(transform.position, 1, room);
        if (direction == 1)
        {
            if (transform.position.x < maxX)
            {
                downCounter = 0;

                Vector2 newPos = new Vector2(transform.position.x + moveAmount, transform.position.y);
                transform.position = newPos;

                int rand = Random.Range(0, rooms.Length);
                Instantiate(rooms[rand], transform.position, Quaternion.identity);

                direction = 1;
                if (direction == 3)
                {
                    direction = 1;
                }
                else if (direction == 4)
                {
                    direction = 5;
                }
            }
            else
            {
                // Direction 5 sends the next Move into the ending branch.
                direction = 5;
            }
        }

        else
        {
            stopGeneration = true;
            roomDetection.GetComponent<Room>().RoomDestruction();
            Instantiate(endRoom, transform.position, Quaternion.identity);
        }
    }
}
