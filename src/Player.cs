/*
 * Moves the player between grid cells in straight lines on click or tap, animates the walk, and
 * handles level completion. CastRayFromTouch picks a cell and uses CastRay to check that the path
 * back to the player is open; ClickToMove then sets destination, currentCell and moving. Update
 * steps toward destination and plays the matching animation. On arrival, if
 * GridManager.currentLevel.cm.complete, the level counters in PlayerPrefs advance, sound and
 * fireworks play, and DelaySceneReload reloads the scene or loads MainMenu once the win clip ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{
    /// <summary>
    /// Set with each move; Update only reads it to choose the sprite flip, so up and down moves
    /// keep whichever flip was last set.
    /// </summary>
    private Vector2 direction;
    [SerializeField] float speed = 4f;

    public Vector2 destination;
    public bool moving;

    public GameObject currentCell;
    public GameObject playerGO;
    [SerializeField] float distance = 10;

    public GameObject LEFT_KEY;
    public GameObject RIGHT_KEY;
    public GameObject UP_KEY;
    public GameObject DOWN_KEY;

    Color keyStartColor;
    Color keyPressColor;

    public AudioSource YouWinAS;
    public AudioClip YouWinAC;

    public FireWorkManager fwm;

    private bool levelFinished;

    public LayerMask tapMask;
    public LayerMask clickMask;

    void Start()
    {
        // Assigned here so that YouWinAS.Play() plays the win clip.
        YouWinAS.clip = YouWinAC;
        keyStartColor = LEFT_KEY.GetComponent<Image>().color;
        keyPressColor = new Color (44f / 255f, 63f / 255f, 81f / 255f);
        // The starting cell comes from the level, so GridManager.currentLevel must be set before
        // Start runs.
        currentCell = GridManager.currentLevel.startCell;
    }

    // Update is called once per frame
    void Update()
    {
        // Mouse presses are ignored while a move is under way.
        if (Input.GetMouseButtonDown(0) && !moving)
        {
            CastRayFromTouch(Input.mousePosition);
        }

        int fingerCount = Input.touchCount;
        // Only a single-finger touch counts, and it acts when the finger lifts.
        if (fingerCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Ended)
            {
                CastRayFromTouch(touch.position);
            }
        }


        // On release, each arrow key's on-screen image returns to scale 1 and its starting color.
        if (Input.GetKeyUp(KeyCode.LeftArrow)) {
          LEFT_KEY.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
          LEFT_KEY.GetComponent<Image>().color = keyStartColor;
        }
        if (Input.GetKeyUp(KeyCode.RightArrow)) {
          RIGHT_KEY.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
          RIGHT_KEY.GetComponent<Image>().color = keyStartColor;
        }
        if (Input.GetKeyUp(KeyCode.UpArrow)) {
          UP_KEY.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
          UP_KEY.GetComponent<Image>().color = keyStartColor;
        }
        if (Input.GetKeyUp(KeyCode.DownArrow)) {
          DOWN_KEY.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
          DOWN_KEY.GetComponent<Image>().color = keyStartColor;
        }

        if (!moving) {
            playerGO.GetComponent<Animator>().Play("playerIdle");
        }

        if (moving)
        {
            // Steps speed * deltaTime units per frame, so the default speed of 4 covers 4 units
            // per second, and it lands exactly on destination; destination has z 0, so z moves to
            // 0 as well.
            transform.position = Vector3.MoveTowards(transform.position, destination, Time.deltaTime * speed);
            if (direction == Vector2.left)
            {
                playerGO.GetComponent<SpriteRenderer>().flipX = false;
                playerGO.GetComponent<Animator>().Play("playerWalk");
            }

            if (direction == Vector2.right)
            {
                playerGO.GetComponent<SpriteRenderer>().flipX = true;
                playerGO.GetComponent<Animator>().Play("playerWalk");
            }

            if (direction == Vector2.up || direction == Vector2.down)
            {
                playerGO.GetComponent<Animator>().Play("playerWalk");
            }

            // The Vector2 cast leaves z out of the arrival check.
            if ((Vector2)transform.position == destination)
            {
                moving = false;
                playerGO.GetComponent<Animator>().Play("playerIdle");

                // LEVEL COMPLETION
                // Runs once; levelFinished stops a later arrival during the win delay repeating it.
                if (GridManager.currentLevel.cm.complete && !levelFinished)
                {
                    levelFinished = true;
                    // Example: finishing with Current_Level 7 stores 8, and Current_Highest_Level
                    // rises to 8 if it was lower; once Current_Level reaches 101, the highest
                    // level is left unchanged.
                    PlayerPrefs.SetInt("Current_Level", PlayerPrefs.GetInt("Current_Level") + 1);
                    if (PlayerPrefs.GetInt("Current_Level") < 101 ) if (PlayerPrefs.GetInt("Current_Highest_Level") < PlayerPrefs.GetInt("Current_Level")) PlayerPrefs.SetInt("Current_Highest_Level", PlayerPrefs.GetInt("Current_Level"));
                    YouWinAS.Play();
                    fwm.LaunchFireWorks();
                    // The scene change waits for the full length of the win clip.
                    StartCoroutine(DelaySceneReload(YouWinAC.length));
                }

            }
        }

    }

    void CastRayFromTouch(Vector3 pos)
    {
        // A zero-direction ray hits only colliders at the pressed point, limited to clickMask and
        // distance.
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(pos), Vector2.zero, distance, clickMask);

        if (hit.collider != null)
        {
            // Only objects named exactly "Cell" are targets, and a move needs the target in the
            // current row or column; tapping the current cell matches no comparison, so nothing
            // happens.
            if (hit.transform.gameObject.name == "Cell")
            {
                // Same row: the ray runs from the tapped cell back toward the player. Example:
                // current cellIndex 2, tapped 5 casts left from cell 5 and, if the Player is hit
                // first, walks right.
                if (currentCell.GetComponent<Cell>().rowIndex == hit.transform.gameObject.GetComponent<Cell>().rowIndex)
                {
                    if (currentCell.GetComponent<Cell>().cellIndex < hit.transform.gameObject.GetComponent<Cell>().cellIndex)
                    {
                        if (CastRay(hit.transform.position, Vector2.left))
                        {
                            ClickToMove(hit.transform.gameObject);
                            direction = Vector2.right;
                        }
                    }

                    if (currentCell.GetComponent<Cell>().cellIndex > hit.transform.gameObject.GetComponent<Cell>().cellIndex)
                    {
                        if (CastRay(hit.transform.position, Vector2.right))
                        {
                            ClickToMove(hit.transform.gameObject);
                            direction = Vector2.left;
                        }                    
                    }
                }

                // Same column: a higher rowIndex means moving down, checked by a ray cast up from
                // the target.
                if (currentCell.GetComponent<Cell>().cellIndex == hit.transform.gameObject.GetComponent<Cell>().cellIndex)
                {
                    if (currentCell.GetComponent<Cell>().rowIndex < hit.transform.gameObject.GetComponent<Cell>().rowIndex)
                    {
                        if (CastRay(hit.transform.position, Vector2.up))
                        {
                            ClickToMove(hit.transform.gameObject);
                            direction = Vector2.down;
                        }
                    }
                    if (currentCell.GetComponent<Cell>().rowIndex > hit.transform.gameObject.GetComponent<Cell>().rowIndex)
                    {
                        if (CastRay(hit.transform.position, Vector2.down))
                        {
                            ClickToMove(hit.transform.gameObject);
                            direction = Vector2.up;
                        }
                    }
                }

            }

        }
    }

    void ClickToMove(GameObject targetCell)
    {
        // currentCell changes at once, before the walk ends, so the next tap is measured from the
        // target cell.
        destination = targetCell.transform.position;
        currentCell = targetCell;
        moving = true;
    }

    /// <summary>
    /// Example: after the last level Current_Level is 101, so MainMenu loads instead of the level
    /// reloading.
    /// </summary>
    IEnumerator DelaySceneReload(float delayLength)
    {
        yield return new WaitForSeconds(delayLength);
        if (PlayerPrefs.GetInt("Current_Level") < 101) SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        else QuitGame();
    }

    public void QuitGame()
    {
        StartCoroutine(LoadGameWorldAsync());
    }

    IEnumerator LoadGameWorldAsync()
    {
        // Yields each frame until the load finishes.
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("MainMenu");
        while (!asyncLoad.isDone)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Returns true only when the first tapMask collider along the unbounded ray is tagged
    /// "Player", so anything on that mask in between blocks the move.
    /// </summary>
    bool CastRay(Vector3 pos, Vector2 _direction)
    {
        bool navigable = false;
        RaycastHit2D hit = Physics2D.Raycast(pos, _direction, float.PositiveInfinity, tapMask);
        if (hit.collider != null)
        {
            if (hit.collider.tag == "Player")
            {
                navigable = true;
            }

        }
        return navigable;
    }
}
