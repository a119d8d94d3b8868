/*
 * In-game menu actions: ResetLevel restarts the level by reloading the active scene, and QuitGame
 * loads the MainMenu scene asynchronously through a coroutine that yields each frame until loading
 * finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameMenuManager : MonoBehaviour
{
    public void ResetLevel()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    public void QuitGame()
    {
        StartCoroutine(LoadGameWorldAsync());
    }

    IEnumerator LoadGameWorldAsync()
    {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("MainMenu");
        // Wait until the asynchronous scene fully loads
        while (!asyncLoad.isDone)
        {
            yield return null;
        }
    }
}
