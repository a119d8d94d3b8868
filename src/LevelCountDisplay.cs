/*
 * Shows "LEVEL" with the current level number for two seconds, then hides its own object from a
 * coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelCountDisplay : MonoBehaviour
{
    void Start()
    {
        GetComponent<Text>().text = ("LEVEL " + GridManager.currentLevel.levelNumber);
        StartCoroutine(DisplayLevelText());
    }
    IEnumerator DisplayLevelText()
    {
        yield return new WaitForSeconds(2f);
        gameObject.SetActive(false);
    }
}
