/*
 * Drives a 2D shooter from touches in the lower half of the screen. Start spawns the chosen weapon
 * prefab as a child and reads that weapon's move speed. Each Update raises the tap-to-start event
 * once, then sets horizontal velocity toward each held touch and fires the child weapon. The
 * minigun needs a spin-up coroutine before firing and a wind-down coroutine on release, and the
 * game-over event freezes all movement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerDriver : MonoBehaviour
{
    /// <summary>
    /// Indexed by the saved weapon choice, so it needs at least five entries for the minigun checks
    /// in Update to work.
    /// </summary>
    public GameObject[] player;
    private float vertical;
    private float horizontal;
    private GameObject selectedPlayer;
    public int moveSpeed = 0;
    [SerializeField]
    protected Vector2 xCon;
    private Vector2 playerPos;
    public bool checkTabToStart = false;
    public bool CheckGameOverEnabled = false;

    private Rigidbody2D rb;

    //TouchPhases
    private Touch touch;
    private Vector3 touchPosition;
    private Vector3 whereToMove;
    private bool isMoving = false;
    private float previousDistanceToTouchPos = 0;
    private float CurrentDistanceToTouchPos;

    //MiniGun
    private bool miniGunWaitEnded = true;
    public float miniGunEndSound = 2.481f;
    private bool miniGunWaitShooting;
    public float miniGunStartSound = 1.358f;
    private bool miniGunWaitStart;
    private int weaponChoiceNumber;
    /// <summary>
    /// Static event, so a single subscription hears the start tap from any PlayerDriver.
    /// </summary>
    public delegate void gameTabStartEnabled();
    public static event gameTabStartEnabled OnTabToStart;

    /// <summary>
    /// Subscribing here and removing the handler in OnDisable keeps a disabled driver from being
    /// flagged by a later game over.
    /// </summary>
    void OnEnable()
    {
        GameManager.OnGameOver += gameOverEnabled;
    }

    void OnDisable()
    {
        GameManager.OnGameOver -= gameOverEnabled;
    }

    // Use this for initialization
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        // The saved choice must be a valid index into player, or this throws before moveSpeed is
        // set.
        weaponChoiceNumber = PlayerPrefs.GetInt("weaponChoice", 0);
        selectedPlayer = player[weaponChoiceNumber];
        // Spawned as a child so that GetComponentInChildren in Update finds the weapon's firing
        // script.
        Instantiate(selectedPlayer, new Vector3(gameObject.transform.position.x, gameObject.transform.position.y), Quaternion.identity, gameObject.transform);

        // Each weapon has its own saved speed with its own default; e.g. the rifle defaults to 9
        // and the minigun to 17.
        if (weaponChoiceNumber == 0)
        {
            moveSpeed = PlayerPrefs.GetInt("CrossbowMoveValue", 2);
        }
        else if (weaponChoiceNumber == 1)
        {
            moveSpeed = PlayerPrefs.GetInt("PistolMoveValue", 5);
        }
        else if (weaponChoiceNumber == 2)
        {
            moveSpeed = PlayerPrefs.GetInt("RifleMoveValue", 9);
        }
        else if (weaponChoiceNumber == 3)
        {
            moveSpeed = PlayerPrefs.GetInt("DoubleBarrelMoveValue", 13);
        }
        else if (weaponChoiceNumber == 4)
        {
            moveSpeed = PlayerPrefs.GetInt("MiniGunMoveValue", 17);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (CheckGameOverEnabled == false) {
            // While moving, the gap to the last touch point is measured at the start of the frame,
            // before the touches are handled.
            if (isMoving)
            {
                CurrentDistanceToTouchPos = (touchPosition - transform.position).magnitude;
            }

            //check for touch count
            if (Input.touchCount > 0)
            {
                // Unless something has subscribed to OnTabToStart, checkTabToStart stays false and
                // the start check runs again on every touch frame.
                if (OnTabToStart != null)
                {

                    // The start event is raised only once per round; checkTabToStart stays true
                    // afterwards.
                    if (checkTabToStart == false)
                    {
                        Touch[] myTouches = Input.touches;
                        for (int i = 0; i < Input.touchCount; i++)
                        {
                            //check if touch is in the lower half of the screen
                            if (myTouches[i].position.y < Screen.height / 2)
                            {
                                checkTabToStart = true;
                                OnTabToStart();
                                break;

                            }
                        }

                    }

                }

                //check for touches
                Touch[] myTouch = Input.touches;
                // With several lower-half touches, each one overwrites touchPosition and the
                // velocity, so the last touch handled wins.
                for (int i = 0; i < Input.touchCount; i++)
                {
                    //check if touch is in the lower half of the screen
                    if (myTouch[i].position.y < Screen.height / 2)
                    {
                        if (myTouch[i].phase == TouchPhase.Began || myTouch[i].phase == TouchPhase.Moved || myTouch[i].phase == TouchPhase.Stationary)
                        {
                            // Each held touch keeps this frame's measure as the previous one, so a
                            // release only stops movement if the shooter drifted away from the touch
                            // point since the last frame's measure.
                            previousDistanceToTouchPos = CurrentDistanceToTouchPos;
                            CurrentDistanceToTouchPos = 0;
                            isMoving = true;
                            // Depth is cleared so the gap is measured only in the 2D plane.
                            touchPosition = Camera.main.ScreenToWorldPoint(myTouch[i].position);
                            touchPosition.z = 0f;
                            whereToMove = touchPosition - transform.position;
                            // Only x is driven, and it shrinks as the shooter nears the touch
                            // point; with the touch 3 units right and moveSpeed 5, the velocity is
                            // 15 and then smaller on later frames.
                            rb.velocity = new Vector2(whereToMove.x * moveSpeed, 0 * moveSpeed);
                            if (selectedPlayer == player[0])
                            {
                                 GetComponentInChildren<PlayerCrossBow>().fireProjectile();
                            }

                            if (selectedPlayer == player[1])
                            {
                                GetComponentInChildren<PlayerPistol>().fireProjectile();
                            }

                            if (selectedPlayer == player[2])
                            {
                                GetComponentInChildren<PlayerRifle>().fireProjectile();
                            }

                            if (selectedPlayer == player[3])
                            {
                                GetComponentInChildren<PlayerDoubleBarrel>().fireProjectile();
                            }

                            // Once MiniGunEnd is running, miniGunWaitEnded is false and the
                            // minigun neither spins up nor fires until the wind-down sound ends.
                            if (selectedPlayer == player[4] && miniGunWaitEnded == true)
                            {
                                if (miniGunWaitShooting == false && miniGunWaitStart == false)
                                {
                                    StartCoroutine(MiniGunStart());
                                }
                                // The first touch starts the spin-up, and firing is held back
                                // until MiniGunStart clears miniGunWaitStart.
                                if (miniGunWaitStart == false)
                                {
                                    GetComponentInChildren<PlayerMiniGun>().fireProjectile();
                                }

                            }

                        }
                        if (myTouch[i].phase == TouchPhase.Ended)
                        {
                            // For example, a previous gap of 1.5 and a gap of 2.0 this frame mean
                            // the shooter moved away, so it is stopped.
                            if (CurrentDistanceToTouchPos > previousDistanceToTouchPos)
                            {
                                isMoving = false;
                                rb.velocity = Vector2.zero;

                            }

                            if (isMoving == true)
                            {
                                // The current gap is stored here, so the next release compares
                                // against it.
                                previousDistanceToTouchPos = (touchPosition - transform.position).magnitude;
                            }
                            if (selectedPlayer == player[4] && miniGunWaitEnded == true)
                            {
                                StartCoroutine(MiniGunEnd());

                            }
                        }

                    }

                }

            }
        }

        // Runs every frame after game over, so any velocity set before the flag was raised is
        // cleared.
        if (CheckGameOverEnabled == true)
        {
            isMoving = false;
            rb.velocity = Vector2.zero;
        }
    }

    void gameOverEnabled()
    {
        CheckGameOverEnabled = true;
    }

    IEnumerator MiniGunEnd()
    {
        // Clearing miniGunWaitShooting at the end lets the next touch run the spin-up again.
        miniGunWaitEnded = false;
        FindObjectOfType<AudioManager>().Play("MiniGunEnd");
        yield return new WaitForSeconds(miniGunEndSound);
        miniGunWaitEnded = true;
        miniGunWaitShooting = false;


    }

    IEnumerator MiniGunStart()
    {
        // miniGunWaitShooting stays true until MiniGunEnd finishes, so holding the touch does not
        // restart the spin-up.
        miniGunWaitStart = true;
        miniGunWaitShooting = true;
        FindObjectOfType<AudioManager>().Play("MiniGunStart");
        yield return new WaitForSeconds(miniGunStartSound);
        miniGunWaitStart = false;
    }
}
