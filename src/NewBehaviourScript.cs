/*
 * MonoBehaviour whose Start and Update hooks have empty bodies.
 */
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
