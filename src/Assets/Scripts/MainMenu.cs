/*
 * Swaps the main menu and settings panels and starts or quits the game. Both hideSet (wired to the
 * settings button in Start) and showSet (called by SettingsMenu after saving) write isActive to
 * the settings panel and then flip it, so they must alternate, hideSet first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    //GameObject
    public GameObject Settingsmenu;
    public GameObject mainMenu;
    //Buttons
    public Button start;
    public Button quit;
    public Button settings;
    
    public bool isActive;
    // Start is called before the first frame update
    void Start()
    {
        settings.GetComponent<Button>().onClick.AddListener(hideSet);
        isActive = true;
    }

    // Update is called once per frame
    void Update()
    {
       
    }
    public void hideSettings(bool showing)
    {
        // Negates only the local copy: passing true hides the panel, and isActive is left
        // untouched.
        showing = !showing;
        Settingsmenu.SetActive(showing);
    }
    public void startGame()
    {
        Debug.Log("Starting game");
        SceneManager.LoadScene("SampleScene");
    }
    public void quitGame()
    {
        Debug.Log("Quit game");
        Application.Quit();
    }
    public void hideSet()
    {
        Settingsmenu.SetActive(isActive);
        isActive = !isActive;
        mainMenu.SetActive(false);
    }
    public void showSet()
    {
        Settingsmenu.SetActive(isActive);
        isActive = !isActive;
        mainMenu.SetActive(true);
    }

}
