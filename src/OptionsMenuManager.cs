/*
 * Swaps the option buttons for an erase confirmation panel, clears all PlayerPrefs and reloads the
 * active scene on confirm, and quits the application on request.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class OptionsMenuManager : MonoBehaviour
{
    public GameObject optionsButtons;
    public GameObject eraseAYS;

    public void EraseGameSave()
    {
        optionsButtons.SetActive(false);
        eraseAYS.SetActive(true);
    }
    public void ConfirmEraseSave()
    {
        PlayerPrefs.DeleteAll();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    public void DenyEraseSave()
    {
        optionsButtons.SetActive(true);
        eraseAYS.SetActive(false);
    }
    public void QuitGame()
    {
        Application.Quit();
        Debug.Log("Quitting Game..");
    }
    /// <summary>
    /// Disabling restores the buttons and hides the confirmation, so the menu reopens in its
    /// default state.
    /// </summary>
    public void OnDisable()
    {
        optionsButtons.SetActive(true);
        eraseAYS.SetActive(false);
    }

}
