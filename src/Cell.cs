/*
 * Each grid tile reads its row and column from the hierarchy and reports the player's arrival to
 * the active level's CellManager. Awake makes the tile's collider a trigger and gives its first
 * child a trigger collider of the same size. When the player enters, the tile is marked used, the
 * special-tile check runs and the fill count rises.
 */
using UnityEngine;

public class Cell : MonoBehaviour
{
    public int rowIndex;
    public int cellIndex;
    public int currentTile;
    public static GameObject chestCell;
    public bool walkable;
    public bool hasUsed;

    private void Awake()
    {
        cellIndex = transform.GetSiblingIndex();
        rowIndex = transform.parent.GetSiblingIndex();

        GetComponent<BoxCollider2D>().isTrigger = true;
        BoxCollider2D childCollider = transform.GetChild(0).gameObject.AddComponent<BoxCollider2D>();
        childCollider.size = GetComponent<BoxCollider2D>().size;
        childCollider.isTrigger = true;
        childCollider.gameObject.layer = 8;

    }
    public void UseCell()
    {
        GetComponent<SpriteRenderer>().sprite = GridManager.currentLevel.cm.usedTile;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            UseCell();
            GridManager.currentLevel.cm.CheckCellForSpecials(this.gameObject);
            GridManager.currentLevel.cm.currentFilled++;
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            // Turns back on the child collider that CellManager disables on fillable tiles at
            // setup.
            transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
        }
    }
}
