/*
 * Keeps its GameObject alive across scene loads and logs it.
 */
using UnityEngine;

public class DDOL : MonoBehaviour
{
    public void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Debug.Log("DDOL" + gameObject);
    }
}
