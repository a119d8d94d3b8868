/*
 * Drives the title screen: on first launch it seeds the save keys, otherwise it relabels Play and
 * shows the level select and options buttons. PlayGame starts the level stored as the highest
 * reached, and Options toggles between the menu and the options panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuManager : MonoBehaviour
{
    public Text PlayBtnText;
    public GameObject LevelSelectBtn;
    public GameObject TitlePanel;
    public GameObject LevelSelectPanel;
    public GameObject loading;
    public GameObject options;
    public GameObject optionsPanel;
    private int optionsCount;
    // Start is called before the first frame update
    void Start()
    {
        if (PlayerPrefs.HasKey("GAME_SAVE"))
        {
            PlayBtnText.text = "Play";
            LevelSelectBtn.SetActive(true);
            options.SetActive(true);
        }
        else
        {
            // A first launch stores 1 as the highest level, so Play starts level 1 and level
            // select opens only Level1.
            PlayerPrefs.SetInt("Current_Highest_Level", 1);
            PlayerPrefs.SetInt("GAME_SAVE", 1);
        }
    }

    public void PlayGame()
    {
        StartCoroutine(LoadGameWorldAsync());
        // Set in the same frame the async load starts, so the value is in place before the InGame
        // scene's GridManager reads it.
        PlayerPrefs.SetInt("Current_Level", PlayerPrefs.GetInt("Current_Highest_Level"));
        TitlePanel.SetActive(false);
        loading.SetActive(true);
    }

    IEnumerator LoadGameWorldAsync()
    {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("InGame");

        // Wait until the asynchronous scene fully loads
        while (!asyncLoad.isDone)
        {
            yield return null;
        }
    }

    public void LevelSelect()
    {
        TitlePanel.SetActive(false);
        LevelSelectPanel.SetActive(true);
    }


    public void Options()
    {
        // The counter alternates 1 and 2: the first press hides this menu object and shows
        // options, the second restores them and resets to 0.
        optionsCount++;
        if(optionsCount == 1)
        {

            gameObject.SetActive(false);
            optionsPanel.SetActive(true);
        }
        
        if(optionsCount == 2)
        {
            gameObject.SetActive(true);
            optionsPanel.SetActive(false);      
            optionsCount = 0;
        }
    }
}
