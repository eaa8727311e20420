using UnityEngine;

public class EmitOnContact : MonoBehaviour
{
    [HideInInspector]
    public bool canEmit;

    public string[] m_WhatCanContact;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Fires one shot pattern, then stays disarmed until canEmit is set true again.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        if (canEmit == true)
        {
            // The mask is rebuilt from the names on every contact.
            if (col.gameObject.IsInLayerMasks(LayerMask.GetMask(m_WhatCanContact)))
            {
                ShootController2D.instance.PatternShoot();
                canEmit = false;
            }
        }
    }
}
