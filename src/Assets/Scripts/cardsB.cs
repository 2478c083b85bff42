/*
 * Runs a two-player game of War over a shuffled deck of card objects. Start shuffles cards, deals
 * the first 26 to player one and the next 26 to player two, and finds the score and log texts
 * under the PlayerScores object. Each call to gameLoop plays one round. It shows both top cards
 * and moves them to the bottom of the winner's hand, or on a tie moves up to three cards per
 * player onto the war tables, which go to the winner of the next decisive round. The coroutines
 * later clear the shown copies and reset startGame.buttonPressed, so the next click is accepted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using UnityEngine.UI;
using TMPro;

public class cardsB : MonoBehaviour
{
    public int buttonPresses;
    /// <summary>
    /// Stays true until both hands get their first full shuffle after 26 rounds.
    /// </summary>
    private bool firstPress;

    public GameObject[] cards;
    public GameObject[] SpawnLocation;
    //handles the clones of the top cards
    private GameObject Clone;
    //To keep track of the war time clones
    private GameObject[] clones = new GameObject[2];
    //the cards for the war - the hidden cards and the true value
    private List<GameObject> warTable_PlayerOne = new List<GameObject>();
    private List<GameObject> warTable_PlayerTwo = new List<GameObject>();

    //All for the war time
    public Button thePlayButton;
    public GameObject canvas;
    
    /// <summary>
    /// Round counts at which each hand is next shuffled, each set to that hand's size at its last
    /// shuffle.
    /// </summary>
    public int pressesToShufflePlayerOne;
    public int pressesToShufflePlayerTwo;

    public GameObject[] Hidden_Spawn_PlayerOne;
    public GameObject[] Hidden_Spawn_PlayerTwo;

    /// <summary>
    /// Set by a tie and cleared by the next round that has a winner, which also collects the war
    /// tables.
    /// </summary>
    private bool isWar;

    //will updat the text for both players
    public TextMeshProUGUI log;
    public TextMeshProUGUI Score_Player_One;
    public TextMeshProUGUI Score_Player_Two;


    public List<GameObject> list;
    //Just a default clone to spawn-in all the hidden cards.
    public GameObject hiddenCard;

    public List<GameObject> PlayerOneCards;
    public List<GameObject> PlayerTwoCards;
    private GameObject hiddenClone;
    /// <summary>
    /// Slots 0 to 2 hold player one's face-down placeholders and 3 to 5 player two's; warClones
    /// uses the same layout for revealed cards.
    /// </summary>
    private GameObject[] hiddenClones = new GameObject[6];
    private GameObject[] warClones = new GameObject[6];

    void Start()
    {
        buttonPresses = 0;
        firstPress = true;
        // Sorts by a fresh random key per card, which gives a shuffled order on each run.
        cards = cards.OrderBy(x => UnityEngine.Random.Range(0, 100)).ToArray();
        list = new List<GameObject>();
        PlayerOneCards = new List<GameObject>();
        PlayerTwoCards = new List<GameObject>();
        canvas = GameObject.Find("PlayerScores");
        log = canvas.GetComponent<Transform>().Find("log").GetComponent<TMPro.TextMeshProUGUI>();
        Score_Player_One = canvas.GetComponent<Transform>().Find("Player_One_Score").GetComponent<TMPro.TextMeshProUGUI>();
        Score_Player_Two = canvas.GetComponent<Transform>().Find("Player_Two_Score").GetComponent<TMPro.TextMeshProUGUI>();

        foreach(GameObject c in cards)
        {
            //All fiftytow cards on this list
            list.Add(c);
        }
        // cards must hold at least 52 entries, or list[i] throws.
        for(int i = 0; i < 26; i++)
        {
            PlayerOneCards.Add(list[i]);
        }
        for(int x = 26; x < 52; x++)
        {
            PlayerTwoCards.Add(list[x]);
        }
        Score_Player_One.text = "Player One Card : " + Convert.ToString(PlayerOneCards.Count);
        Score_Player_Two.text = "Player Two Card : " + Convert.ToString(PlayerTwoCards.Count);
    }
    public void gameLoop()
    {
        //A player with no cards left has lost, the game is over
        if (PlayerOneCards.Count == 0 || PlayerTwoCards.Count == 0)
        {
            return;
        }
        log.text = "";
   
        for(int i = 0; i < 2; i++)
        {
            if(i % 2 == 0)
            {
                // The copy is only for display, and the hands keep the original objects; endRound
                // destroys the copies.
                Clone = Instantiate(PlayerOneCards[0], new Vector3(SpawnLocation[0].transform.position.x, SpawnLocation[0].transform.position.y, SpawnLocation[0].transform.position.z), Quaternion.identity);
                clones[0] = Clone;
                Debug.Log("Player One attack = " + PlayerOneCards[0].GetComponent<CardProperty>().attackPower);
            }
            else if(i % 2 == 1)
            {
                Clone = Instantiate(PlayerTwoCards[0], new Vector3(SpawnLocation[1].transform.position.x, SpawnLocation[1].transform.position.y, SpawnLocation[1].transform.position.z), Quaternion.identity);
                clones[1] = Clone;
                Debug.Log("Player Two attack = " + PlayerTwoCards[0].GetComponent<CardProperty>().attackPower);
            }
        }
        if (PlayerOneCards[0].GetComponent<CardProperty>().attackPower > PlayerTwoCards[0].GetComponent<CardProperty>().attackPower)
        {
            Debug.Log("Card : " + PlayerOneCards[0].GetComponent<CardProperty>().suit + " is more powerfull");

            log.text = PlayerOneCards[0].GetComponent<CardProperty>().suit + " is more powerfull";

            // The winner gets the loser's top card first and then its own, both at the bottom:
            // with hands A,B and C,D where A beats C, player one ends as B,C,A.
            PlayerOneCards.Add(PlayerTwoCards[0]);

            PlayerTwoCards.RemoveAt(0);
 
            PlayerOneCards.Add(PlayerOneCards[0]);
            PlayerOneCards.RemoveAt(0);

            if (isWar)
            {
                // Cards from both tables are added in pairs, player one's first.
                for (int i = 0; i < warTable_PlayerOne.Count; i++)
                {
                    PlayerOneCards.Add(warTable_PlayerOne[i]);
                    PlayerOneCards.Add(warTable_PlayerTwo[i]);
                }
                // revealCards runs up to its first wait at once, so the tables are shown and
                // cleared before this method continues.
                StartCoroutine(revealCards());
                isWar = false;
            }
            
            StartCoroutine(endRound());
        }
        else if (PlayerTwoCards[0].GetComponent<CardProperty>().attackPower > PlayerOneCards[0].GetComponent<CardProperty>().attackPower)
        {
            Debug.Log("Card : " + PlayerTwoCards[0].GetComponent<CardProperty>().suit + " is more powerfull");
            log.text = PlayerTwoCards[0].GetComponent<CardProperty>().suit + " is more powerfull";

            PlayerTwoCards.Add(PlayerOneCards[0]);
            PlayerOneCards.RemoveAt(0);

            PlayerTwoCards.Add(PlayerTwoCards[0]);
            PlayerTwoCards.RemoveAt(0);


            if (isWar)
            {
                // Here the pairs go in with player two's card first.
                for (int i = 0; i < warTable_PlayerOne.Count; i++)
                {
                    PlayerTwoCards.Add(warTable_PlayerTwo[i]);
                    PlayerTwoCards.Add(warTable_PlayerOne[i]);
                }
                StartCoroutine(revealCards());
                isWar = false;
            }

            StartCoroutine(endRound());
        }
        else if (PlayerTwoCards[0].GetComponent<CardProperty>().attackPower == PlayerOneCards[0].GetComponent<CardProperty>().attackPower || PlayerOneCards[0].GetComponent<CardProperty>().attackPower == PlayerTwoCards[0].GetComponent<CardProperty>().attackPower){

            // The tied top cards are the first ones taken. With hands of 5 and 2 cards, player one
            // puts 3 on the table and player two only 2.
            for (int i = 0; i < 3; i++)
            {
                //Three Player One cards, or the last ones, added to a war still on the table
                if (PlayerOneCards.Count > 0)
                {
                    warTable_PlayerOne.Add(PlayerOneCards[0]);
                    PlayerOneCards.RemoveAt(0);
                }
                //Three player two cards
                if (PlayerTwoCards.Count > 0)
                {
                    warTable_PlayerTwo.Add(PlayerTwoCards[0]);
                    PlayerTwoCards.RemoveAt(0);
                }
            }
            // Old placeholders are destroyed before new ones are made in the same slots, so
            // repeated ties leave a single set of six.
            for (int i = 0; i < 3; i++)
            {
                //The hidden cards of a war still on the table make way
                Destroy(hiddenClones[i]);
                hiddenClone = Instantiate(hiddenCard, Hidden_Spawn_PlayerOne[i].transform);
                hiddenClones[i] = hiddenClone;

                Destroy(hiddenClones[3 + i]);
                hiddenClone = Instantiate(hiddenCard, Hidden_Spawn_PlayerTwo[i].transform);
                hiddenClones[3 + i] = hiddenClone;
            }

            isWar = true;

            //For user review
            Debug.Log("TIE");
            log.text = "WAR TIME, three cards on the table";
            StartCoroutine(endRound());

        }
        else
        {
            log.text = "Something went Wrong";
        }
        // The 27th call (counter at 26) shuffles both hands once, resets the counter and records
        // each hand's size as its next shuffle point.
        if (buttonPresses == 26 && firstPress)
        {
            PlayerOneCards = PlayerOneCards.OrderBy(x => UnityEngine.Random.Range(0, 100)).ToList();
            PlayerTwoCards = PlayerTwoCards.OrderBy(x => UnityEngine.Random.Range(0, 100)).ToList();
            buttonPresses = 0;
            firstPress = false;
            pressesToShufflePlayerOne = PlayerOneCards.Count;
            pressesToShufflePlayerTwo = PlayerTwoCards.Count;
        }
        // For example, a hand of 30 is shuffled again when the counter reaches 30, and the counter
        // drops back by 30; player two's check then compares against the reduced counter.
        if (buttonPresses == pressesToShufflePlayerOne )
        {
            PlayerOneCards = PlayerOneCards.OrderBy(x => UnityEngine.Random.Range(0, 100)).ToList();
            buttonPresses -= pressesToShufflePlayerOne;
            pressesToShufflePlayerOne = PlayerOneCards.Count;
        }
        if (buttonPresses == pressesToShufflePlayerTwo )
        {
            PlayerTwoCards = PlayerTwoCards.OrderBy(x => UnityEngine.Random.Range(0, 100)).ToList();
            buttonPresses -= pressesToShufflePlayerTwo;
            pressesToShufflePlayerTwo = PlayerTwoCards.Count;
        }
        Score_Player_Two.text = "Player Two Card : " + Convert.ToString(PlayerTwoCards.Count);
        Score_Player_One.text = "Player One Card : " + Convert.ToString(PlayerOneCards.Count);
        // Counted after the checks, so at comparison time the counter equals the number of earlier
        // rounds since the last reset.
        buttonPresses++;
    }
    /// <summary>
    /// Waits three seconds, then removes the two shown top cards and unlocks the play button.
    /// </summary>
    IEnumerator endRound()
    {
        yield return new WaitForSeconds(3);
        for (int i = 0; i < clones.Length; i++)
        {
            //Clean up time
            Destroy(clones[i]);
        }
        Debug.Log("End courutine");
        startGame.buttonPressed = false;
    }
    /// <summary>
    /// Replaces the six placeholders with copies of the first three cards of each war table and
    /// shows them for five seconds; each table needs at least three cards.
    /// </summary>
    IEnumerator revealCards()
    {

        //Destroy cards that are as the current player's table
        for(int i = 0; i < hiddenClones.Length; i++)
        {
            Destroy(hiddenClones[i]);
        }

        //For each player
        for(int i = 0; i < 3; i++)
        {
            //THe actual cards as's the player's table
            Clone = Instantiate(warTable_PlayerTwo[i], Hidden_Spawn_PlayerTwo[i].transform);
            //Keep track of this war scene
            warClones[3 + i] = Clone;

            //Actual card of war table player one
            Clone = Instantiate(warTable_PlayerOne[i], Hidden_Spawn_PlayerOne[i].transform);
            //KEep track of this war scene
            warClones[i] = Clone;
        }
        //The war table is in the winner's hand now
        warTable_PlayerOne.Clear();
        warTable_PlayerTwo.Clear();
        //Time for user review
        yield return new WaitForSeconds(5);
        //Time for cleanUp.
        for(int i = 0; i < warClones.Length; i++)
        {
            Destroy(warClones[i]);
        }
        // endRound, started in the same round, already unlocked the button after three seconds;
        // this sets it again after five.
        startGame.buttonPressed = false;
    }
    
}
