/*
 * On each beat during the enemy's turn, picks a random move from moves into nextMove and runs its
 * PrimaryMove. When canChooseRandomMove is false, the pick is skipped with a log and the previous
 * nextMove runs again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Audiosync code for the Enemy. Creates new moves periodically 
/// </summary>
public class AudioSyncMoveManager : AudioSyncer
{
    public List<Move> moves = new List<Move>();
    public Move nextMove;
    public bool canChooseRandomMove = true;
    // Start is called before the first frame update
    void Start()
    {
       
    }

    public void DoMove(Move move)
    {
        move.PrimaryMove();
    }

    public void ChooseRandomMove(List<Move> moveList)
    {
        if (canChooseRandomMove)
        {
            System.Random random = new System.Random();
            // Next(Count) returns 0 to Count - 1, so three moves give index 0, 1 or 2, and
            // moveList must not be empty.
            int randomNum = random.Next(moveList.Count);
            nextMove = moveList[randomNum];
        }
        else
        {
            Debug.Log("Can't choose new move yet");
        }
        
    }

    public IEnumerator TestMove1()
    {
        Debug.Log("Test Move 1");
        yield return null;
    }

    public IEnumerator TestMove2()
    {
        Debug.Log("Test Move 2");
        yield return null;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
    }

    public override void OnBeat()
    {
        base.OnBeat();
        // Outside the enemy's turn only base.OnBeat runs.
        if (TurnManager.instance.isEnemyTurn )
        {
            ChooseRandomMove(moves);
            DoMove(nextMove);
            m_isBeat = false;
        }
    }
}
