/*
 * Tracks both players' health and ends and resets rounds. Hits from bullets and lightning call
 * P1Hurt or P2Hurt, which lower health, hide one health icon and play a hurt sound. At zero health
 * the method scores the other player, hides the loser, destroys every bullet GunScript tracks,
 * disables GunScript, sets the menu result and starts a short timer. Update flags the game as
 * ended when that timer expires. ResetGame restores players, gun angles, health and icons for
 * another round.
 */
using System.Collections.Generic;
using UnityEngine;

public class HealthManagerScript : MonoBehaviour
{
    public GameObject player1;
    public GameObject player2;

    public int p1Health;
    public int p2Health;

    public GameObject player1GunPivot;
    public GameObject player2GunPivot;

    private GunScript gunScript;
    private ScreenShakeScript screenShakeScript;
    private ScoreBoardScript scoreBoardScript;

    public List<GameObject> p1HealthList = new List<GameObject>();
    public List<GameObject> p2HealthList = new List<GameObject>();

    private AudioSource audioSource;

    public AudioClip hurt1Clip;
    public AudioClip hurt2Clip;
    public AudioClip hurt3Clip;

    public int randClip;
    public float randPitch;

    private MenuScript menuScript;

    public bool isTimerActive;
    /// <summary>
    /// Counts seconds while isTimerActive; Update ends the game once it reaches winTimerDuration.
    /// </summary>
    public float winTimer;
    public float winTimerDuration;
    // Start is called before the first frame update
    void Start()
    {
        player1 = GameObject.FindWithTag("Player1");
        player2 = GameObject.FindWithTag("Player2");
        player1GunPivot = GameObject.FindWithTag("P1GunPivot");
        player2GunPivot = GameObject.FindWithTag("P2GunPivot");
        gunScript = GameObject.FindWithTag("MainCamera").GetComponent<GunScript>();
        screenShakeScript = GameObject.FindWithTag("MainCamera").GetComponent<ScreenShakeScript>();
        scoreBoardScript = GameObject.FindWithTag("ScoreBoardManager").GetComponent<ScoreBoardScript>();
        // Health starts at 5, and each health list must hold at least five icons, since ResetGame
        // touches indexes 0 to 4.
        p1Health = 5;
        p2Health = 5;
        audioSource = GetComponent<AudioSource>();
        menuScript = GameObject.FindWithTag("MenuManager").GetComponent<MenuScript>();
        isTimerActive = false;
        winTimer = 0;
        winTimerDuration = 0.5f;
    }

    // Update is called once per frame
    void Update()
    {
        if (isTimerActive)
        {
            // Scaling by deltaTime makes the delay real time: at 60 fps a 0.5 s duration ends the
            // game about 30 frames after the final hit.
            winTimer += Time.deltaTime;
            if (winTimer >= winTimerDuration)
            {
                menuScript.hasGameEnded = true;
                // Resetting the timer and clearing the flag makes this fire once per round.
                winTimer = 0;
                isTimerActive = false;
            }
        }
    }

    public void P1Hurt()
    {
        // The new health value is also the icon index: going from 5 to 4 hides icon 4, and the
        // final hit hides icon 0.
        p1Health -= 1;
        p1HealthList[p1Health].SetActive(false);
        if (p1Health <= 0)
        {
            scoreBoardScript.player2Score += 1;
            scoreBoardScript.UpdateScore();

            screenShakeScript.ShakeScreen(0.5f);

            // Both particle systems burst seven particles and are then moved to the fallen
            // player's position.
            GameObject.FindWithTag("P1BulletParticle").GetComponent<ParticleSystem>().Emit(7);
            GameObject.FindWithTag("P1SmokeParticle").GetComponent<ParticleSystem>().Emit(7);
            GameObject.FindWithTag("P1BulletParticle").transform.position = player1.transform.position;
            GameObject.FindWithTag("P1SmokeParticle").transform.position = player1.transform.position;
            player1.SetActive(false);
            // Bullets of both players are destroyed, then both lists are cleared so GunScript
            // holds no stale entries.
            for (int i = 0; i < gunScript.p1BulletList.Count; i++)
            {
                Destroy(gunScript.p1BulletList[i]);
            }
            for (int i = 0; i < gunScript.p2BulletList.Count; i++)
            {
                Destroy(gunScript.p2BulletList[i]);
            }
            gunScript.p1BulletList.Clear();
            gunScript.p2BulletList.Clear();
            // With the lists just cleared this check passes, so GunScript stops swinging the guns
            // and taking shots.
            if (gunScript.p1BulletList.Count == 0 && gunScript.p2BulletList.Count == 0)
            {
                gunScript.enabled = false;
            }
            isTimerActive = true;
            // Player two wins a perfect round when still at the full health of 5; any lower health
            // is a plain win.
            if (p2Health == 5)
            {
                menuScript.menuState = MENU.P2PERFECT;
            }
            else if (p2Health < 5)
            {
                menuScript.menuState = MENU.P2WIN;
            }
        }

        // The hurt sound plays on every hit, including the final one.
        randClip = Random.Range(1, 4);
        if (randClip == 1)
        {
            audioSource.clip = hurt1Clip;
        }
        else if (randClip == 2)
        {
            audioSource.clip = hurt2Clip;
        }
        else
        {
            audioSource.clip = hurt3Clip;
        }
        randPitch = Random.Range(0.8f, 1.2f);
        audioSource.pitch = randPitch;
        audioSource.Play();
    }

    /// <summary>
    /// Mirror of P1Hurt with the players' roles swapped.
    /// </summary>
    public void P2Hurt()
    {
        p2Health -= 1;
        p2HealthList[p2Health].SetActive(false);
        if (p2Health <= 0)
        {
            scoreBoardScript.player1Score += 1;
            scoreBoardScript.UpdateScore();

            screenShakeScript.ShakeScreen(0.5f);

            GameObject.FindWithTag("P2BulletParticle").GetComponent<ParticleSystem>().Emit(7);
            GameObject.FindWithTag("P2SmokeParticle").GetComponent<ParticleSystem>().Emit(7);
            GameObject.FindWithTag("P2BulletParticle").transform.position = player2.transform.position;
            GameObject.FindWithTag("P2SmokeParticle").transform.position = player2.transform.position;
            player2.SetActive(false);
            for (int i = 0; i < gunScript.p1BulletList.Count; i++)
            {
                Destroy(gunScript.p1BulletList[i]);
            }
            for (int i = 0; i < gunScript.p2BulletList.Count; i++)
            {
                Destroy(gunScript.p2BulletList[i]);
            }
            gunScript.p1BulletList.Clear();
            gunScript.p2BulletList.Clear();
            if (gunScript.p1BulletList.Count == 0 && gunScript.p2BulletList.Count == 0)
            {
                gunScript.enabled = false;
            }
            isTimerActive = true;
            if (p1Health == 5)
            {
                menuScript.menuState = MENU.P1PERFECT;
            }
            else if (p1Health < 5)
            {
                menuScript.menuState = MENU.P1WIN;
            }
        }

        randClip = Random.Range(1, 4);
        if (randClip == 1)
        {
            audioSource.clip = hurt1Clip;
        }
        else if (randClip == 2)
        {
            audioSource.clip = hurt2Clip;
        }
        else
        {
            audioSource.clip = hurt3Clip;
        }
        randPitch = Random.Range(0.8f, 1.2f);
        audioSource.pitch = randPitch;
        audioSource.Play();

    }

    public void ResetGame()
    {
        player1.SetActive(true);
        player2.SetActive(true);

        // Players return to x = -2 and x = 2, and the pivots to 3 and 357 degrees, the same angles
        // GunScript sets in Start.
        player1.transform.position = new Vector2(-2, 0);
        player2.transform.position = new Vector2(2, 0);

        player1GunPivot.transform.localRotation = Quaternion.Euler(0, 0, 3);
        player2GunPivot.transform.localRotation = Quaternion.Euler(0, 0, 357);


        p1Health = 5;
        p2Health = 5;
        for (int i = 0; i < 5; i++)
        {
            p1HealthList[i].SetActive(true);
            p2HealthList[i].SetActive(true);
        }
        // Cleared here for the new round; Update sets it again once the next round's win timer
        // expires.
        menuScript.hasGameEnded = false;
    }
}
