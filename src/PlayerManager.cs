/*
 * Runs a two-sided card game in Unity UI against an opponent whose moves are chosen at random.
 * Cards are GameObjects that move between container objects (Hand, Hand_Enemy, Reset, Reset_Enemy,
 * Ruine, Stack) by reparenting, and each card's role comes from CardInfoScript.getNumber(). A play
 * goes from PlayerPlayCard or Enemy through ShowCard to CastAbility, which branches on that
 * number: some cards pass the turn at once through ChangeTurnAndDealCard, others set a Cast or
 * Touch flag and wait for buttonsSwap (the Yes/No buttons or EnemySwap) or for
 * CastCard3/CastCard7. TempCard, Index, Hand_Caster and Hand_Opponent carry state from a cast to
 * the step that finishes it, and delayed steps run through Invoke by method name. Once both hands
 * hold one card and the deck in GameManagerScript.AllCards is empty, StartInvestigation switches
 * to a second phase, in which touching cards goes through Investigation.
 */
using UnityEngine;
using TMPro;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class PlayerManager : MonoBehaviour
{
    public GameObject Ruine;
    public GameObject Stack;
    public GameObject Hand;
    public GameObject Hand_Enemy;
    public GameObject Reset;
    public GameObject Reset_Enemy;
    public GameObject GameManager;    
    public GameObject ImageSwap;
    public GameObject Hand_Caster;
    public GameObject Hand_Opponent;
    public GameObject ButtonSwapYes;
    public GameObject ButtonSwapNo;
    public GameObject PanelText;
    public GameObject TurnText;
    public GameObject PhaseText;
    public GameObject GameEnd;
    public GameObject Result;
    /// <summary>
    /// Deck image: hidden when the deck runs out or while a card cast by a "2" waits in Stack.
    /// </summary>
    public GameObject StackCard;
    /// <summary>
    /// Card held between one step and a later one, such as a delayed hide, a delayed destroy or a
    /// pending swap.
    /// </summary>
    public GameObject TempCard;
    
    /// <summary>
    /// Ruine sibling index of the card chosen for a "7", used by buttonsSwap.
    /// </summary>
    public int Index;
    /// <summary>
    /// False in the battle phase and true once StartInvestigation has run, which also stops
    /// ChangeTurnAndDealCard from starting the investigation again.
    /// </summary>
    public bool NextPhase;
    public bool MyTurn;
    /// <summary>
    /// While true, PlayerPlayCard and PlayersInvestigation ignore the player's touches; it is
    /// cleared when the turn comes back to the player.
    /// </summary>
    public bool CardPlaying;
    /// <summary>
    /// Each Cast flag marks an effect that buttonsSwap still has to resolve; buttonsSwap clears it.
    /// </summary>
    public bool Cast2;
    public bool Cast3;
    /// <summary>
    /// Touch3 and Touch7 are set when the player casts a "3" or "7" and must pick a card; CastCard3
    /// and CastCard7 clear them.
    /// </summary>
    public bool Touch3;
    public bool Cast6;
    public bool Touch7;
    public bool Cast7;
    public bool Cast8;

    /// <summary>
    /// GameObject.Find only returns active objects, so these must be active at Start; PlayerStart
    /// hides several of them afterwards.
    /// </summary>
    void Start()
    {
        Ruine = GameObject.Find("Ruine");
        Stack = GameObject.Find("Stack");
        Hand = GameObject.Find("Hand");
        Hand_Enemy = GameObject.Find("Hand_Enemy");
        Reset = GameObject.Find("Reset");
        Reset_Enemy = GameObject.Find("Reset_Enemy");
        GameManager = GameObject.Find("GameManager");
        ImageSwap = GameObject.Find("ImageSwap");
        ButtonSwapYes = GameObject.Find("ButtonSwapYes");
        ButtonSwapNo = GameObject.Find("ButtonSwapNo");
        PanelText = GameObject.Find("PanelText");
        TurnText = GameObject.Find("TurnText");
        PhaseText = GameObject.Find("PhaseText");
        GameEnd = GameObject.Find("GameEnd");
        Result = GameObject.Find("Result");
        StackCard = GameObject.Find("StackCard");
    }

    /// <summary>
    /// Resets flags and UI for a new round: the prompt and end panel are hidden, the deck image is
    /// shown and the phase label reads the battle phase.
    /// </summary>
    public void PlayerStart()
    {     
        UIchoice(false, 0);
        CardPlaying = false;       
        NextPhase = false;            
        UIPhase(NextPhase);
        GameEnd.SetActive(false);
        StackCard.SetActive(true);
        Cast2 = false;
        Cast3 = false;
        Touch3 = false;
        Cast6 = false;
        Touch7 = false;
        Cast7 = false;
        Cast8 = false;
    }

    /// <summary>
    /// Children of all six containers are gathered into one list before any of them is destroyed;
    /// the deck list AllCards is not changed here.
    /// </summary>
    public void ClearGame()
    {
        List<GameObject> AllCardsForClear = new List<GameObject>();

        for(int i = 0; i < Hand.transform.childCount; i++)             
        {
            AllCardsForClear.Add(Hand.transform.GetChild(i).gameObject);
        }

        for(int i = 0; i < Hand_Enemy.transform.childCount; i++)
        {
            AllCardsForClear.Add(Hand_Enemy.transform.GetChild(i).gameObject);
        }

        for(int i = 0; i < Ruine.transform.childCount; i++)
        {
            AllCardsForClear.Add(Ruine.transform.GetChild(i).gameObject);
        }

        for(int i = 0; i < Reset.transform.childCount; i++)
        {
            AllCardsForClear.Add(Reset.transform.GetChild(i).gameObject);
        }

        for(int i = 0; i < Reset_Enemy.transform.childCount; i++)
        {
            AllCardsForClear.Add(Reset_Enemy.transform.GetChild(i).gameObject);
        }

        for(int i = 0; i < Stack.transform.childCount; i++)
        {
            AllCardsForClear.Add(Stack.transform.GetChild(i).gameObject);
        }


        while(AllCardsForClear.Count > 0)
        {
            TempCard = AllCardsForClear[0];
            AllCardsForClear.RemoveAt(0);
            Destroy(TempCard);
        }
    }

    /// <summary>
    /// Shows or hides the Yes/No prompt; 6 sets the "shuffle cards?" text, 2, 7 and 8 set "swap
    /// cards?", and any other number keeps the current text.
    /// </summary>
    public void UIchoice(bool active, int number)
    {
        ButtonSwapYes.SetActive(active);
        ButtonSwapNo.SetActive(active);
        PanelText.SetActive(active);
        ImageSwap.SetActive(active);

        if (number == 6)
        {
            PanelText.GetComponent<TextMeshProUGUI>().text = "Перемешать карты?";
        }
        else if (number == 2 || number == 7 || number == 8)
        {
            PanelText.GetComponent<TextMeshProUGUI>().text = "Поменять карты?";
        }
    }

    public void UITurnAndPhaseOff()
    {
        TurnText.GetComponent<TextMeshProUGUI>().text = "";
        PhaseText.GetComponent<TextMeshProUGUI>().text = "";
    }

    public void UITurn()
    {
        if(MyTurn)
        {
            TurnText.GetComponent<TextMeshProUGUI>().text = "Ваш ход";
        }
        else
        {
            TurnText.GetComponent<TextMeshProUGUI>().text = "Ход противника";
        }
    }

    /// <summary>
    /// False labels the battle phase and true labels the investigation phase.
    /// </summary>
    public void UIPhase(bool active)
    {
        if(!active)
        {
            PhaseText.GetComponent<TextMeshProUGUI>().text = "Фаза сражений";
        }
        else
        {
            PhaseText.GetComponent<TextMeshProUGUI>().text = "Фаза расследования";
        }
    }

    public void UIGameEnd(bool playerWin, bool draw)
    {
        GameEnd.SetActive(true);
        UITurnAndPhaseOff();
        
        // A draw takes precedence over playerWin; otherwise playerWin chooses between the victory
        // and defeat texts.
        if(draw)
        {
            Result.GetComponent<TextMeshProUGUI>().text = "Ничья";
        }
        
        else if(playerWin)
        {
            Result.GetComponent<TextMeshProUGUI>().text = "Победа";
        }
        
        else
        {
            Result.GetComponent<TextMeshProUGUI>().text = "Поражение";
        }
    }

    /// <summary>
    /// With an empty deck, no card is dealt and only the deck image is hidden, so the hand stays
    /// one card short.
    /// </summary>
    public void DealCards(bool dealplayer) 
    {
        if(GameManager.GetComponent<GameManagerScript>().AllCards.Count == 0)
        {
            StackCard.SetActive(false);
            return;    
        }

        // The integer Range excludes its upper bound, so with 5 cards left Rand is 0 to 4.
        int Rand = UnityEngine.Random.Range(0, GameManager.GetComponent<GameManagerScript>().AllCards.Count);
        var card = Instantiate(GameManager.GetComponent<GameManagerScript>().AllCards[Rand], new Vector2(0,0), Quaternion.identity);
        // The instantiated copy is dealt and the prefab entry is removed, so no deck entry is
        // dealt twice.
        GameManager.GetComponent<GameManagerScript>().AllCards.RemoveAt(Rand);
        Debug.Log(GameManager.GetComponent<GameManagerScript>().AllCards.Count);
        ShowCard(card, "Dealt", dealplayer);     
    }

    public void PlayerPlayCard(GameObject card)
    {
        if(CardPlaying)
        {
            return;
        }

        // Cards in the opponent's hand are ignored, and a card is played only on the player's own
        // turn.
        if(card.transform.parent.gameObject.name=="Hand_Enemy")
        {
            return;	
        }

        if(MyTurn)
        {
            ShowCard(card, "Played", true);
        }     
    }

    public void ChangeTurnAndDealCard(bool playerPlay)
    {
        // Last cards in hand, empty deck and still in the battle phase: the investigation starts
        // instead of a turn change.
        if(Hand.transform.childCount == 1 && Hand_Enemy.transform.childCount == 1 && 
        GameManager.GetComponent<GameManagerScript>().AllCards.Count == 0 && NextPhase == false)
        {
            StartInvestigation();
            return;    
        }

        // playerPlay true means the player's turn just ended: the opponent draws and acts 2 s
        // later; otherwise the player draws and input is reopened.
        if(playerPlay)
        {
            MyTurn = false;
            DealCards(false);
            // Invoke finds Enemy by its string name, so renaming that method silently stops the
            // opponent.
            Invoke("Enemy", 2);
        }
        else
        {
            DealCards(true);
            CardPlaying = false;
            MyTurn = true;
        }

        UITurn();
    }

    /// <summary>
    /// Works like ChangeTurnAndDealCard, but the next player receives the given Stack card instead
    /// of a deck draw, and no phase check is made.
    /// </summary>
    public void ChangeTurnAndDealStackCard(bool playerPlay, GameObject card)
    {
        // DealCardCast hid the deck image when it put a card in Stack, so it is shown again here.
        StackCard.SetActive(true);

        if(playerPlay)
        {
            MyTurn = false;
            DealStackCard(false);
            Invoke("Enemy", 2);
        }
        else
        {
            DealStackCard(true);
            CardPlaying = false;
            MyTurn = true;
        }

        UITurn();

        void DealStackCard(bool dealplayer) 
        {  
            if(dealplayer)
            {
                card.transform.SetParent(Hand.transform, false);
                card.GetComponent<CardInfoScript>().ShowCardInfo();
            }
            else
            {
                card.transform.SetParent(Hand_Enemy.transform, false);
                card.GetComponent<CardInfoScript>().HideCardInfo();
            }
        }
    }

    /// <summary>
    /// "Dealt" puts a card into a hand, shown for the player and hidden for the opponent; "Played"
    /// moves it to that side's Reset pile and resolves it.
    /// </summary>
    void ShowCard(GameObject card, string type, bool playerPlay)
    {
        
        if(type=="Dealt")
        {
            if(playerPlay)
            {
                card.transform.SetParent(Hand.transform, false);
                card.GetComponent<CardInfoScript>().ShowCardInfo();
            }
            else
            {
                card.transform.SetParent(Hand_Enemy.transform, false);
                card.GetComponent<CardInfoScript>().HideCardInfo();
            }
        }

        else if(type=="Played")
        {
            if(playerPlay)
            {	
                // Reset keeps only the latest played card, and the previous one is destroyed.
                if(Reset.transform.childCount > 0)
                {
                    Destroy(Reset.transform.GetChild(0).gameObject);
                }

                card.transform.SetParent(Reset.transform, false);
                // Input stays blocked until the effect has passed the turn back to the player.
                CardPlaying = true;
                CastAbility( card.GetComponent<CardInfoScript>().getNumber(), playerPlay);
            }
            else
            {
                if(Reset_Enemy.transform.childCount > 0)
                {
                    Destroy(Reset_Enemy.transform.GetChild(0).gameObject);
                }
                
                card.transform.SetParent(Reset_Enemy.transform, false);
                // The opponent's card is revealed as it is played; the player's is already shown.
                card.GetComponent<CardInfoScript>().ShowCardInfo();
                CastAbility( card.GetComponent<CardInfoScript>().getNumber(), playerPlay);
            }
        }
    }

    /// <summary>
    /// Caster and opponent come from MyTurn rather than playerPlay, and the later swap steps depend
    /// on these two fields.
    /// </summary>
    public void CastAbility(string value, bool playerPlay)
    {

        if(MyTurn)
        {
            Hand_Caster = Hand;
            Hand_Opponent = Hand_Enemy;
        }
        else
        {
            Hand_Caster = Hand_Enemy;
            Hand_Opponent = Hand;
        }

        switch (value)
        {
        // "1" and "X" have no effect here and just pass the turn.
        case "1":
            ChangeTurnAndDealCard(playerPlay);

            break;

        case "2":   
            // With an empty deck a "2" has nothing to draw, so it acts like a "1".
            if(GameManager.GetComponent<GameManagerScript>().AllCards.Count == 0)
            {
                ChangeTurnAndDealCard(playerPlay);
                break;
            }
            
            // Puts a deck card into Stack, shown only when the player cast it; buttonsSwap may
            // then swap it with the caster's hand card.
            DealCardCast(playerPlay, 2);
            Cast2 = true;
            
            if (playerPlay)
            {
                UIchoice(true, 2);
            }
            else
            {
                EnemySwap();                
            }

            break;

        // The player picks the target later through CastCard3; the opponent picks at once in
        // EnemyChoice3.
        case "3":
            Debug.Log("Card №3 played");
            
            if(playerPlay)
            {
                Touch3 = true;                

            }
            else
            {
                EnemyChoice3();
            }


            break;

        case "4":
            if(playerPlay)
            {
                // The opponent's card is shown only when the player is the caster.
                Hand_Opponent.transform.GetChild(0).GetComponent<CardInfoScript>().ShowCardInfo();
            }
            
            // An "X" or "1" in the opponent's hand wins for the caster: a player cast gives
            // victory and an opponent cast gives defeat.
            if (Hand_Opponent.transform.GetChild(0).GetComponent<CardInfoScript>().getNumber() == "X" ||
               Hand_Opponent.transform.GetChild(0).GetComponent<CardInfoScript>().getNumber() == "1")
            {
                Debug.Log("Game over");
                UIGameEnd(playerPlay, false);
            }
            else
            {
                TempCard = Hand_Opponent.transform.GetChild(0).gameObject;
                if(playerPlay)
                {
                    // The revealed card is hidden again 1.5 s later through TempCard.
                    Invoke("HideCardTime", 1.5F);
                }
    
                ChangeTurnAndDealCard(playerPlay);
            }
            
            break;

        case "5":
            break;

        case "6":
            Cast6 = true;            
            
            // Deals a deck card into Ruine; for the player it is shown and kept in TempCard so
            // buttonsSwap can hide it again.
            DealCardCast(playerPlay, 6);
           
            Debug.Log("Card №6 played");
            
            if(playerPlay)
            {
                UIchoice(true, 6);
            }
            else
            {
                EnemySwap();                
            }

            break;

        case "7":
            Cast7 = true;
            Debug.Log("Card №7 played");

            // The player picks a Ruine card later through CastCard7; the opponent picks at once in
            // EnemyChoice7.
            if(playerPlay)
            {
                Touch7 = true;
            }
            else
            {
                EnemyChoice7();
            }

            break;

        case "8":
            // Unlike "4", the target card is shown whoever cast it, and buttonsSwap hides it
            // again.
            Hand_Opponent.transform.GetChild(0).GetComponent<CardInfoScript>().ShowCardInfo();
            
            // A "1" in the opponent's hand wins for the caster, while an "X" loses for the caster.
            if(Hand_Opponent.transform.GetChild(0).GetComponent<CardInfoScript>().getNumber() == "1")
            {
                Debug.Log("Game over");
                UIGameEnd(playerPlay, false);
            }
            else if(Hand_Opponent.transform.GetChild(0).GetComponent<CardInfoScript>().getNumber() == "X")
            {
                Debug.Log("Game over");
                UIGameEnd(!playerPlay, false);
            }
            else
            {
                Cast8 = true;
                if(playerPlay)
                {
                    UIchoice(true, 8);
                }
                else
                {
                    EnemySwap();                
                }
            }

        break;

        case "X":
            ChangeTurnAndDealCard(playerPlay);
            break;

        default:
            break;
        }
    }

    /// <summary>
    /// step true means "Yes"; each pending Cast flag is resolved, then the turn passes through
    /// ChangeTurnAndDealCard(MyTurn).
    /// </summary>
    public void buttonsSwap(bool step)
        {

            // The prompt was only shown on the player's turn, so it is only hidden then.
            if(MyTurn)
            {
                UIchoice(false, 0);
            }

            if(Cast8)
            {

                if(step)
                {
                    // Reparenting appends at the end, so after the first move the opponent's child
                    // 0 is still its own card, which then goes to the caster.
                    Hand_Caster.transform.GetChild(0).gameObject.transform.SetParent(Hand_Opponent.transform,false);            
                    Hand_Opponent.transform.GetChild(0).gameObject.transform.SetParent(Hand_Caster.transform,false);
                }
                
                
                // On the player's turn the card now in the opponent's hand is hidden; on the
                // opponent's turn the player's new card is shown and the opponent's is hidden.
                if(MyTurn)
                {
                    Hand_Opponent.transform.GetChild(0).GetComponent<CardInfoScript>().HideCardInfo();
                }
                else
                {
                    Hand_Opponent.transform.GetChild(0).GetComponent<CardInfoScript>().ShowCardInfo();
                    Hand_Caster.transform.GetChild(0).GetComponent<CardInfoScript>().HideCardInfo();
                }

            // This flips MyTurn before Cast8 is cleared, but the later blocks test only their own
            // flags.
            ChangeTurnAndDealCard(MyTurn);
            Cast8 = false;
            }

            if(Cast2)
            {
                if(step)
                {
                    // Yes: the caster's card goes to the end of Stack and the dealt card at Stack
                    // child 0 goes to the caster's hand.
                    Hand_Caster.transform.GetChild(0).gameObject.transform.SetParent(Stack.transform,false);
                    Stack.transform.GetChild(0).gameObject.transform.SetParent(Hand_Caster.transform,false);                
                }

                // With Stack holding only the dealt card, Yes hands the caster's old card to the
                // next player and No hands over the dealt card.
                ChangeTurnAndDealStackCard(MyTurn, Stack.transform.GetChild(0).gameObject); 

                Cast2 = false;
            }
    
            if(Cast6)
            {
                if(step)
                {
                    System.Random rnd = new System.Random();

                    // Each Ruine card in turn is moved to a random sibling index in the current
                    // range.
                    for(int i = 0; i < Ruine.transform.childCount; i++)             
                    {
                        int next = rnd.Next(0, Ruine.transform.childCount);
                        Ruine.transform.GetChild(i).SetSiblingIndex(next);
                    }   
                }                
            
                // Hides the Ruine card that DealCardCast showed to the player.
                if(MyTurn)
                {
                    TempCard.GetComponent<CardInfoScript>().HideCardInfo();
                }

            ChangeTurnAndDealCard(MyTurn);
            Cast6 = false;
            }

            if(Cast7)
            {
                if(step)
                {
                    // Yes: the caster's card goes face-down into Ruine, and TempCard, the chosen
                    // Ruine card, goes to the caster's hand.
                    Hand_Caster.transform.GetChild(0).GetComponent<CardInfoScript>().HideCardInfo();
                    Hand_Caster.transform.GetChild(0).gameObject.transform.SetParent(Ruine.transform,false);
                    // The returned card is moved into the slot index recorded by CastCard7 or
                    // EnemyChoice7, taking the place of the chosen Ruine card.
                    Ruine.transform.GetChild(Ruine.transform.childCount-1).SetSiblingIndex(Index);

                    TempCard.transform.SetParent(Hand_Caster.transform,false);
                }
                else
                {
                    // No: the chosen Ruine card is only hidden.
                    TempCard.GetComponent<CardInfoScript>().HideCardInfo();
                }

            ChangeTurnAndDealCard(MyTurn);
            Cast7 = false;
            }
        }

    /// <summary>
    /// With an empty deck this returns without dealing; the caller still sets its Cast flag and
    /// waits for buttonsSwap.
    /// </summary>
    public void DealCardCast(bool playerPlay, int number)
    {
        if(GameManager.GetComponent<GameManagerScript>().AllCards.Count == 0)
        {
            return;
        }

        int Rand = UnityEngine.Random.Range(0, GameManager.GetComponent<GameManagerScript>().AllCards.Count);
        var card = Instantiate(GameManager.GetComponent<GameManagerScript>().AllCards[Rand], new Vector2(0,0), Quaternion.identity);
        GameManager.GetComponent<GameManagerScript>().AllCards.RemoveAt(Rand);
        Debug.Log(GameManager.GetComponent<GameManagerScript>().AllCards.Count);

        // Card 6 puts the dealt card into Ruine; any other number puts it into Stack and hides the
        // deck image.
        if(number == 6)
        {
            card.transform.SetParent(Ruine.transform, false);

            if(playerPlay)
            {
                card.GetComponent<CardInfoScript>().ShowCardInfo();
                TempCard = card;
            }
            else
            {
                card.GetComponent<CardInfoScript>().HideCardInfo();
            }
        }
        else
        {
            card.transform.SetParent(Stack.transform, false);
            StackCard.SetActive(false);
            
            if(playerPlay)
            {
                card.GetComponent<CardInfoScript>().ShowCardInfo();
            }
            else
            {
                card.GetComponent<CardInfoScript>().HideCardInfo();
            }
        }
    }


    /// <summary>
    /// Called through Invoke by name; it hides whatever TempCard holds when the delay ends.
    /// </summary>
    public void HideCardTime()
    {
        TempCard.GetComponent<CardInfoScript>().HideCardInfo();
    }

    /// <summary>
    /// Stores the chosen card and its Ruine index for buttonsSwap, then asks the player whether to
    /// swap.
    /// </summary>
    public void CastCard7(GameObject card, int ind)
    {
        Index = ind;
        Touch7 = false;
        UIchoice(true, 7);
        TempCard = card;
    }

    /// <summary>
    /// Caster and opponent are worked out again here, because this can run after CastAbility as a
    /// separate call.
    /// </summary>
    public void CastCard3(GameObject card)
    {
        if(MyTurn)
        {
            Hand_Caster = Hand;
            Hand_Opponent = Hand_Enemy;
        }
        else
        {
            Hand_Caster = Hand_Enemy;
            Hand_Opponent = Hand;
        }

        Touch3 = false;

        if(MyTurn)
        {
            card.GetComponent<CardInfoScript>().ShowCardInfo();
        }
        
        // A "5" anywhere ends the game in favour of the side whose turn it is.
        if(card.GetComponent<CardInfoScript>().getNumber()=="5")
        {
            Debug.Log("Game over");
            UIGameEnd(MyTurn, false);
            return;
        }

        // On an opponent's hand card, "1" wins for the caster and "X" loses for the caster; the
        // same card in Ruine has no effect.
        if(card.transform.parent.gameObject==Hand_Opponent)
        {
            if(card.GetComponent<CardInfoScript>().getNumber()=="1")
            {
                Debug.Log("Game over");
                UIGameEnd(MyTurn, false);
                return;
            }
    
            if(card.GetComponent<CardInfoScript>().getNumber()=="X")
            {
                Debug.Log("Game over");
                UIGameEnd(!MyTurn, false);
                return;
            }
        }
        
        // On the player's turn the revealed card is hidden again after 1.5 s; in every case that
        // does not end the game, the turn passes.
        if(MyTurn)
        {
            TempCard = card;
            Invoke("HideCardTime", 1.5F);
        }
        
        ChangeTurnAndDealCard(MyTurn);
    }

    /// <summary>
    /// Either "X" in hand ends the game at once: both give a draw, and only one loses for its
    /// holder. Otherwise the lower number moves first.
    /// </summary>
    public void StartInvestigation()
    {
        NextPhase = true;
        UIPhase(NextPhase);
        
        if(Hand.transform.GetChild(0).GetComponent<CardInfoScript>().getNumber() == "X" &&
           Hand_Enemy.transform.GetChild(0).GetComponent<CardInfoScript>().getNumber() == "X")
        {
                UIGameEnd(false, true);
                return;
        }
        
        if(Hand.transform.GetChild(0).GetComponent<CardInfoScript>().getNumber() == "X")
        {
                UIGameEnd(false, false);
                return;
        }
        
        if(Hand_Enemy.transform.GetChild(0).GetComponent<CardInfoScript>().getNumber() == "X")
        {
                UIGameEnd(true, false);
                return;
        }
        // Convert.ToInt32 parses the card text, for example player "3" and opponent "6", so the
        // player moves first.
        int PlayerCard = Convert.ToInt32(Hand.transform.GetChild(0).GetComponent<CardInfoScript>().getNumber());
        int EnemyCard = Convert.ToInt32(Hand_Enemy.transform.GetChild(0).GetComponent<CardInfoScript>().getNumber());
        Debug.Log(PlayerCard);
        Debug.Log(EnemyCard);

        if(PlayerCard < EnemyCard)
        {
            Debug.Log("Your turn");
            MyTurn = true;
            CardPlaying = false;
        }
        else if(PlayerCard > EnemyCard)
        {
            Debug.Log("Enemy turn");
            MyTurn = false;
            Invoke("Enemy", 2);
        }
        else
        {
            // Next(1, 3) returns 1 or 2, so equal cards give each side an even chance to start.
            System.Random rnd = new System.Random();
            int Rand = rnd.Next(1,3);

            if(Rand == 1)
            {
                Debug.Log("Your turn");
                MyTurn = true;
                CardPlaying = false;
            }
            else
            {
                Debug.Log("Enemy turn");
                MyTurn = false;
                Invoke("Enemy", 2);
            }
        }
        UITurn();
    }
   
    /// <summary>
    /// The player may investigate only on their own turn and not while a card is resolving.
    /// </summary>
    public void PlayersInvestigation(GameObject card)
    {
        if(!MyTurn)
        {
            return;     
        }
        
        if(CardPlaying)
        {
            return;     
        }

        Investigation(card);
    }

    /// <summary>
    /// Revealing a "5" ends the game for whoever's turn it is. Any other card is destroyed after 2
    /// s, and the turn passes; CardPlaying ignores the player's touches meanwhile.
    /// </summary>
    void Investigation(GameObject card)
    {
        card.GetComponent<CardInfoScript>().ShowCardInfo();

        if(card.GetComponent<CardInfoScript>().getNumber()=="5")
        {
            UIGameEnd(MyTurn, false);
            return;
        }

        CardPlaying = true;
        TempCard = card;
        // DestroyAndChangeTurn reads TempCard after 2 s, so the card must stay in TempCard until
        // then.
        Invoke("DestroyAndChangeTurn", 2);
    }

    void DestroyAndChangeTurn()
    {
        Destroy(TempCard);
        // Passing MyTurn makes the side that investigated hand the turn over; the deck is empty by
        // now, so the deal only hides the deck image.
        ChangeTurnAndDealCard(MyTurn);
    }
    

    /// <summary>
    /// Runs 2 s after the player's turn ends: in the end phase it investigates, otherwise it plays
    /// a hand card.
    /// </summary>
    public void Enemy()
    {
        if(Hand_Enemy.transform.childCount <= 1 && GameManager.GetComponent<GameManagerScript>().AllCards.Count == 0)
        {
            // The opponent touches its own hand only when it holds a "5", which ends the game
            // against the player.
            if(Hand_Enemy.transform.childCount == 1 && Hand_Enemy.transform.GetChild(0).gameObject.GetComponent<CardInfoScript>().getNumber() == "5")
            {
                Debug.Log("Enemy touch him hand");
                Investigation(Hand_Enemy.transform.GetChild(0).gameObject);
            }
            else
            {
                System.Random rnd = new System.Random();
                int ChildCount = Ruine.transform.childCount;
                
                if(Hand.transform.childCount == 1)
                {
                    // The player's hand card is a candidate as index Ruine.childCount; with 4
                    // Ruine cards and one in hand, Rand 4 picks the hand card.
                    ChildCount += 1;
                }

                int Rand = rnd.Next(0, ChildCount);

                if(Rand == Ruine.transform.childCount)
                {
                    Investigation(Hand.transform.GetChild(0).gameObject);
                    Debug.Log("Enemy touch your hand");       
                }
                else
                {
                    Investigation(Ruine.transform.GetChild(Rand).gameObject);
                    Debug.Log("Enemy touch ruine"); 
                }   
            }
        }    
        else
        {
            System.Random rnd = new System.Random();
            GameObject card;

            do
            {
                // Next(0, 2) returns 0 or 1, so only the first two hand cards can be played, and a
                // "5" is drawn again, so the opponent does not play one here.
                int Rand = rnd.Next(0, 2);
                card = Hand_Enemy.transform.GetChild(Rand).gameObject;
            }
            while(card.GetComponent<CardInfoScript>().getNumber() == "5");

            ShowCard(card, "Played", false);        
        }
    }

    /// <summary>
    /// Picks a random Ruine card for the opponent's "7", records it for buttonsSwap and decides the
    /// swap at random.
    /// </summary>
    public void EnemyChoice7()
    {
        System.Random rnd = new System.Random();
        int Rand = rnd.Next(0, Ruine.transform.childCount);

        TempCard = Ruine.transform.GetChild(Rand).gameObject;
        Index = Rand;

        EnemySwap();
    }

    public void EnemyChoice3()
    {
        System.Random rnd = new System.Random();
        // The upper bound includes Ruine.childCount, which stands for the player's hand card, so
        // each Ruine card and the hand card are equally likely.
        int Rand = rnd.Next(0, Ruine.transform.childCount+1);

        if(Rand == Ruine.transform.childCount)
        {
            CastCard3(Hand.transform.GetChild(0).gameObject);
        }
        else
        {
            CastCard3(Ruine.transform.GetChild(Rand).gameObject);
        }
    }

    public void EnemySwap()
    {
        System.Random rnd = new System.Random();
        // Next(1, 3) returns 1 or 2, so "Yes" and "No" each have an even chance.
        int Rand = rnd.Next(1, 3);

        if(Rand == 1)
        {
            buttonsSwap(true);
        }
        else
        {
            buttonsSwap(false);            
        }
    }

    
}
