/*
 * Shows a boss's remaining lives as a fraction on the bar and percentage text held by BossManager.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BossHealthBar : MonoBehaviour
{
    public Health bossHealth;
    public Image healthBar;    
    public TMP_Text ratioText;

    private void Start()
    {
        
    }

    

    public void UpdateHealthBar()
    {
        // The float cast makes the division fractional: 3 of 4 lives gives 0.75, which scales the
        // bar to 0.75 of its width and sets the text to "75%".
        float ratio = ((float)bossHealth.livesNumber / bossHealth.maxLivesNumber);
        BossManager.instance.bossHealthBarImage.rectTransform.localScale = new Vector3(ratio, 1, 1);
        BossManager.instance.bossHealthBarText.text = (ratio * 100).ToString("0") + "%";
    }
}
