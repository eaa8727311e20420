/*
 * Holds turn flags and a buffer timer that rises with frame time up to maxBufferTime.
 */
using UnityEngine;

public class TurnManager : MonoBehaviour {
	public static TurnManager instance;
	public bool isPlayerTurn;
	public bool isEnemyTurn = true;
	public bool lagTimer;
	public bool bufferTimer;
	public bool bufferOn;
	public float maxBufferTime = 0.15f;
	public float bufferTime;

	private void Awake () {
		instance = this;
		isPlayerTurn = false;
		isEnemyTurn = true;
	}

	void Update() {
		// Overshoot lasts one frame: 0.14 + 0.0167 = 0.1567, clamped to 0.15 next frame.
		if (bufferTime < maxBufferTime) {
			bufferTime += Time.deltaTime;
		} else if (bufferTime > maxBufferTime) {
			bufferTime = maxBufferTime;
		}
	}

}
