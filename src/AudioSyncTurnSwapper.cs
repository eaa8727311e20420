/*
 * Flips the shared turn state in TurnManager on every beat and shows the matching turn text
 * through UIManager, starting in Start with the enemy's text shown.
 */
using UnityEngine;

public class AudioSyncTurnSwapper : AudioSyncer
{
    public bool isTurn = true;
    void Start()
    {
        UIManager.instance.yourTurnText.SetActive(false);
        UIManager.instance.theirTurnText.SetActive(true);
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        if (m_isBeat) return;
    }

    public override void OnBeat()
    {
        base.OnBeat();
        SwitchTurn();
    }

    public void SwitchTurn()
    {
        // Going from enemy to player sets bufferOn, while going from player to enemy clears
        // bufferOn and sets bufferTimer instead, so each beat alternates the two.
        if (TurnManager.instance.isEnemyTurn)
        {
            TurnManager.instance.isEnemyTurn = false;
            TurnManager.instance.isPlayerTurn = true;
            UIManager.instance.yourTurnText.SetActive(true);
            UIManager.instance.theirTurnText.SetActive(false);
            TurnManager.instance.bufferOn = true;
        }
        else if (!TurnManager.instance.isEnemyTurn)
        {   
            TurnManager.instance.bufferOn = false;
            isTurn = true;
            TurnManager.instance.isEnemyTurn = true;
            TurnManager.instance.isPlayerTurn = false;
            TurnManager.instance.bufferTimer = true;
            UIManager.instance.yourTurnText.SetActive(false);
            UIManager.instance.theirTurnText.SetActive(true);
        }
    }
}
