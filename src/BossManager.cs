/*
 * Holds a static instance through which each Boss registers itself in bosses and a camera-position
 * object registers itself, along with the shared boss health bar image and text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using UnityEngine.UI;

public class BossManager : MonoBehaviour
{
    public static BossManager instance;
    public GameObject bossBattleCamPos;
    public Image bossHealthBarImage;
    public TMP_Text bossHealthBarText;
    public List<GameObject> bosses = new List<GameObject>();


    void Awake()
    {
        // Set in Awake so that Boss and BossBattleCameraPosition can reach it from their Start.
        instance = this;       
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SpawnExit()
    {
        
    }
    
}
