/*
 * Passes a yes or no choice to the PlayerManager component's buttonsSwap as true or false.
 */
using UnityEngine;

public class ButtonScript : MonoBehaviour
{
    public GameObject PlayerManager;

    public void OnClickYes()
    {
        Debug.Log("ClickYes");
        // Found again by name on every click, overwriting any value assigned to the field.
        PlayerManager = GameObject.Find("PlayerManager");
        PlayerManager.GetComponent<PlayerManager>().buttonsSwap(true);

    }

    public void OnClickNo()
    {
        Debug.Log("ClickNo");
        PlayerManager = GameObject.Find("PlayerManager");
        PlayerManager.GetComponent<PlayerManager>().buttonsSwap(false);
    }

}
