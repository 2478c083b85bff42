using UnityEngine;

public class CardProperty : MonoBehaviour
{

    /// <summary>
    /// Compared between the two top cards each round; the higher one takes both.
    /// </summary>
    public int attackPower;
    public int value;
    public string suit;
    

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
