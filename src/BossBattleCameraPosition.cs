using UnityEngine;

public class BossBattleCameraPosition : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Relies on BossManager.instance, which is set in its Awake before any Start.
        BossManager.instance.bossBattleCamPos = gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
