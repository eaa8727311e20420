/*
 * Holds the level's UI objects and shows or hides them. The pause and options screens are
 * switched, the ammo text shows a number, and the FadingBlack coroutine animates the black
 * screen's alpha. Other code reaches the last awakened UIManager through instance.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public static UIManager instance;

    public Slider masterVolSlider;
    public Slider musicVolSlider;
    public Slider sfxVolSlider;

    public GameObject yourTurnText;
    public GameObject theirTurnText;
    public GameObject blackScreen;
    public GameObject pauseScreen;
    public GameObject optionsScreen;
    public TMP_Text ammoText;

    public float fadeSpeed = 2f;

    void Awake()
    {
        instance = this;
    }

    public void OpenPauseScreen()
    {
        pauseScreen.SetActive(true);
    }

    public void ClosePauseScreen()
    {
        pauseScreen.SetActive(false);
    }

    public void CloseOptions()
    {
        optionsScreen.SetActive(false);
    }

    public void ChangeAmmoNumber(int amount)
    {
        ammoText.text = amount.ToString();
    }

    /// <summary>
    /// Fades the black screen in (true) or out (false) at fadeSpeed per second, in scaled time;
    /// once it is clear it is hidden.
    /// </summary>
    public IEnumerator FadingBlack(bool fadeToBlack)
    {
        blackScreen.SetActive(true);
        Image image = blackScreen.GetComponent<Image>();
        float target = fadeToBlack ? 1f : 0f;
        // The loop ends on exact equality, which is reached because MoveTowards never overshoots.
        // With fadeSpeed 2, a full fade takes 0.5 s; while the time scale is 0, the fade does not
        // advance.
        while (image.color.a != target)
        {
            // Only alpha changes; the colour channels are kept.
            image.color = new Color(image.color.r, image.color.g, image.color.b, Mathf.MoveTowards(image.color.a, target, fadeSpeed * Time.deltaTime));
            yield return null;
        }
        if (!fadeToBlack)
            blackScreen.SetActive(false);
    }
}
