/*
 * Routes a click on a card to the PlayerManager component, choosing the action from the manager's
 * mode flags and the name of the card's parent container. The checks run in a fixed order: cards
 * in the reset piles ignore clicks, then investigation, then the 3 and 7 casts, and finally a
 * normal play. Each mode returns early, so at most one PlayerManager action runs per click.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CardScript : MonoBehaviour, IPointerClickHandler
{
    public GameObject PlayerManager;
    public GameObject Canvas;
    public GameObject zoomcard;
    public GameObject ZooomCard;

    private void Awake()
    {
        // Looked up by scene name when the card wakes, so spawned cards get these references
        // without assignment.
        Canvas = GameObject.Find("Main Canvas");
        PlayerManager = GameObject.Find("PlayerManager");
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (gameObject.transform.parent.gameObject.name == "Reset")
        {
            return;
        }

        if (gameObject.transform.parent.gameObject.name == "Reset_Enemy")
        {
            return;
        }

        // Mode flags are tested before the number-5 and Ruine rules below, so in these modes a 5
        // or a Ruine card can still be selected.
        if (PlayerManager.GetComponent<PlayerManager>().NextPhase)
        {
            if (gameObject.transform.parent.gameObject.name == "Hand_Enemy" ||
                gameObject.transform.parent.gameObject.name == "Ruine" ||
                gameObject.transform.parent.gameObject.name == "Hand" )
            {
                PlayerManager.GetComponent<PlayerManager>().PlayersInvestigation(gameObject);
            }
            // Returns even when the parent doesn't match, so no normal play happens while this
            // flag is set.
            return;
        }

        if (PlayerManager.GetComponent<PlayerManager>().Touch3) 
        {
            if (gameObject.transform.parent.gameObject.name == "Hand_Enemy" ||
                gameObject.transform.parent.gameObject.name == "Ruine")
            {
                PlayerManager.GetComponent<PlayerManager>().CastCard3(gameObject);
            }
            return;
        }
        // Unlike the modes above, a Touch7 click outside Ruine falls through to the normal-play
        // rules.
        if (PlayerManager.GetComponent<PlayerManager>().Touch7 && gameObject.transform.parent.gameObject.name == "Ruine")
        { 
            
            // The chosen Ruine card is revealed, then passed with its position among its siblings.
            gameObject.GetComponent<CardInfoScript>().ShowCardInfo();
            PlayerManager.GetComponent<PlayerManager>().CastCard7(gameObject, gameObject.transform.GetSiblingIndex());
            Debug.Log(gameObject.transform.GetSiblingIndex());
            
            return;
        }

        // A card showing 5 can never be played normally.
        if (gameObject.GetComponent<CardInfoScript>().getNumber() == "5")
        {
            return;
        }

        if (gameObject.transform.parent.gameObject.name == "Ruine")
        {
            return;
        }

        // Reached only with no mode flag active and for cards not in Ruine or a reset pile.
        PlayerManager.GetComponent<PlayerManager>().PlayerPlayCard(gameObject);
    }
}
