/*
 * Runs the level select panel: it locks buttons above the highest unlocked level, saves the chosen
 * level and loads the InGame scene. It also flips between two pages of level buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class LevelSelectManager : MonoBehaviour
{
    public GameObject LevelSelectPanel;
    public GameObject TitleScreenPanel;
    public GameObject LevelParent;
    private int highestLevel;
    int PAGENUMBER = 1;
    public GameObject loading;
    public GameObject more_btn;
    public GameObject less_btn;

    public void OnEnable()
    {
        highestLevel = PlayerPrefs.GetInt("Current_Highest_Level");
        int levelCount = LevelParent.transform.childCount;
        // Buttons are children in level order, so starting at index highestLevel locks everything
        // past it; with highestLevel 3, buttons 0 to 2 stay usable.
        for(int i = highestLevel; i < levelCount; i++)
        {
            LevelParent.transform.GetChild(i).GetComponent<Button>().interactable = false;
        }  
    }

    public void SelectLevel(int value)
    {
        // Saved before loading starts because GridManager.Awake in the InGame scene reads
        // Current_Level to build the level.
        PlayerPrefs.SetInt("Current_Level", value);
        StartCoroutine(LoadGameWorldAsync());
        LevelSelectPanel.SetActive(false);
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

    public void BackFromLSPanel()
    {
        LevelSelectPanel.SetActive(false);
        TitleScreenPanel.SetActive(true);
    }

    public void MoreLevels()
    {
       
        more_btn.SetActive(false);
        less_btn.SetActive(true);
        PAGENUMBER++;
        if (PAGENUMBER == 2)
        {
            // Page 1 shows children 0 to 69 and page 2 children 70 to 100, so LevelParent needs at
            // least 101 children.
            for(int i = 0; i < 70; i++)
            {
                LevelParent.transform.GetChild(i).gameObject.SetActive(false);
            }
            for(int i = 70; i < 101; i++)
            {
                LevelParent.transform.GetChild(i).gameObject.SetActive(true);
            }
        }

    }
    public void LessLevels()
    {
        more_btn.SetActive(true);
        less_btn.SetActive(false);
        PAGENUMBER--;
        if (PAGENUMBER == 1)
        {
            for (int i = 0; i < 70; i++)
            {
                LevelParent.transform.GetChild(i).gameObject.SetActive(true);
            }
            for (int i = 70; i < 101; i++)
            {
                LevelParent.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
}
