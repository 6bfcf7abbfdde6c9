/*
 * Holds a card's displayed logo, name and number, and hides or reveals the card by toggling a
 * covering object.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;


public class CardInfoScript : MonoBehaviour
{
    public Image Logo;
    public TextMeshProUGUI Name;
    public TextMeshProUGUI Number;

    public GameObject HideObj;

   
    /// <summary>
    /// Returns the displayed text, so callers compare card values as strings.
    /// </summary>
    public string getNumber() 
    {
        return Number.text;
    }

    
    public void HideCardInfo()
    {
        // An active cover object means the card face is hidden.
        HideObj.SetActive(true);
    }


    public void ShowCardInfo()
    {
        HideObj.SetActive(false);
    }
}
