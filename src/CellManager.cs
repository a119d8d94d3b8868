/*
 * Lays out one level's tiles from GridManager.currentLevel.construction and reacts when the player
 * steps on them. Start sorts the tagged tiles into construction order and gives each digit its
 * sprite, tag and collider state. It also counts the tiles that must be filled, then links TNT
 * sticks to plungers in a second pass. Cell calls CheckCellForSpecials on each entry, which picks
 * the effect by the name of the tile child's sprite: plungers detonate their sticks and crystals
 * teleport the player to their partner. Update opens the chest once currentFilled equals
 * cellsToFill.
 */
using System.Linq;
using UnityEngine;

public class CellManager : MonoBehaviour
{
    /// <summary>
    /// Counts tiles with construction value 0, 2, 3, 4, 5, 6 or 9; Update compares it with
    /// currentFilled to decide when to open the chest.
    /// </summary>
    private int cellsToFill;
    /// <summary>
    /// Raised by Cell on each player entry and by each TNT stick a plunger detonates.
    /// </summary>
    public int currentFilled;
    /// <summary>
    /// Set only when the player enters a tile whose child sprite is named chest_complete.
    /// </summary>
    public bool complete;

    public Sprite rock;
    public Sprite chest;
    public Sprite tntplunger;
    public Sprite tntstick;
    public Sprite crystal_1;
    public Sprite crystal_2;
    public Sprite crystal_3;

    public Sprite tntPlungerUsed;
    public GameObject tntExplosion;

    public GameObject crystalPortal;
    public GameObject crystalPortal_2;
    public GameObject crystalPortal_3;

    /// <summary>
    /// Stops Update from repeating the chest opening and its sound every frame once the count
    /// matches.
    /// </summary>
    private bool chestOpened;
    public Sprite chestOpen;

    public Sprite usedTile;

    /// <summary>
    /// One flag per crystal colour, so each pair teleports the player at most once in either
    /// direction.
    /// </summary>
    private bool crystal_used_1;
    private bool crystal_used_2;
    private bool crystal_used_3;

    public AudioSource TntAS;
    public AudioClip TntAC;

    public AudioSource PortalAS;
    public AudioClip PortalAC;

    public AudioSource ChestAS;
    public AudioClip ChestAC;

    public GameObject player;

    private GameObject[] cells;
    void Start()
    {
        // Sorting by row, then by position in the row, makes array index i the tile for
        // construction[i]. FindGameObjectsWithTag returns only active objects, so tiles of the
        // grids SetGrid left inactive are not included.
        cells = GameObject.FindGameObjectsWithTag("Tile").OrderBy(g => g.GetComponent<Cell>().rowIndex).ThenBy(g => g.GetComponent<Cell>().cellIndex).ToArray();

        int[] construction = GridManager.currentLevel.construction;

        for(int i = 0; i < cells.Length; i++)
        {
            cells[i].GetComponent<Cell>().currentTile = i;
        }

        // The loop reads cells[i] for every digit, so construction must not be longer than the
        // active grid's tile count.
        for (int i = 0; i < construction.Length; i++)
        {
            // 0 is a plain fillable tile: no overlay sprite and its child collider off.
            if (construction[i] == 0)
            {
                cells[i].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = null;
                cellsToFill++;
                cells[i].transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
            }
            // 1 is a rock, shown as used from the start and not counted as a tile to fill.
            if (construction[i] == 1)
            {
                cells[i].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = rock;
                cells[i].GetComponent<Cell>().UseCell();
            }
            // 2 is a plunger whose ID is its tile index; TNT sticks link to it by holding the same
            // ID.
            if (construction[i] == 2)
            {
                cells[i].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = tntplunger;
                cellsToFill++;
                cells[i].transform.GetChild(0).gameObject.AddComponent<Plunger>();
                cells[i].transform.GetChild(0).gameObject.GetComponent<Plunger>().ID = i;
                cells[i].transform.GetChild(0).tag = "plunger";
                cells[i].transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
            }
            // 4, 5 and 6 are crystal pairs; the tag is how CheckCellForSpecials finds the partner
            // crystal later.
            if (construction[i] == 4)
            {
                cells[i].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = crystal_1;
                cellsToFill++;
                cells[i].transform.GetChild(0).tag = "crystal_1";
                cells[i].transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
            }
            if (construction[i] == 5)
            {
                cells[i].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = crystal_2;
                cellsToFill++;
                cells[i].transform.GetChild(0).tag = "crystal_2";
                cells[i].transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
            }
            if (construction[i] == 6)
            {
                cells[i].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = crystal_3;
                cellsToFill++;
                cells[i].transform.GetChild(0).tag = "crystal_3";
                cells[i].transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
            }
            // 8 is the start tile: the player is placed on it and it is not counted.
            if (construction[i] == 8)
            {
                player.transform.position = cells[i].transform.position;
                GridManager.currentLevel.startCell = cells[i].gameObject;
                cells[i].transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
            }
            // 9 is the chest; Cell.chestCell keeps it for Update, and the tile's own collider
            // stays off until Update turns it back on.
            if (construction[i] == 9)
            {
                cells[i].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = chest;
                Cell.chestCell = cells[i].gameObject;
                cellsToFill++;
                cells[i].GetComponent<BoxCollider2D>().enabled = false;
                cells[i].transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
            }
        }
        
        // TNT sticks are handled in a separate pass so every plunger already carries its plunger
        // tag when the sticks search for them.
        for (int i = 0; i < construction.Length; i++)
        {
            if (construction[i] == 3)
            {
                cells[i].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = tntstick;
                cellsToFill++;
                // The stick tile's own trigger is turned off; its fill count comes from the
                // detonation in CheckCellForSpecials.
                cells[i].GetComponent<BoxCollider2D>().enabled = false;
                cells[i].transform.GetChild(0).tag = "tnt";
                cells[i].transform.GetChild(0).gameObject.AddComponent<TntStick>();
                GameObject[] plungers = GameObject.FindGameObjectsWithTag("plunger");
                // With exactly one plunger every stick takes its ID; with none or several, the IDs
                // come from MultipleTNTMapper's per-level table.
                if(plungers.Length == 1)
                {

                    cells[i].transform.GetChild(0).gameObject.GetComponent<TntStick>().ID = plungers[0].GetComponent<Plunger>().ID;
                }
                else
                {
                    MultipleTNTMapper(GridManager.currentLevel.levelNumber, i);
                }
            }
        }
    }
    /// <summary>
    /// Hard-coded table for levels 94, 95 and 98 that gives each listed stick tile the ID of the
    /// plunger that fires it. Because plunger IDs are tile indexes, each ID here must be the tile
    /// index of that plunger in the level's construction. Stick indexes not listed for the level
    /// get no ID here.
    /// </summary>
    private void MultipleTNTMapper(int level, int index)
    {
        if(level == 94)
        {

            if(index == 62 || index == 63 || index == 76 || index == 77 || index == 78 || index == 79 || index == 94 || index == 95)
            {
                cells[index].transform.GetChild(0).gameObject.GetComponent<TntStick>().ID = 12;
            }
            if(index == 80 || index == 81 || index == 96 || index == 97)
            {
                cells[index].transform.GetChild(0).gameObject.GetComponent<TntStick>().ID = 17;
            }
            if(index == 107 || index == 108 || index == 123 || index == 124 || index == 125 || index == 126 || index == 139 || index == 140)
            {
                cells[index].transform.GetChild(0).gameObject.GetComponent<TntStick>().ID = 74;
            }
            if (index == 67 || index == 68 || index == 83 || index == 84 || index == 99 || index == 100)
            {
                cells[index].transform.GetChild(0).gameObject.GetComponent<TntStick>().ID = 136;
            }
        }
        if(level == 95)
        {
            if(index == 18 || index == 33 || index == 34 || index == 35 || index == 50)
            {
                cells[index].transform.GetChild(0).gameObject.GetComponent<TntStick>().ID = 52;
            }
            if (index == 109 || index == 123 || index == 124 || index == 125 || index == 126 || index == 141)
            {
                cells[index].transform.GetChild(0).gameObject.GetComponent<TntStick>().ID = 61;
            }
            if (index == 25 || index == 40 || index == 41 || index == 42 || index == 57)
            {
                cells[index].transform.GetChild(0).gameObject.GetComponent<TntStick>().ID = 71;
            }
            if (index == 99 || index == 114 || index == 115)
            {
                cells[index].transform.GetChild(0).gameObject.GetComponent<TntStick>().ID = 128;
            }
            if (index == 102 || index == 117 || index == 118 || index == 119 || index == 134 || index == 134 || index == 135)
            {
                cells[index].transform.GetChild(0).gameObject.GetComponent<TntStick>().ID = 152;
            }
        }
        if(level == 98)
        {
            if (index == 115 || index == 116 || index == 130 || index == 131 || index == 132 || index == 147 || index == 148)
            {
                cells[index].transform.GetChild(0).gameObject.GetComponent<TntStick>().ID = 65;
            }
            if (index == 39 || index == 54 || index == 55 || index == 56 || index == 70 || index == 71)
            {
                cells[index].transform.GetChild(0).gameObject.GetComponent<TntStick>().ID = 101;
            }
        }
    }
    /// <summary>
    /// isActiveAndEnabled keeps a disabled manager from opening the chest; the condition needs an
    /// exact match, so a count that passes cellsToFill without equalling it never opens it.
    /// </summary>
    private void Update()
    {
        if(cellsToFill == currentFilled && isActiveAndEnabled && !chestOpened)
        {
            Cell.chestCell.GetComponent<BoxCollider2D>().enabled = true;
            // The chest child now shows chestOpen; CheckCellForSpecials marks the level complete
            // only if that sprite's name is chest_complete, so the asset name and the string there
            // must agree.
            Cell.chestCell.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = chestOpen;
            ChestAS.clip = ChestAC;
            ChestAS.Play();
            chestOpened = true;
        }
        
    }
    /// <summary>
    /// Runs from Cell.OnTriggerEnter2D on every entry. Effects are chosen by the name of the tile
    /// child's sprite, so renaming a sprite asset stops its effect. Tiles with no overlay sprite,
    /// such as value-0 tiles, fall through.
    /// </summary>
    public void CheckCellForSpecials(GameObject cell)
    {
        {
            // Clips are assigned on every call so the Play calls below use the TNT and portal
            // sounds.
            TntAS.clip = TntAC;
            PortalAS.clip = PortalAC;
            if (cell.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite != null)
            {
                if(cell.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name == "chest_complete")
                {
                    GridManager.currentLevel.cm.complete = true;
                }
                if (cell.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name == "tnt_plunger")
                {
                    // Swapping to the used sprite first stops a later visit from detonating again,
                    // provided that sprite is not also named tnt_plunger.
                    cell.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = tntPlungerUsed;
                    GameObject[] t = GameObject.FindGameObjectsWithTag("tnt");
                    foreach (GameObject g in t)
                    {
                        // Every TNT-tagged stick with this plunger's ID goes off; sound and camera
                        // shake are repeated per stick.
                        if (g.GetComponent<TntStick>().ID == cell.transform.GetChild(0).GetComponent<Plunger>().ID)
                        {
                            TntAS.Play();
                            Camera.main.GetComponent<CameraShake>().Shake();
                            g.GetComponent<SpriteRenderer>().sprite = null;
                            g.transform.parent.GetComponent<Cell>().UseCell();
                           
                            // Each detonated stick counts towards cellsToFill just like a tile the
                            // player entered.
                            GridManager.currentLevel.cm.currentFilled++;


                           // The explosion copy is placed at the stick's tile, parented alongside
                           // the tntExplosion template, and SetActive(true) makes it show even if
                           // the template object is inactive.
                           GameObject explode = Instantiate(tntExplosion, (g.transform.parent.transform.position), Quaternion.identity, tntExplosion.transform.parent);
                            explode.SetActive(true);
                        }
                    }
                }
                // Untagging the entered crystal before the search makes FindGameObjectWithTag
                // return the other crystal of the pair. For example, with two value-4 tiles,
                // stepping on either one untags it and finds the other. It then plays a portal
                // effect on both, untags the destination too and moves the player there.
                if (cell.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name == "crystal_1" && crystal_used_1 == false)
                {
                    crystal_used_1 = true;
                    PortalAS.Play();   
                    GameObject crystalEffect = Instantiate(crystalPortal, (cell.transform.position), Quaternion.identity, cell.transform);
                    crystalEffect.SetActive(true);
                    cell.transform.GetChild(0).tag = "Untagged";
                    GameObject destination = GameObject.FindGameObjectWithTag("crystal_1");
                    GameObject crystalEffect_1 = Instantiate(crystalPortal, (destination.transform.parent.transform.position), Quaternion.identity, destination.transform.parent.transform);
                    crystalEffect_1.SetActive(true);
                    destination.tag = "Untagged";
                    player.transform.position = destination.transform.position;
                    // The Player's moving, destination and currentCell are set to the target tile
                    // so its state matches the new position.
                    player.GetComponent<Player>().moving = false;
                    player.GetComponent<Player>().destination = destination.transform.parent.transform.position;
                    player.GetComponent<Player>().currentCell = destination.transform.parent.gameObject;
                    
                }
                // Same as crystal_1, with the second pair's tag, flag and portal effect.
                if (cell.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name == "crystal_2" && crystal_used_2 == false)
                {
                    crystal_used_2 = true;
                    PortalAS.Play();
                    GameObject crystalEffect = Instantiate(crystalPortal_2, (cell.transform.position), Quaternion.identity, cell.transform);
                    crystalEffect.SetActive(true);
                    cell.transform.GetChild(0).tag = "Untagged";
                    GameObject destination = GameObject.FindGameObjectWithTag("crystal_2");
                    GameObject crystalEffect_1 = Instantiate(crystalPortal_2, (destination.transform.parent.transform.position), Quaternion.identity, destination.transform.parent.transform);
                    crystalEffect_1.SetActive(true);
                    destination.tag = "Untagged";
                    player.transform.position = destination.transform.position;
                    player.GetComponent<Player>().moving = false;
                    player.GetComponent<Player>().destination = destination.transform.parent.transform.position;
                    player.GetComponent<Player>().currentCell = destination.transform.parent.gameObject;

                }
                // Same again for the third pair.
                if (cell.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name == "crystal_3" && crystal_used_3 == false)
                {
                    crystal_used_3 = true;
                    PortalAS.Play();
                    GameObject crystalEffect = Instantiate(crystalPortal_3, (cell.transform.position), Quaternion.identity, cell.transform);
                    crystalEffect.SetActive(true);
                    cell.transform.GetChild(0).tag = "Untagged";
                    GameObject destination = GameObject.FindGameObjectWithTag("crystal_3");
                    GameObject crystalEffect_1 = Instantiate(crystalPortal_3, (destination.transform.parent.transform.position), Quaternion.identity, destination.transform.parent.transform);
                    crystalEffect_1.SetActive(true);
                    destination.tag = "Untagged";
                    player.transform.position = destination.transform.position;
                    player.GetComponent<Player>().moving = false;
                    player.GetComponent<Player>().destination = destination.transform.parent.transform.position;
                    player.GetComponent<Player>().currentCell = destination.transform.parent.gameObject;

                }
            }

        }
    }
    
}
