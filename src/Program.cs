// The start: loads the scene that Unity's scene file would hold and plays it on the stand-in engine, one line of
// standard input a frame (or a number of frames), printing what the screen shows after each line.
// The art is blank placeholders: named empty clips and textures, menus as bare objects.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the scene's key objects in static fields so ScreenLine can read them without searching.
/// LoadScene fills them, so it must run before Play or ScreenLine, which otherwise meet null
/// fields.
/// </summary>
public static class Program
{
    /// <summary>
    /// Set by the Application.quitting handler and cleared by LoadScene. Play checks it before
    /// every frame, so frames asked for after a quit are not run.
    /// </summary>
    private static bool hasQuit;
    private static GameObject player1, player2;
    private static GameObject[] menus;
    private static GunScript gunScript;
    private static HealthManagerScript healthManagerScript;
    private static ScoreBoardScript scoreBoardScript;
    private static AudioSource musicSource;

    /// <summary>
    /// A static constructor runs once per process, so the handler is added only once even when
    /// LoadScene rebuilds the scene several times.
    /// </summary>
    static Program()
    {
        Application.quitting += () => hasQuit = true;
    }

    /// <summary>
    /// Reads standard input until it ends. A screen line is printed for every input line, including
    /// the one during which the game quits, and only then does the loop stop.
    /// </summary>
    public static void Main()
    {
        LoadScene();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            bool isPlaying = Play(line);
            Console.WriteLine(ScreenLine());
            if (!isPlaying)
            {
                break;
            }
        }
    }

    // Plays one line: the names of the keys held, and how many frames (one if no number); false once the game quits.
    public static bool Play(string line)
    {
        List<KeyCode> keys = new List<KeyCode>();
        int frames = 1;
        // An empty line yields no words, so it plays one frame with no key held; that is also how
        // to release keys between presses.
        foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            // A number anywhere in the line sets the frame count, and a later number replaces an
            // earlier one, so "Space 3 5" holds Space for 5 frames. Zero or a negative number runs
            // no frame, and the same screen line is printed again.
            if (int.TryParse(word, out int count))
            {
                frames = count;
            }
            else if (Enum.TryParse(word, out KeyCode key) && Enum.IsDefined(key))
            {
                keys.Add(key);
            }
            else
            {
                // Reached for misspelt or lower-case names such as "space", since the match is
                // case-sensitive. Also reached for comma-joined words like "F1,Escape":
                // Enum.TryParse ORs them to 9 | 12 = 13, a value no key has, so IsDefined rejects
                // it. The word is reported on standard error and the rest of the line still plays.
                Console.Error.WriteLine("no such key: " + word);
            }
        }
        // The same keys are passed to every frame of the count, so Input.GetKeyDown sees a key as
        // newly pressed only in the first of them. Pressing it again needs a line without it in
        // between.
        for (int i = 0; i < frames && !hasQuit; i++)
        {
            PlayerLoop.RunFrame(keys);
        }
        return !hasQuit;
    }

    // Makes the scene anew, in the order of Unity's scene file; MenuManager last, as its Start hides the players.
    public static void LoadScene()
    {
        // Clear must come first: every new GameObject adds itself to PlayerLoop.objects, so a
        // reload would otherwise keep the old scene's objects running beside the new ones. It also
        // resets the frame count to 0.
        PlayerLoop.Clear();
        // Cleared so that a reload after a quit plays again.
        hasQuit = false;

        GameObject lightningPrefab = Make("Lightning");
        LightningScript lightningScript = lightningPrefab.AddComponent<LightningScript>();
        lightningScript.explosion1Clip = Clip("Explosion1");
        lightningScript.explosion2Clip = Clip("Explosion2");
        lightningScript.explosion3Clip = Clip("Explosion3");
        lightningPrefab.AddComponent<AudioSource>();
        lightningPrefab.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 10f);
        AnimationClip strike = new AnimationClip { name = "LightningAnimation" };
        // The event fires once the animator's clock passes 0.5 s, after about 30 updates of 1/60 s
        // each. It then sends DestroyLightning to the behaviours on that object.
        strike.events = new[] { new AnimationEvent { time = 0.5f, functionName = "DestroyLightning" } };
        lightningPrefab.AddComponent<Animator>().clips.Add(strike);
        // Called only after all children exist, since RemoveFromScene walks only the children
        // present at the call. The template then gets no Start or Update, and FindObjectsOfType
        // skips it, so the lightning and bullet counts stay 0 until copies are made.
        PlayerLoop.RemoveFromScene(lightningPrefab);

        GameObject bulletPrefab = Make("Bullet");
        BulletScript bulletScript = bulletPrefab.AddComponent<BulletScript>();
        bulletScript.p1Trail = new Texture { name = "P1Trail" };
        bulletScript.p2Trail = new Texture { name = "P2Trail" };
        bulletPrefab.AddComponent<Animator>();
        GameObject hitbox = Make("Hitbox", bulletPrefab, "Bullet");
        hitbox.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
        hitbox.AddComponent<BulletHitboxScript>().lightningPrefab = lightningPrefab;
        GameObject trail = Make("Trail", bulletPrefab);
        trail.AddComponent<ParticleSystem>();
        trail.AddComponent<ParticleSystemRenderer>();
        Make("Sprite", bulletPrefab).AddComponent<SpriteRenderer>();
        PlayerLoop.RemoveFromScene(bulletPrefab);

        GameObject mainCamera = Make("Main Camera", null, "MainCamera");
        mainCamera.transform.position = new Vector3(0f, 0f, -10f);
        gunScript = mainCamera.AddComponent<GunScript>();
        gunScript.bulletPrefab = bulletPrefab;
        gunScript.shoot1Clip = Clip("Shoot1");
        gunScript.shoot2Clip = Clip("Shoot2");
        gunScript.shoot3Clip = Clip("Shoot3");
        mainCamera.AddComponent<ScreenShakeScript>();
        mainCamera.AddComponent<AudioSource>();

        // Each gun spawn is offset toward the middle: P1 stands at x = -2 with +0.3, so its spawn
        // is at -1.7; P2 stands at 2 with -0.3, so its spawn is at 1.7.
        player1 = MakePlayer<Player1MovementScript, Player1BumperScript>("Player1", "P1", -2f, 0.3f);
        player2 = MakePlayer<Player2MovementScript, Player2BumperScript>("Player2", "P2", 2f, -0.3f);

        foreach (string name in new[] { "P1SmokeTrail", "P2SmokeTrail" })
        {
            GameObject smokeTrail = Make(name);
            smokeTrail.AddComponent<ParticleSystem>();
            smokeTrail.AddComponent<ParticleSystemRenderer>();
            smokeTrail.AddComponent<SmokeTrailScript>();
        }

        GameObject bumpParticleSystem = Make("BumpParticleSystem");
        bumpParticleSystem.AddComponent<ParticleSystem>();
        bumpParticleSystem.AddComponent<ParticleSystemRenderer>();
        bumpParticleSystem.AddComponent<AudioSource>();
        BumpParticleSystemScript bumpScript = bumpParticleSystem.AddComponent<BumpParticleSystemScript>();
        bumpScript.bump1Clip = Clip("Bump1");
        bumpScript.bump2Clip = Clip("Bump2");
        bumpScript.bump3Clip = Clip("Bump3");

        Make("SparkManager").AddComponent<SparkManagerScript>();
        foreach (string name in new[] { "P1SparkParticle", "P2SparkParticle", "P1BulletParticle", "P1SmokeParticle", "P2BulletParticle", "P2SmokeParticle" })
        {
            Make(name).AddComponent<ParticleSystem>();
        }

        GameObject healthManager = Make("HealthManager");
        healthManagerScript = healthManager.AddComponent<HealthManagerScript>();
        healthManagerScript.hurt1Clip = Clip("Hurt1");
        healthManagerScript.hurt2Clip = Clip("Hurt2");
        healthManagerScript.hurt3Clip = Clip("Hurt3");
        // Five hearts per player, all children of HealthManager. ScreenLine counts the active
        // ones, so a fresh scene shows hearts=5. Since activeInHierarchy follows the parent, all
        // hearts count as gone while HealthManager itself is inactive.
        for (int i = 0; i < 5; i++)
        {
            healthManagerScript.p1HealthList.Add(Make("P1Heart", healthManager));
            healthManagerScript.p2HealthList.Add(Make("P2Heart", healthManager));
        }
        healthManager.AddComponent<AudioSource>();

        // The three texts start as "0", "-" and "0", which ScreenLine joins into score 0-0.
        scoreBoardScript = Make("ScoreBoardManager").AddComponent<ScoreBoardScript>();
        GameObject score = Make("Score");
        scoreBoardScript.player1ScoreText = MakeText("P1ScoreText", "0", score);
        scoreBoardScript.dash = MakeText("Dash", "-", score);
        scoreBoardScript.player2ScoreText = MakeText("P2ScoreText", "0", score);

        GameObject bgmPlayer = Make("BGMPlayer");
        BackgroundMusicPlayerScript bgmPlayerScript = bgmPlayer.AddComponent<BackgroundMusicPlayerScript>();
        bgmPlayerScript.mainMenuMusic = Clip("MainMenuMusic");
        bgmPlayerScript.gameMusic = Clip("GameMusic");
        musicSource = bgmPlayer.AddComponent<AudioSource>();
        // The clip is set and played before any frame, so the first screen line already shows
        // music MainMenuMusic.
        musicSource.clip = bgmPlayerScript.mainMenuMusic;
        musicSource.Play();

        string[] menuNames = { "MainMenu", "HelpMenu", "CreditsMenu", "ReadyMenu", "GoMenu", "P1WinMenu", "P1PerfectMenu", "P2WinMenu", "P2PerfectMenu" };
        // Indexes 0 to 8 of this order are wired to MenuScript below, and ScreenLine lists the
        // active menus in this same order. The "Untagged" tag keeps FindWithTag, given a menu's
        // name, from finding it.
        menus = menuNames.Select(name => Make(name, null, "Untagged")).ToArray();

        MenuScript menuScript = Make("MenuManager").AddComponent<MenuScript>();
        menuScript.player1 = player1;
        menuScript.player2 = player2;
        menuScript.mainMenu = menus[0];
        menuScript.helpMenu = menus[1];
        menuScript.creditsMenu = menus[2];
        menuScript.readyMenu = menus[3];
        menuScript.goMenu = menus[4];
        menuScript.p1WinMenu = menus[5];
        menuScript.p1PerfectMenu = menus[6];
        menuScript.p2WinMenu = menus[7];
        menuScript.p2PerfectMenu = menus[8];
    }

    // frame 95 | ReadyMenu | P1 x=-2.00 gun=3 hearts=5 | P2 x=2.00 gun=357 hearts=5 | score 0-0 | bullets 0 0 | lightning 0 | music GameMusic
    public static string ScreenLine()
    {
        string shown = string.Join(" ", menus.Where(m => m.activeInHierarchy).Select(m => m.name));
        Text[] texts = { scoreBoardScript.player1ScoreText, scoreBoardScript.dash, scoreBoardScript.player2ScoreText };
        // FindObjectsOfType returns only active objects in the scene, so the bullet template is
        // not counted. Bullets are split by isP1Bullet into the P1 count, then the P2 count.
        BulletScript[] bullets = UnityEngine.Object.FindObjectsOfType<BulletScript>();
        // The outer format carries only integers and strings, so culture cannot change it.
        // PlayerLine formats its float with InvariantCulture, so x prints with a point, as
        // x=-2.00, on any machine.
        return string.Format("frame {0} | {1} | {2} | {3} | score {4} | bullets {5} {6} | lightning {7} | music {8}",
            Time.frameCount, shown == "" ? "-" : shown,
            PlayerLine("P1", player1, gunScript.p1gunPivot, healthManagerScript.p1HealthList),
            PlayerLine("P2", player2, gunScript.p2gunPivot, healthManagerScript.p2HealthList),
            scoreBoardScript.scoreObject.activeInHierarchy ? string.Concat(texts.Select(t => t.text)) : "-",
            bullets.Count(b => b.isP1Bullet), bullets.Count(b => !b.isP1Bullet),
            UnityEngine.Object.FindObjectsOfType<LightningScript>().Length, musicSource.clip.name);
    }

    /// <summary>
    /// Gives "P1 -" when the player's object or any parent is inactive. Otherwise gun is the
    /// pivot's local z angle, kept in 0..360 by Quaternion.Euler: a turn of -3 degrees prints as
    /// gun=357, and 359.6 rounds to 360 rather than 0.
    /// </summary>
    private static string PlayerLine(string label, GameObject player, GameObject gunPivot, List<GameObject> hearts)
    {
        if (!player.activeInHierarchy)
        {
            return label + " -";
        }
        return string.Format(CultureInfo.InvariantCulture, "{0} x={1:0.00} gun={2} hearts={3}", label, player.transform.position.x,
            Mathf.RoundToInt(gunPivot.transform.localRotation.eulerAngles.z), hearts.Count(h => h.activeInHierarchy));
    }

    /// <summary>
    /// Builds the chain player, then prefix+GunPivot, then prefix+Gun, then prefix+GunSpawn. The
    /// inner Make runs first, so the pivot exists before the gun is parented to it. The new()
    /// constraints let AddComponent build the two behaviours.
    /// </summary>
    private static GameObject MakePlayer<TMovement, TBumper>(string name, string prefix, float x, float spawnX)
        where TMovement : Component, new() where TBumper : Component, new()
    {
        GameObject player = Make(name);
        player.transform.position = new Vector3(x, 0f, 0f);
        player.AddComponent<TMovement>();
        player.AddComponent<TBumper>();
        player.AddComponent<Animator>();
        player.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        GameObject gun = Make(prefix + "Gun", Make(prefix + "GunPivot", player));
        // Set after Make, because Make zeroes localPosition.
        Make(prefix + "GunSpawn", gun).transform.localPosition = new Vector3(spawnX, 0f, 0f);
        return player;
    }

    // The tag is the name unless given.
    private static GameObject Make(string name, GameObject parent = null, string tag = null)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.tag = tag ?? name;
        gameObject.transform.parent = parent?.transform;
        // The parent setter keeps the world position: a new object at the origin, parented to a
        // player at x = -2, would get localPosition x = 2. Resetting localPosition to zero
        // afterwards puts the child on its parent.
        gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
        return gameObject;
    }

    private static Text MakeText(string name, string text, GameObject parent)
    {
        // The Text sits on its own child of parent, named after it.
        Text textComponent = Make(name, parent).AddComponent<Text>();
        textComponent.text = text;
        return textComponent;
    }

    /// <summary>
    /// Only the name matters, as ScreenLine prints the music clip's name.
    /// </summary>
    private static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }
}
