/*
 * Runs the game's screen flow as a state machine held in menuState. Start hides the players,
 * health manager, gun and every overlay. Update then polls keys each frame to move between the
 * main menu, help, credits, a timed ready/go countdown and play. Once hasGameEnded is true and
 * menuState holds a win or perfect value, Update shows the matching overlay and waits for Escape
 * (back to the main menu with scores zeroed) or Space (rematch). StartGame serves both the first
 * start and the rematch: it activates the players and health manager and raises the ready overlay,
 * and the countdown then enables the gun.
 */
using UnityEngine;

/// <summary>
/// Screen states for MenuScript.Update; the four win and perfect values are only acted on while
/// hasGameEnded is true.
/// </summary>
public enum MENU
{
    MAIN,
    GAME,
    HELP,
    CREDITS,
    READY,
    GO,
    P1WIN,
    P1PERFECT,
    P2WIN,
    P2PERFECT
}

public class MenuScript : MonoBehaviour
{
    /// <summary>
    /// player1, player2 and healthManager are overwritten by tag lookups in Start; the overlay
    /// objects must be assigned in the Inspector because Start dereferences them at once.
    /// </summary>
    public GameObject player1, player2, healthManager, mainMenu, helpMenu, creditsMenu, readyMenu, goMenu, p1WinMenu, p1PerfectMenu,p2WinMenu ,p2PerfectMenu;

    /// <summary>
    /// Read every frame by Update; this class only ever sets it to false, in Start.
    /// </summary>
    public bool hasGameEnded;

    private GunScript gunScript;

    private HealthManagerScript healthManagerScript;
    private Player1MovementScript p1MovementScript;
    private Player2MovementScript p2MovementScript;

    private BackgroundMusicPlayerScript bgmPlayerScript;
    private ScoreBoardScript scoreBoardScript;

    public MENU menuState;
    /// <summary>
    /// menuTimer gathers Time.deltaTime during READY and GO; menuTimerDuration (0.5 s from Start)
    /// is how long each of those two overlays stays up, about one second in all.
    /// </summary>
    public float menuTimer, menuTimerDuration;

    // Use this for initialization
    void Start()
    {
        // Each tag must match an object in the scene, since every lookup result is used straight
        // away.
        player1 = GameObject.FindWithTag("Player1");
        player2 = GameObject.FindWithTag("Player2");
        p1MovementScript = player1.GetComponent<Player1MovementScript>();
        p2MovementScript = player2.GetComponent<Player2MovementScript>();

        healthManager = GameObject.FindWithTag("HealthManager");
        healthManagerScript = healthManager.GetComponent<HealthManagerScript>();

        gunScript = GameObject.FindWithTag("MainCamera").GetComponent<GunScript>();

        scoreBoardScript = GameObject.FindWithTag("ScoreBoardManager").GetComponent<ScoreBoardScript>();
        bgmPlayerScript = GameObject.FindWithTag("BGMPlayer").GetComponent<BackgroundMusicPlayerScript>();

        // Everything playable starts off so only the main menu is live; StartGame turns players
        // and health back on, and the gun waits for the end of GO.
        p1MovementScript.enabled = false;
        p2MovementScript.enabled = false;

        player1.SetActive(false);
        player2.SetActive(false);

        healthManager.SetActive(false);

        helpMenu.SetActive(false);
        creditsMenu.SetActive(false);

        readyMenu.SetActive(false);
        goMenu.SetActive(false);

        p1WinMenu.SetActive(false);
        p1PerfectMenu.SetActive(false);
        p2WinMenu.SetActive(false);
        p2PerfectMenu.SetActive(false);

        gunScript.enabled = false;

        menuTimer = 0f;
        menuTimerDuration = 0.5f;

        hasGameEnded = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Only one branch of this chain runs per frame, so the key that changes state is not also
        // read by the new state in the same frame.
        if (menuState == MENU.MAIN)
        {
            if (Input.GetKeyDown(KeyCode.Space) == true)
            {
                // StartGame shows the ready overlay; setting READY afterwards starts the countdown
                // with menuTimer at 0, left there by Start or by the last GO step.
                StartGame();
                bgmPlayerScript.PlayGameMusic();
                menuState = MENU.READY;
                scoreBoardScript.scoreObject.SetActive(true);
            }
            else if (Input.GetKeyDown(KeyCode.F1) == true)
            {
                ShowHelp();
                menuState = MENU.HELP;
            }
            else if(Input.GetKeyDown(KeyCode.Return) == true || Input.GetKeyDown(KeyCode.KeypadEnter) == true)
            {
                ShowCredits();
                menuState = MENU.CREDITS;
            }
            else if(Input.GetKeyDown(KeyCode.Escape) == true)
            {
                QuitGame();
            }
        }
        else if (menuState == MENU.HELP)
        {
            if (Input.GetKeyDown(KeyCode.Escape) == true)
            {
                helpMenu.SetActive(false);
                menuState = MENU.MAIN;
            }
        }
        else if(menuState == MENU.CREDITS)
        {
            if(Input.GetKeyDown(KeyCode.Escape) == true)
            {
                creditsMenu.SetActive(false);
                menuState = MENU.MAIN;
            }
        }
        else if(menuState == MENU.READY)
        {
            // At 60 frames per second (about 0.0167 s each) roughly 30 frames pass before GO
            // shows; resetting menuTimer lets the GO phase time its own 0.5 s.
            menuTimer += Time.deltaTime;
            if(menuTimer >= menuTimerDuration)
            {
                ShowGo();
                readyMenu.SetActive(false);
                menuTimer = 0f;
                menuState = MENU.GO;
            }
        }
        else if(menuState == MENU.GO)
        {
            menuTimer += Time.deltaTime;
            if(menuTimer >= menuTimerDuration)
            {
                goMenu.SetActive(false);
                menuTimer = 0f;
                // Shooting is enabled only here, so no shots can happen during the ready/go
                // overlays.
                gunScript.enabled = true;
                menuState = MENU.GAME;
            }
        }

        // This block sits outside the chain above, so it is checked in every state; the Show call
        // repeats each frame and keeps the result overlay on.
        if (hasGameEnded == true)
        {
            if(menuState == MENU.P1WIN)
            {
                ShowP1Win();
            }
            else if(menuState == MENU.P1PERFECT)
            {
                ShowP1Perfect();
            }
            else if(menuState == MENU.P2WIN)
            {
                ShowP2Win();
            }
            else if(menuState == MENU.P2PERFECT)
            {
                ShowP2Perfect();
            }

            // Only the first active result overlay is hidden. Health is reset before the health
            // manager is deactivated, and scores are zeroed and then written to the text before
            // the scoreboard is hidden.
            if(Input.GetKeyDown(KeyCode.Escape) == true)
            {
                if(p1WinMenu.activeInHierarchy == true)
                {
                    p1WinMenu.SetActive(false);
                }
                else if(p1PerfectMenu.activeInHierarchy == true)
                {
                    p1PerfectMenu.SetActive(false);
                }
                else if (p2WinMenu.activeInHierarchy == true)
                {
                    p2WinMenu.SetActive(false);
                }
                else if (p2PerfectMenu.activeInHierarchy == true)
                {
                    p2PerfectMenu.SetActive(false);
                }

                healthManagerScript.ResetGame();
                healthManager.SetActive(false);
                player1.SetActive(false);
                player2.SetActive(false);
                ShowMainMenu();
                menuState = MENU.MAIN;
                bgmPlayerScript.PlayMainMenuMusic();
                scoreBoardScript.player1Score = 0;
                scoreBoardScript.player2Score = 0;
                scoreBoardScript.UpdateScore();
                scoreBoardScript.scoreObject.SetActive(false);
            }

            // A rematch keeps the scores, scoreboard and game music and only resets health before
            // rerunning StartGame into READY.
            if(Input.GetKeyDown(KeyCode.Space) == true)
            {
                if (p1WinMenu.activeInHierarchy == true)
                {
                    p1WinMenu.SetActive(false);
                }
                else if (p1PerfectMenu.activeInHierarchy == true)
                {
                    p1PerfectMenu.SetActive(false);
                }
                else if (p2WinMenu.activeInHierarchy == true)
                {
                    p2WinMenu.SetActive(false);
                }
                else if (p2PerfectMenu.activeInHierarchy == true)
                {
                    p2PerfectMenu.SetActive(false);
                }

                healthManagerScript.ResetGame();
                StartGame();
                menuState = MENU.READY;
            }
        }
    }

    /// <summary>
    /// Does not change menuState or the gun; each caller sets READY itself, and the GO step enables
    /// the gun.
    /// </summary>
    public void StartGame()
    {
        mainMenu.SetActive(false);
        helpMenu.SetActive(false);
        creditsMenu.SetActive(false);

        player1.SetActive(true);
        player2.SetActive(true);

        p1MovementScript.enabled = true;
        p2MovementScript.enabled = true;

        healthManager.SetActive(true);

        ShowReady();
    }

    /// <summary>
    /// Each Show method only activates its overlay; hiding is left to the caller, as Update does.
    /// </summary>
    public void ShowMainMenu()
    {
        mainMenu.SetActive(true);
    }

    public void ShowReady()
    {
        readyMenu.SetActive(true);
    }

    public void ShowGo()
    {
        goMenu.SetActive(true);
    }

    public void ShowP1Win()
    {
        p1WinMenu.SetActive(true);
    }

    public void ShowP1Perfect()
    {
        p1PerfectMenu.SetActive(true);
    }

    public void ShowP2Win()
    {
        p2WinMenu.SetActive(true);
    }

    public void ShowP2Perfect()
    {
        p2PerfectMenu.SetActive(true);
    }

    public void ShowHelp()
    {
        helpMenu.SetActive(true);
    }

    public void ShowCredits()
    {
        creditsMenu.SetActive(true);
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
