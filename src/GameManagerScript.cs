/*
 * Starts a round: it hides the start screen, resets the PlayerManager, refills AllCards with a
 * fixed set of card objects, picks the first player at random and deals. ClearGame and
 * AllCards.Clear run first, so a replay starts from an empty state and the list doesn't grow with
 * each start. If the enemy goes first, its opening move is scheduled two seconds later.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameManagerScript : MonoBehaviour
{
    public List<GameObject> AllCards = new List<GameObject>();
    public GameObject oneObj;
    public GameObject twoObj;
    public GameObject threeObj;
    public GameObject fourObj;
    public GameObject fiveObj;
    public GameObject sixObj;
    public GameObject sevenObj;
    public GameObject eightObj;
    public GameObject tenObj;


    public GameObject PlayerManager;

    public GameObject StartScreen;
    public GameObject GameName;
    public GameObject PlayButton;

    void Start()
    {
        // These are found by name in Start, so StartGame called before Start would have null
        // references.
        PlayerManager = GameObject.Find("PlayerManager");

        StartScreen = GameObject.Find("StartScreen");
        GameName = GameObject.Find("GameName");
        PlayButton = GameObject.Find("PlayButton");

    }

    void Update()
    {
        
    }

    public void StartEnemy() 
    {
        PlayerManager.GetComponent<PlayerManager>().Enemy();
    }

    public void StartGame()
    {
        StartScreen.SetActive(false);
        GameName.SetActive(false);
        PlayButton.SetActive(false);

        PlayerManager.GetComponent<PlayerManager>().ClearGame();
        AllCards.Clear();
        PlayerManager.GetComponent<PlayerManager>().PlayerStart();

        // Sixteen entries: one each of oneObj to fiveObj, two sixObj, and three each of sevenObj,
        // eightObj and tenObj. Repeats add the same object reference again.
        AllCards.Add(oneObj);
        AllCards.Add(twoObj);
        AllCards.Add(threeObj);
        AllCards.Add(fourObj);
        AllCards.Add(fiveObj);
        AllCards.Add(sixObj);
        AllCards.Add(sixObj);
        AllCards.Add(sevenObj);
        AllCards.Add(sevenObj);
        AllCards.Add(sevenObj);
        AllCards.Add(eightObj);
        AllCards.Add(eightObj);
        AllCards.Add(eightObj);
        AllCards.Add(tenObj);
        AllCards.Add(tenObj);
        AllCards.Add(tenObj);

        Debug.Log(AllCards.Count);

        // The upper bound of Next is exclusive, so FirstPlayer is 1 or 2.
        int FirstPlayer = new System.Random().Next(1, 3);
        Debug.Log(FirstPlayer);

       // Both branches make three DealCards calls: true, true, false when FirstPlayer is 1, and
       // true, false, false otherwise. Each branch then makes the same DealCardCast(false, 6)
       // call.
       if (FirstPlayer == 1)
        {
            PlayerManager.GetComponent<PlayerManager>().DealCards(true);
            PlayerManager.GetComponent<PlayerManager>().DealCards(true);
            PlayerManager.GetComponent<PlayerManager>().DealCards(false);
            PlayerManager.GetComponent<PlayerManager>().DealCardCast(false, 6);
            PlayerManager.GetComponent<PlayerManager>().MyTurn = true;
        }
        else 
        {
            PlayerManager.GetComponent<PlayerManager>().DealCards(true);
            PlayerManager.GetComponent<PlayerManager>().DealCards(false);
            PlayerManager.GetComponent<PlayerManager>().DealCards(false);
            PlayerManager.GetComponent<PlayerManager>().DealCardCast(false, 6);
            PlayerManager.GetComponent<PlayerManager>().MyTurn = false;
            // Invoke finds the method by its name string, so this text must match StartEnemy
            // exactly.
            Invoke("StartEnemy", 2f);
        }
        // Called in both branches, after MyTurn has been assigned.
        PlayerManager.GetComponent<PlayerManager>().UITurn();
    }
}
