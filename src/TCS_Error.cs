/*
 * Shows a message by writing it into the error text and turning on its panel, and reaches the
 * scene's TCS_Error through a cached lookup.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows an error to the player in its panel.
/// </summary>
public class TCS_Error : MonoBehaviour
{
    static TCS_Error _Instance;

    public enum ErrorType
    {
        NotEnoughCoins
    }

    public GameObject errorPanel;
    public Text errorText;

    public static TCS_Error Instance
    {
        get
        {
            // A cached instance from an unloaded scene compares equal to null, so the lookup runs
            // again.
            if (_Instance == null)
                _Instance = (TCS_Error)FindObjectOfType(typeof(TCS_Error));

            return _Instance;
        }
    }

    public void ShowError(string message, ErrorType type)
    {
        errorText.text = message;
        errorPanel.SetActive(true);
    }
}
