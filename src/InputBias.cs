/*
 * Reads a bias value typed into a text field.
 */
using UnityEngine;
using TMPro;

public class InputBias : MonoBehaviour
{
    public float bias;
    public TMP_InputField inputField;

    public void SetBias()
    {
        // float.Parse throws a FormatException when the text is not a number.
        bias = float.Parse(inputField.text);
    }
}
