/*
 * Moves the player cell by cell over GameContext.mapLevel, taking direction from arrow keys,
 * swipes or the joystick, and handles trigger contacts with tiles, dots and enemies. SetDir
 * methods accept a direction only when the neighbouring cell passes CheckValue; otherwise they
 * store it in nextDir as a queued turn. Each Move method builds its list of passable tile objects
 * when index is 0, then walks to them one at a time and retries the queued turn at each tile
 * reached. curI and curJ change only when a Background tile trigger fires.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerControler : MonoBehaviour
{
    /// <summary>
    /// Direction codes stored in dir and nextDir; 0 in either means no direction.
    /// </summary>
    private const int LEFT = 1;
    private const int RIGHT = 2;
    private const int UP = 3;
    private const int DOWN = 4;
    /// <summary>
    /// Starts at 0, so the player stands still until a SetDir call accepts a direction.
    /// </summary>
    private int dir;
    /// <summary>
    /// Row and column of the last Background tile entered; every map lookup and path build starts
    /// from them.
    /// </summary>
    public int curI;
    public int curJ;
    public float speedPlayer;
    /// <summary>
    /// Set when the last tile of the current path is reached; Update then skips movement until an
    /// accepted SetDir clears it.
    /// </summary>
    bool dontMove;
    public AudioClip eatDotExtraClip;
    public AudioClip eatDotEnemyClip;
    public AudioClip pacmanDie;
    public GameObject particle;
    /// <summary>
    /// Scale captured in Start; SetDirLeft mirrors its x and the other directions restore it.
    /// </summary>
    Vector3 scaleDefaul;
    // For MoveMode SWIPE
    Touch initialTouch = default(Touch);
    float distance;
    /// <summary>
    /// Limits each touch to one direction change; cleared when a touch ends.
    /// </summary>
    bool hasSwiped;

    /// <summary>
    /// Only value 2 enables TouchMove; SetTypeControlPlayer writes the values.
    /// </summary>
    int moveMode;
    GameObject arrow;
    Animator animPlayer;


    // Use this for initialization
    void Start()
    {
        scaleDefaul = gameObject.transform.localScale;
        // GetInt returns 0 when no mode was saved, which leaves swipe input off.
        moveMode = PlayerPrefs.GetInt("MoveMode");
        arrow = GameScreen.Instance.arrow;
        animPlayer = GetComponent<Animator>();
    }

    void FixedUpdate()
    {

    }

    /// <summary>
    /// Once a drag from the touch start passes 5 pixels, the larger axis decides and the sign of
    /// start minus current picks the side. For example, a drag from (100,100) to (103,110) gives
    /// deltaX -3 and deltaY -10, distance about 10.4, so SetDirUp runs. The arrow is turned even
    /// when SetDir only queues the turn.
    /// </summary>
    void TouchMove()
    {
        {
            foreach (var touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    initialTouch = touch;
                }
                else if (touch.phase == TouchPhase.Moved && !hasSwiped)
                {
                    float deltaX = initialTouch.position.x - touch.position.x;
                    float deltaY = initialTouch.position.y - touch.position.y;
                    distance = Mathf.Sqrt((deltaX * deltaX) + (deltaY * deltaY));
                    bool swipedSideways = Mathf.Abs(deltaX) > Mathf.Abs(deltaY);

                    if (distance > 5)
                    {
                        if (swipedSideways && deltaX > 0)
                        {
                            SetDirLeft();
                            arrow.transform.rotation = Quaternion.Euler(0, 0, -90);
                        }
                        else if (swipedSideways && deltaX <= 0)
                        {
                            SetDirRight();
                            arrow.transform.rotation = Quaternion.Euler(0, 0, 90);
                        }
                        else if (!swipedSideways && deltaY > 0)
                        {
                            SetDirDown();
                            arrow.transform.rotation = Quaternion.Euler(Vector3.zero);

                        }
                        else if (!swipedSideways && deltaY <= 0)
                        {
                            SetDirUp();
                            arrow.transform.rotation = Quaternion.Euler(0, 0, 180);
                        }

                        hasSwiped = true;
                    }
                }
                else if (touch.phase == TouchPhase.Ended)
                {
                    // Resetting both lets the next touch begin a fresh swipe.
                    initialTouch = new Touch();
                    hasSwiped = false;
                }
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Input and movement stop while any of these flags is set. Keys are tested in order, so
        // holding several arrows favours up, then down, right, left.
        if (!GameContext.gameOver && !GameContext.gameWin && !GameContext.isShowDialog && !GameContext.isPause && !GameContext.playerDie)
        {
            //check move right left up and down
            if (Input.GetKey(KeyCode.UpArrow))
            {
                SetDirUp();
            }
            else if (Input.GetKey(KeyCode.DownArrow))
            {
                SetDirDown();
            }
            else if (Input.GetKey(KeyCode.RightArrow))
            {
                SetDirRight();
            }
            else if (Input.GetKey(KeyCode.LeftArrow))
            {
                SetDirLeft();
            }

            // Only one move method runs per frame, continuing the current direction.
            if (dir == PlayerControler.UP && !dontMove)
            {
                MoveUp();
            }
            else if (dir == PlayerControler.DOWN && !dontMove)
            {
                MoveDown();
            }
            else if (dir == PlayerControler.LEFT && !dontMove)
            {
                MoveLeft();
            }
            else if (dir == PlayerControler.RIGHT && !dontMove)
            {
                MoveRight();
            }

            // Swipe input is read after the move, so it first affects the next frame.
            if (moveMode == 2)
            {
                TouchMove();
            }
        }

    }

    /// <summary>
    /// Accepts up only if it differs from dir and the cell above, curI - 1, is passable. Accepting
    /// resets index so MoveUp rebuilds its path from the current cell, clears dontMove and drops
    /// the queued turn. A blocked request goes to nextDir and is retried at each tile reached.
    /// </summary>
    public void SetDirUp()
    {
        if (dir != PlayerControler.UP)
        {
            if (CheckValue(GameContext.mapLevel[GameContext.curLevelMap, curI - 1, curJ]))
            {
                // Up and down rotate the sprite and restore the unmirrored scale.
                gameObject.transform.rotation = Quaternion.Euler(0, 0, 90);
                gameObject.transform.localScale = scaleDefaul;
                dir = PlayerControler.UP;
                index = 0;
                dontMove = false;
                nextDir = 0;
            }
            else
            {
                nextDir = UP;
            }
        }
    }

    /// <summary>
    /// Same as SetDirUp for the row below, curI + 1.
    /// </summary>
    public void SetDirDown()
    {
        if (dir != PlayerControler.DOWN)
        {
            if (CheckValue(GameContext.mapLevel[GameContext.curLevelMap, curI + 1, curJ]))
            {
                gameObject.transform.rotation = Quaternion.Euler(0, 0, 270);
                gameObject.transform.localScale = scaleDefaul;
                dir = PlayerControler.DOWN;
                index = 0;
                dontMove = false;
                nextDir = 0;
            }
            else
            {
                nextDir = DOWN;
            }
        }
    }

    /// <summary>
    /// Faces left by mirroring the x scale instead of rotating; the sign check avoids flipping an
    /// already mirrored sprite back. Otherwise works like SetDirUp with the cell at curJ - 1.
    /// </summary>
    public void SetDirLeft()
    {
        if (dir != PlayerControler.LEFT)
        {
            if (CheckValue(GameContext.mapLevel[GameContext.curLevelMap, curI, curJ - 1]))
            {
                gameObject.transform.rotation = Quaternion.Euler(0, 0, 360);
                float scaleX = gameObject.transform.localScale.x;
                if (scaleX > 0)
                {
                    gameObject.transform.localScale = new Vector3(scaleDefaul.x * -1, scaleDefaul.y, 1);
                }
                dir = PlayerControler.LEFT;
                index = 0;
                dontMove = false;
                nextDir = 0;
            }
            else
            {
                nextDir = LEFT;
            }
        }
    }

    /// <summary>
    /// Mirror of SetDirLeft: checks curJ + 1 and undoes a left mirror by restoring scaleDefaul.
    /// </summary>
    public void SetDirRight()
    {
        if (dir != PlayerControler.RIGHT)
        {
            if (CheckValue(GameContext.mapLevel[GameContext.curLevelMap, curI, curJ + 1]))
            {
                gameObject.transform.rotation = Quaternion.Euler(0, 0, 360);
                float scaleX = gameObject.transform.localScale.x;
                if (scaleX < 0)
                {
                    gameObject.transform.localScale = scaleDefaul;
                }
                dir = PlayerControler.RIGHT;
                index = 0;
                dontMove = false;
                nextDir = 0;
            }
            else
            {
                nextDir = RIGHT;
            }
        }
    }
    /// <summary>
    /// Position in the active path list, shared by all four move methods; 0 means the next call
    /// rebuilds the list from curI and curJ.
    /// </summary>
    int index = 0;
    List<GameObject> listRight;
    /// <summary>
    /// When index is 0, collects tiles named "map i j" along row curI from curJ up to the first
    /// blocking cell or maxJ, the current cell first. Each frame moves toward listRight[index] at
    /// speedPlayer units per second. For example, with columns 4 to 6 passable and 7 blocked,
    /// starting at 4 gives three targets; after the third arrival dontMove stops the player.
    /// </summary>
    void MoveRight()
    {
        if (index == 0)
        {
            listRight = new List<GameObject>();
            for (int j = curJ; j < GameContext.maxJ; j++)
            {
                int k = GameContext.mapLevel[GameContext.curLevelMap, curI, j];
                if (CheckValue(k))
                {
                    // Tiles must carry this name pattern, since the scene is searched by name on
                    // each rebuild.
                    GameObject mapObj = GameObject.Find("map " + curI + " " + j);
                    if (!listRight.Contains(mapObj))
                    {
                        listRight.Add(mapObj);
                    }
                }
                else
                {
                    break;
                }
            }
        }
        // Empty when the current cell itself fails CheckValue; the player then stays put.
        if (listRight.Count == 0)
        {
            return;
        }
        GameObject nextgameObject = listRight[index];
        Vector3 targetPos = nextgameObject.transform.position;
        if (listRight != null)
        {
            transform.position = Vector3.MoveTowards(transform.position, targetPos, speedPlayer * Time.deltaTime);
        }
        // check end move or not
        float posX = transform.position.x;
        float posY = transform.position.y;
        // A target counts as reached when both coordinates round to the same tenth.
        if (Math.Round(posX, 1) == Math.Round(targetPos.x, 1))
        {
            if (Math.Round(posY, 1) == Math.Round(targetPos.y, 1))
            {
                // Advancing before the queued turn matters: an accepted turn resets index to 0, so
                // the new direction's next call rebuilds its path.
                index++;
                if (nextDir != 0)
                {
                    if (nextDir == UP)
                    {
                        SetDirUp();
                    }
                    else if (nextDir == DOWN)
                    {
                        SetDirDown();
                    }
                    else if (nextDir == LEFT)
                    {
                        SetDirLeft();
                    }
                    else if (nextDir == RIGHT)
                    {
                        SetDirRight();
                    }
                }
                // Past the last tile, movement halts and index 0 makes the next accepted direction
                // build a new path.
                if (index == listRight.Count)
                {
                    index = 0;
                    dontMove = true;


                }
            }
        }
    }

    List<GameObject> listLeft;
    /// <summary>
    /// Same scheme as MoveRight, walking row curI toward column 0.
    /// </summary>
    void MoveLeft()
    {
        if (index == 0)
        {
            listLeft = new List<GameObject>();
            for (int j = curJ; j >= 0; j--)
            {
                int k = GameContext.mapLevel[GameContext.curLevelMap, curI, j];
                if (CheckValue(k))
                {
                    GameObject mapObj = GameObject.Find("map " + curI + " " + j);
                    if (!listLeft.Contains(mapObj))
                    {
                        listLeft.Add(mapObj);
                    }
                }
                else
                {
                    break;
                }
            }
        }
        if (listLeft.Count == 0)
        {
            return;
        }
        GameObject nextgameObject = listLeft[index];
        Vector3 targetPos = nextgameObject.transform.position;
        if (listLeft != null)
        {
            transform.position = Vector3.MoveTowards(transform.position, targetPos,
           speedPlayer * Time.deltaTime);
        }
        // check end move or not
        float posX = transform.position.x;
        float posY = transform.position.y;
        if (Math.Round(posX, 1) == Math.Round(targetPos.x, 1))
        {
            if (Math.Round(posY, 1) == Math.Round(targetPos.y, 1))
            {
                index++;
                if (nextDir != 0)
                {
                    if (nextDir == UP)
                    {
                        SetDirUp();
                    }
                    else if (nextDir == DOWN)
                    {
                        SetDirDown();
                    }
                    else if (nextDir == LEFT)
                    {
                        SetDirLeft();
                    }
                    else if (nextDir == RIGHT)
                    {
                        SetDirRight();
                    }
                }
                if (index == listLeft.Count)
                {
                    dontMove = true;
                    index = 0;

                }
            }
        }
    }

    List<GameObject> listUp;
    /// <summary>
    /// Same scheme as MoveRight, walking column curJ toward row 0.
    /// </summary>
    void MoveUp()
    {
        if (index == 0)
        {
            listUp = new List<GameObject>();
            for (int i = curI; i >= 0; i--)
            {
                int k = GameContext.mapLevel[GameContext.curLevelMap, i, curJ];
                if (CheckValue(k))
                {
                    GameObject mapObj = GameObject.Find("map " + i + " " + curJ);
                    if (!listUp.Contains(mapObj))
                    {
                        listUp.Add(mapObj);
                    }
                }
                else
                {
                    break;
                }
            }
        }
        if (listUp.Count == 0)
        {
            return;
        }
        GameObject nextgameObject = listUp[index];
        Vector3 targetPos = nextgameObject.transform.position;
        if (listUp != null)
        {
            transform.position = Vector3.MoveTowards(transform.position, targetPos,
           speedPlayer * Time.deltaTime);
        }
        // check end move or not
        float posX = transform.position.x;
        float posY = transform.position.y;
        if (Math.Round(posX, 1) == Math.Round(targetPos.x, 1))
        {
            if (Math.Round(posY, 1) == Math.Round(targetPos.y, 1))
            {
                index++;
                if (nextDir != 0)
                {
                    if (nextDir == UP)
                    {
                        SetDirUp();
                    }
                    else if (nextDir == DOWN)
                    {
                        SetDirDown();
                    }
                    else if (nextDir == LEFT)
                    {
                        SetDirLeft();
                    }
                    else if (nextDir == RIGHT)
                    {
                        SetDirRight();
                    }
                }
                if (index == listUp.Count)
                {
                    dontMove = true;
                    index = 0;

                }
            }

        }
    }
    List<GameObject> listDown;
    /// <summary>
    /// Same scheme as MoveRight, walking column curJ toward maxI.
    /// </summary>
    void MoveDown()
    {
        if (index == 0)
        {
            listDown = new List<GameObject>();
            for (int i = curI; i < GameContext.maxI; i++)
            {
                int k = GameContext.mapLevel[GameContext.curLevelMap, i, curJ];
                if (CheckValue(k))
                {
                    GameObject mapObj = GameObject.Find("map " + i + " " + curJ);
                    if (!listDown.Contains(mapObj))
                    {
                        listDown.Add(mapObj);
                    }
                }
                else
                {
                    break;
                }
            }
        }
        if (listDown.Count == 0)
        {
            return;
        }
        GameObject nextgameObject = listDown[index];
        Vector3 targetPos = nextgameObject.transform.position;
        if (listDown != null)
        {
            transform.position = Vector3.MoveTowards(transform.position, targetPos,
           speedPlayer * Time.deltaTime);
        }
        // check end move or not
        float posX = transform.position.x;
        float posY = transform.position.y;
        if (Math.Round(posX, 1) == Math.Round(targetPos.x, 1))
        {
            if (Math.Round(posY, 1) == Math.Round(targetPos.y, 1))
            {
                index++;
                if (nextDir != 0)
                {
                    if (nextDir == UP)
                    {
                        SetDirUp();
                    }
                    else if (nextDir == DOWN)
                    {
                        SetDirDown();
                    }
                    else if (nextDir == LEFT)
                    {
                        SetDirLeft();
                    }
                    else if (nextDir == RIGHT)
                    {
                        SetDirRight();
                    }
                }
                if (index == listDown.Count)
                {
                    dontMove = true;
                    index = 0;


                }
            }
        }
    }

    /// <summary>
    /// Exactly these eight map codes are passable; any other code blocks both direction changes and
    /// path building.
    /// </summary>
    bool CheckValue(int value)
    {
        if (value == 0 || value == 7 || value == 6 || value == 101 || value == 102 || value == 103 || value == 104 || value == 100)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Turn that was blocked when requested; cleared to 0 when any direction is accepted.
    /// </summary>
    int nextDir;

    #region Joy monitoring

    /// <summary>
    /// The joystick event is static, so the handler is added on enable and removed on disable and
    /// destroy.
    /// </summary>
    void OnEnable()
    {
        EasyJoystick.On_JoystickMove += On_JoystickMove;
    }
    void OnDisable()
    {
        EasyJoystick.On_JoystickMove -= On_JoystickMove;
    }
    void OnDestroy()
    {
        EasyJoystick.On_JoystickMove -= On_JoystickMove;
    }

    /// <summary>
    /// Axis2Angle(true) is taken as degrees with 0 pointing up. The exact boundaries 45, 130, -130
    /// and -45 trigger nothing.
    /// </summary>
    void On_JoystickMove(MovingJoystick move)
    {
        if (!GameContext.playerDie)
        {
            // For example, an angle of 100 selects SetDirRight. Unlike Update, this runs even
            // while paused or a dialog shows.
            float joyAngle = move.Axis2Angle(true);

            if (-45f < joyAngle && joyAngle < 45f)
            {
                SetDirUp();
            }

            if (45f < joyAngle && joyAngle < 130f)
            {
                SetDirRight();
            }

            if (130f < joyAngle || joyAngle < -130f)
            {
                SetDirDown();
            }

            if (-130f < joyAngle && joyAngle < -45f)
            {
                SetDirLeft();
            }
        }
    }
    #endregion
    /// <summary>
    /// Filled with every MoveEnemy2 in the scene each time a power dot is eaten.
    /// </summary>
    MoveEnemy2[] enms;
    /// <summary>
    /// Background tiles update curI and curJ; dots are removed and counted down; enemies are
    /// checked in a separate if, not an else.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Background")
        {
            curI = GameUtil.Instance().getI(other.gameObject);
            curJ = GameUtil.Instance().getJ(other.gameObject);
        }
        else if (other.gameObject.tag == "Dot")
        {
            // A dot of type 2 sets the animator StateMon to 1 and calls Fear on every enemy.
            if (other.gameObject.GetComponent<PacDot>().typeDot == 2)
            {
                animPlayer.SetInteger("StateMon", 1);
                enms = FindObjectsOfType<MoveEnemy2>();
                foreach (MoveEnemy2 item in enms)
                {
                    item.Fear();
                }
                SoundManager.PlaySound(eatDotExtraClip);
            }
            Destroy(other.gameObject);
            // NUMBER_DOT is a global count; reaching 0 triggers GameWin.
            GameContext.NUMBER_DOT--;
            if (GameContext.NUMBER_DOT == 0)
            {
                //kiem tra win
                Debug.Log("Game Win");
                GameScreen.Instance.GameWin();

            }
            // Destroy takes effect at the end of the frame, so the dot's position can still be
            // read here.
            Instantiate(particle,other.gameObject.transform.localPosition,Quaternion.identity);
        }

        if (other.gameObject.tag == "Enemy")
        {
            MoveEnemy2 scriptEnm = other.gameObject.GetComponent<MoveEnemy2>();
            // A non-frightened enemy kills the player, once while a death runs; a frightened one is
            // eaten and replaced by its death spawn.
            if (scriptEnm.fearPacMan == false)
            {
                if (!GameContext.playerDie)
                {
                    StartCoroutine(PacMonDie());
                }

            }
            else
            {
                GameScreen.Instance.SpawnEnemyDie(other.gameObject.transform, scriptEnm.typeEnemy);
                SoundManager.PlaySound(eatDotEnemyClip); // ghost dead
                Destroy(other.gameObject);
            }
        }
    }
    /// <summary>
    /// Sets playerDie for the length of the death clip, which freezes movement and input and blocks
    /// a second death. It then restores music, clears the flag before destroying the player and
    /// calls GameScreen.PacmanDie.
    /// </summary>
    IEnumerator PacMonDie()
    {
        SoundManager.PlaySound(pacmanDie);
        GameContext.playerDie = true;
        GameManager.Instance.MuteMusic();
        yield return new WaitForSeconds(pacmanDie.length);
        GameContext.playerDie = false;
        GameManager.Instance.PlayMusic();
        Destroy(this.gameObject);
        GameScreen.Instance.PacmanDie();
    }

}
