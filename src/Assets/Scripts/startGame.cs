/*
 * Gates the play button through the static buttonPressed flag: a click runs cardsB.gameLoop only
 * while the flag is false and then sets it, and the cardsB coroutines clear it after the round.
 */
using UnityEngine;
using UnityEngine.UI;


public class startGame : MonoBehaviour
{
    public GameObject spawn;
    public cardsB cardsB;
    //time out , HARD CODED Per user review. 
    public static bool buttonPressed;

    public Button playButton;
    
    void Start()
    {
        playButton.GetComponent<Button>();
        playButton.onClick.AddListener(onClick);
    }
    void Update()
    {

    }
    void onClick()
    {
        
        if (!buttonPressed)
        {

            cardsB.gameLoop();
        }
        if (buttonPressed)
        {
            Debug.Log("Time out on the button");
        }
        buttonPressed = true;

    }
}
