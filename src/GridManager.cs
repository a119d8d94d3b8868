/*
 * Picks the level stored under Current_Level in PlayerPrefs, finds its Level element in the XML
 * text asset and builds a Level from it. The Level constructor activates the grid object matching
 * the size and sets the camera's orthographic size to fit. It then turns the first child element's
 * text into the construction digits. The static currentLevel is what Cell, CellManager and
 * LevelCountDisplay read, so it is set in Awake, ahead of the Start methods that read it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

public class GridManager : MonoBehaviour
{
    public TextAsset PuzzleCaveDATA;
    public static Level currentLevel;

    private void Awake()
    {
        BuildLevel(PlayerPrefs.GetInt("Current_Level"));
    }

    private void BuildLevel(int level) {
        XDocument doc = XDocument.Parse(PuzzleCaveDATA.text);

        // The three queries select the same element by Id; if none matches, the element is null
        // and size is 0, and the constructor's call to Elements on it throws.
        currentLevel = new Level(
            doc.Root.Elements("Level").Where(e => (int)e.Attribute("Id") == level).FirstOrDefault(),
            doc.Root.Elements("Level").Where(e => (int)e.Attribute("Id") == level).Select(n => (int)n.Attribute("Size")).FirstOrDefault(),
            doc.Root.Elements("Level").Where(e => (int)e.Attribute("Id") == level).Select(n => (int)n.Attribute("Id")).FirstOrDefault()); 
    }
    
}
public class Level
{
    public int[] construction;
    public XElement levelXML;
    public int levelNumber;
    public CellManager cm;

    public GameObject startCell;

    public Level(XElement newLevelXML, int size, int _levelNumber)
    {
        levelNumber = _levelNumber;
        GameObject parentGrid = GameObject.FindGameObjectWithTag("Grid");
        SetGrid(parentGrid, size);
        construction = new int[size];
        levelXML = newLevelXML;
        ConstructTiles(levelXML.Elements().ToList());
    }

    /// <summary>
    /// Each character of the first child element's text becomes one digit, for example "0180" gives
    /// 0, 1, 8, 0. int.Parse throws on any non-digit such as whitespace, and more characters than
    /// size overflow the array, while fewer leave the rest as 0.
    /// </summary>
    private void ConstructTiles(List<XElement> constructionXML)
    {
        char[] constructionXMLDATA = constructionXML[0].Value.ToCharArray();
        for (int i = 0; i < constructionXMLDATA.Length; i++)
        {
            construction[i] = int.Parse(constructionXMLDATA[i].ToString());
        }
    }

    /// <summary>
    /// Sizes 36, 48, 64, 80, 100 and 160 choose grid children 0 to 5; any other size activates no
    /// grid and leaves cm null.
    /// </summary>
    private void SetGrid(GameObject parentGrid, int size)
    {
        if(size == 36)
        {
            parentGrid.transform.GetChild(0).gameObject.SetActive(true);
            cm = parentGrid.transform.GetChild(0).GetComponent<CellManager>();
            Camera.main.orthographicSize = 5f;
        }
        if (size == 48)
        {
            parentGrid.transform.GetChild(1).gameObject.SetActive(true);
            cm = parentGrid.transform.GetChild(1).GetComponent<CellManager>();
            Camera.main.orthographicSize = 4.8f;
        }
        if (size == 64)
        {
            parentGrid.transform.GetChild(2).gameObject.SetActive(true);
            cm = parentGrid.transform.GetChild(2).GetComponent<CellManager>();
            Camera.main.orthographicSize = 6.16f;
        }
        if (size == 80)
        {
            parentGrid.transform.GetChild(3).gameObject.SetActive(true);
            cm = parentGrid.transform.GetChild(3).GetComponent<CellManager>();
            Camera.main.orthographicSize = 6.26f;
        }
        if (size == 100)
        {
            parentGrid.transform.GetChild(4).gameObject.SetActive(true);
            cm = parentGrid.transform.GetChild(4).GetComponent<CellManager>();
            Camera.main.orthographicSize = 7.53f;
        }
        if (size == 160)
        {
            parentGrid.transform.GetChild(5).gameObject.SetActive(true);
            cm = parentGrid.transform.GetChild(5).GetComponent<CellManager>();
            Camera.main.orthographicSize = 8.44f;
        }
    }
}
