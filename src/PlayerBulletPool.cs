/*
 * Keeps a reusable set of bullet objects and an ammo count saved in PlayerPrefs under "Ammo
 * Amount". GetBullet hands back the first inactive pooled bullet or creates a new inactive one,
 * and ResetPool destroys them all. Every ammo change goes through UpdateAmmoAmount, which saves
 * the count and refreshes the UI. Awake stores the instance in a static field so other scripts can
 * reach it.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class PlayerBulletPool : MonoBehaviour
{
    public static PlayerBulletPool instance;
    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// While this is true, GetBullet grows the pool instead of returning null.
    /// </summary>
    private bool notEnoughBulletsInPool = true;
    [HideInInspector] public int totalBulletsAmount;

    [SerializeField] private GameObject pooledBullet;
    private List<GameObject> bullets;
    void Start()
    {
        bullets = new List<GameObject>();

        // Without a saved key, the count stays at zero and the UI is not refreshed here.
        if (PlayerPrefs.HasKey("Ammo Amount"))
        {
            totalBulletsAmount = PlayerPrefs.GetInt("Ammo Amount");
            UpdateAmmoAmount();

            Debug.Log(PlayerPrefs.GetInt("Ammo Amount").ToString() + " <- ammo amount");
        }
    }

    public void ResetPool()
    {
        if (bullets.Count > 0)
        {
            for (int i = 0; i < bullets.Count; i++)
            {
                Destroy(bullets[i]);
            }
        }

        bullets.Clear();
    }

    public GameObject GetBullet()
    {
        if (bullets.Count > 0)
        {
            for (int i = 0; i < bullets.Count; i++)
            {
                if (!bullets[i].activeInHierarchy)
                {
                    return bullets[i];
                }
            }
        }

        if (notEnoughBulletsInPool)
        {
            // A new bullet starts inactive, so the caller must activate it; an active bullet is
            // skipped by later GetBullet calls.
            var obj = Instantiate(pooledBullet);
            obj.SetActive(false);
            bullets.Add(obj);
            return obj;
        }

        return null;
    }

    public void AddAmmo(int addAmount)
    {
        totalBulletsAmount += addAmount;
        UpdateAmmoAmount();
    }

    public void SubtractAmmo(int subAmount)
    {
        totalBulletsAmount -= subAmount;
        UpdateAmmoAmount();
    }

    public void SetAmmoAmount(int amount)
    {
        totalBulletsAmount = amount;
        UpdateAmmoAmount();
    }

    public void UpdateAmmoAmount()
    {
        PlayerPrefs.SetInt("Ammo Amount", totalBulletsAmount);
        // The UI is given the value read back from PlayerPrefs, so it shows what was stored.
        UIManager.instance.ChangeAmmoNumber(PlayerPrefs.GetInt("Ammo Amount"));
    }
}
