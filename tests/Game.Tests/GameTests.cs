/*
 * Drives the whole game through Program.LoadScene and Program.Play, then checks the scene by
 * finding components through tags and reading their public fields. Each test reloads the scene
 * with Load or LoadAndPlay, which also refresh the cached menu, gun, health and scoreboard
 * scripts, so those fields hold objects of the latest load. Play strings name keys and counts, and
 * most tests fix timing by counting plays until a menu, bullet or lightning changes. Hurt calls
 * the health script directly, skipping bullets, to reach a round's end quickly.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The scene lives in the stand-in's static engine: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Set by Load from the scene just loaded; a test that calls Program.LoadScene on its own
    /// leaves these pointing at the earlier objects.
    /// </summary>
    private MenuScript menu;
    private GunScript gun;
    private HealthManagerScript health;
    private ScoreBoardScript scoreBoard;

    // Loads the scene through the start, as the game does.
    private void Load()
    {
        Program.LoadScene();
        menu = Find<MenuScript>("MenuManager");
        gun = Find<GunScript>("MainCamera");
        health = Find<HealthManagerScript>("HealthManager");
        scoreBoard = Find<ScoreBoardScript>("ScoreBoardManager");
    }

    // Loads the scene and plays its keys until play begins.
    private void LoadAndPlay()
    {
        Load();
        // Space leaves the main menu for the ready screen; the first test pins the ready and go
        // screens at 30 plays each, so 60 lands just as the gun is enabled.
        Program.Play("Space");
        Program.Play("60");
    }

    private static T Find<T>(string tag) where T : class
    {
        // FindWithTag yields one object for the tag and GetComponent searches only that object, so
        // each tag must mark the object that holds T.
        return GameObject.FindWithTag(tag).GetComponent<T>();
    }

    private static int Angle(GameObject pivot)
    {
        // Rounded z of the local Euler angles, so a pivot turned below zero reads near 360, which
        // is why P2's mirrored angle checks as 360 minus P1's.
        return Mathf.RoundToInt(pivot.transform.localRotation.eulerAngles.z);
    }

    private static BulletScript[] Bullets()
    {
        // Counts every bullet in the scene, not just those in the gun's lists, so a bullet dropped
        // from a list but left alive still shows.
        return Object.FindObjectsOfType<BulletScript>();
    }

    [Fact]
    public void MenusOpenAndCloseAndSpaceStartsPlayAndEscapeQuits()
    {
        Load();
        // Help opened with F1 blocks Space from starting play; Return opens credits and Escape
        // backs out of either to the main menu.
        Program.Play("F1");
        Program.Play("Space");
        Assert.True(menu.helpMenu.activeInHierarchy);
        Assert.False(menu.readyMenu.activeInHierarchy);
        Program.Play("Escape");
        Assert.False(menu.helpMenu.activeInHierarchy);
        Program.Play("Return");
        Assert.True(menu.creditsMenu.activeInHierarchy);
        Program.Play("Escape");
        Assert.False(menu.creditsMenu.activeInHierarchy);
        Assert.True(menu.mainMenu.activeInHierarchy);

        Program.Play("Space");
        Assert.True(menu.readyMenu.activeInHierarchy);
        Assert.False(menu.mainMenu.activeInHierarchy);
        // Starting play swaps the background music to the game track and shows the score.
        Assert.Equal("GameMusic", Find<AudioSource>("BGMPlayer").clip.name);
        Assert.True(GameObject.FindWithTag("Score").activeInHierarchy);
        // The ready screen stays through 29 plays after Space and closes on the 30th; the go
        // screen then keeps the gun off for another 30.
        Program.Play("29");
        Assert.True(menu.readyMenu.activeInHierarchy);
        Program.Play("");
        Assert.False(menu.readyMenu.activeInHierarchy);
        Assert.True(menu.goMenu.activeInHierarchy);
        Program.Play("29");
        Assert.False(gun.enabled);
        Program.Play("");
        Assert.False(menu.goMenu.activeInHierarchy);
        Assert.True(gun.enabled);

        Program.LoadScene();
        // Escape on a freshly loaded main menu makes Play return false, the quit this test names.
        Assert.False(Program.Play("Escape"));
    }

    [Fact]
    public void PlayersAccelerateSlowToAStopAndStayOnTheirHalf()
    {
        LoadAndPlay();
        Transform p1 = menu.player1.transform, p2 = menu.player2.transform;
        // Holding D gives P1 speed right of its start at -2; after release x still grows while
        // velocity falls, and 30 plays later P1 has stopped with its smoke trail at the same x.
        Program.Play("D 10");
        float x = p1.position.x, velocity = menu.player1.GetComponent<Player1MovementScript>().velocity;
        Assert.True(x > -2f && velocity > 0f);
        Program.Play("");
        Assert.True(p1.position.x > x && menu.player1.GetComponent<Player1MovementScript>().velocity < velocity);
        Program.Play("30");
        x = p1.position.x;
        Program.Play("");
        Assert.Equal(x, p1.position.x);
        Assert.Equal(x, GameObject.FindWithTag("P1SmokeTrail").transform.position.x);

        // Long holds meet the limits: P1 stays between -2.88 and 0, P2 mirrors it between 0 and
        // 2.88, and the trail follows.
        Program.Play("D 60");
        Assert.Equal(0f, p1.position.x);
        Program.Play("A 90");
        Assert.Equal(-2.88f, p1.position.x);
        Program.Play("LeftArrow 60");
        Assert.Equal(0f, p2.position.x);
        Program.Play("RightArrow 90");
        Assert.Equal(2.88f, p2.position.x);
        Assert.Equal(2.88f, GameObject.FindWithTag("P2SmokeTrail").transform.position.x);
    }

    [Fact]
    public void GunsSwingAndFireAtMostThreeBulletsEach()
    {
        Load();
        Program.Play("Space");
        // W pressed during the ready and go screens leaves no bullet once play begins.
        Program.Play("W");
        Program.Play("59");
        Assert.Empty(Bullets());

        List<int> p1Angles = new List<int>();
        // Each play P1's angle stays between 1 and 89 and P2's mirrors it; 89 shows once in 100
        // plays, so the swing turns back at the top instead of resting there.
        for (int i = 0; i < 100; i++)
        {
            Program.Play("");
            p1Angles.Add(Angle(gun.p1gunPivot));
            Assert.Equal(360 - p1Angles[i], Angle(gun.p2gunPivot));
        }
        Assert.Equal(89, p1Angles.Max());
        Assert.True(p1Angles.Min() >= 1 && p1Angles.Count(a => a == 89) == 1);

        // A W during play fires one bullet starting at x -1.7 and plays a shoot clip.
        Program.Play("W");
        GameObject first = gun.p1BulletList.Single();
        Assert.Equal(-1.7f, first.transform.position.x, 4);
        Assert.StartsWith("Shoot", gun.GetComponent<AudioSource>().clip.name);
        Assert.True(gun.GetComponent<AudioSource>().isPlaying);
        // W on the two plays right after a shot adds no bullet.
        Program.Play("W 2");
        Assert.Single(gun.p1BulletList);
        // S fires for P1 as well; the fourth shot leaves three in the list and the first bullet is
        // gone from the scene too, so the oldest is dropped and destroyed.
        Program.Play("S");
        Program.Play("");
        Program.Play("W");
        Program.Play("");
        Program.Play("S");
        Assert.Equal(3, gun.p1BulletList.Count);
        Assert.DoesNotContain(first, gun.p1BulletList);
        Assert.DoesNotContain(first.GetComponent<BulletScript>(), Bullets());
        Assert.Equal(3, Bullets().Length);

        // UpArrow fires for P2, whose bullet is marked not P1's and starts mirrored at x 1.7.
        Program.Play("UpArrow");
        Assert.False(gun.p2BulletList.Single().GetComponent<BulletScript>().isP1Bullet);
        Assert.Equal(1.7f, gun.p2BulletList[0].transform.position.x, 4);
    }

    // Plays frames until P1's gun shows the angle: a swing goes through every odd angle in 88 frames.
    private void WaitForP1Gun(int angle)
    {
        // Capped at 90 plays, just over one 88-play swing, so an angle the gun never shows, such
        // as an even one, fails the assertion instead of looping forever.
        for (int i = 0; i < 90 && Angle(gun.p1gunPivot) != angle; i++)
        {
            Program.Play("");
        }
        Assert.Equal(angle, Angle(gun.p1gunPivot));
    }

    // Fires when P1's gun shows the angle, then follows the bullet: its places, and whether its hitbox is on.
    private List<(Vector3 position, bool hitboxOn)> Flight(string fireKey, int angle)
    {
        LoadAndPlay();
        WaitForP1Gun(angle);
        Program.Play(fireKey);
        // Single holds because a fresh scene has no other bullet this soon after play begins.
        GameObject bullet = Bullets().Single().gameObject;
        List<(Vector3, bool)> flight = new List<(Vector3, bool)>();
        for (int i = 0; i < 60; i++)
        {
            Program.Play("");
            // The hitbox state is the enabled flag of the bullet's child BoxCollider2D.
            flight.Add((bullet.transform.position, bullet.GetComponent<BulletScript>().GetComponentInChildren<BoxCollider2D>().enabled));
        }
        return flight;
    }

    [Fact]
    public void BulletArcFollowsTheGunWrapsAndArmsOnceRisen()
    {
        // At 5 degrees the bullet stays below 1.2 and moves sideways over five times faster than
        // at 87, which climbs above 1.9; both arm the hitbox on the 14th play after firing (index
        // 13), whatever the angle.
        var flat = Flight("W", 5);
        var steep = Flight("W", 87);
        Assert.True(flat.Max(f => f.position.y) < 1.2f && steep.Max(f => f.position.y) > 1.9f);
        Assert.True(flat[1].position.x - flat[0].position.x > 5 * (steep[1].position.x - steep[0].position.x));
        Assert.Equal(13, flat.FindIndex(f => f.hitboxOn));
        Assert.Equal(13, steep.FindIndex(f => f.hitboxOn));

        // The wrap is the first play where x falls back: P1's bullet leaves past 3.4 and reappears
        // at or left of -3.52, while P2's wraps the other way.
        int wrap = Enumerable.Range(1, 59).First(i => flat[i].position.x < flat[i - 1].position.x);
        Assert.True(flat[wrap - 1].position.x > 3.4f && flat[wrap].position.x <= -3.52f);
        var p2 = Flight("UpArrow", 5);
        wrap = Enumerable.Range(1, 59).First(i => p2[i].position.x > p2[i - 1].position.x);
        Assert.True(p2[wrap - 1].position.x < -3.4f && p2[wrap].position.x >= 3.52f);
    }

    [Fact]
    public void BulletThatMeetsAPlayerTakesAHeart()
    {
        LoadAndPlay();
        WaitForP1Gun(41);
        Program.Play("W");
        // Fired at 41, the bullet reads 43 one play later, so its p1gunAngle keeps following the
        // swinging gun after the shot.
        GameObject bullet = gun.p1BulletList[0];
        Program.Play("");
        Assert.Equal(43, bullet.GetComponent<BulletScript>().p1gunAngle);
        // Within 70 plays the shot reaches P2: the top of five hearts (index 4) is hidden, seven
        // sparks are emitted, a hurt clip plays, the bullet leaves list and scene, and P1 keeps
        // all five.
        Program.Play("70");
        Assert.Equal(4, health.p2Health);
        Assert.False(health.p2HealthList[4].activeInHierarchy);
        Assert.True(health.p2HealthList[3].activeInHierarchy);
        Assert.Equal(7, Find<ParticleSystem>("P1SparkParticle").particleCount);
        Assert.StartsWith("Hurt", health.GetComponent<AudioSource>().clip.name);
        Assert.Empty(gun.p1BulletList);
        Assert.Empty(Bullets());
        Assert.Equal(5, health.p1Health);
    }

    [Fact]
    public void ClashingBulletsStrikeLightningThatHurtsAndGoes()
    {
        LoadAndPlay();
        ScreenShakeScript shake = Find<ScreenShakeScript>("MainCamera");
        // Both fire on one play while D walks P1 toward the middle, where the bullets clash, so
        // the lightning can reach P1 later; the loop stops once a lightning exists, capped at 90
        // plays.
        Program.Play("W UpArrow D");
        for (int i = 0; i < 90 && Object.FindObjectsOfType<LightningScript>().Length == 0; i++)
        {
            Program.Play("D");
        }
        // The clash removes both bullets, shakes the camera and places the lightning at the
        // centre.
        Assert.True(shake.isShaking);
        Assert.Empty(Bullets());
        Assert.Empty(gun.p1BulletList);
        Assert.Empty(gun.p2BulletList);
        LightningScript lightning = Object.FindObjectsOfType<LightningScript>().Single();
        Assert.Equal(0f, lightning.transform.position.x, 2);
        Assert.Equal(0f, lightning.transform.position.y);

        // Twenty-nine plays on, an explosion clip plays and P1 in the middle has lost a heart
        // while P2 has not; one play later the lightning is gone and the camera rests at (0, 0,
        // -10).
        Program.Play("D 29");
        Assert.StartsWith("Explosion", lightning.GetComponent<AudioSource>().clip.name);
        Assert.True(lightning.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(4, health.p1Health);
        Assert.Equal(5, health.p2Health);
        Assert.Single(Object.FindObjectsOfType<LightningScript>());
        Program.Play("D");
        Assert.Empty(Object.FindObjectsOfType<LightningScript>());
        Assert.Equal(new Vector3(0f, 0f, -10f), shake.transform.position);
    }

    [Fact]
    public void PlayersMeetingInTheMiddleBumpApart()
    {
        LoadAndPlay();
        // Walking inward for 30 plays brings the players together; the bump emits particles and a
        // bump clip, and 10 plays later they stand apart beyond 0.5 either side.
        Program.Play("D LeftArrow 30");
        Assert.True(Find<ParticleSystem>("BumpParticleSystem").particleCount > 0);
        Assert.StartsWith("Bump", Find<AudioSource>("BumpParticleSystem").clip.name);
        Program.Play("10");
        Assert.True(menu.player1.transform.position.x < -0.5f && menu.player2.transform.position.x > 0.5f);
    }

    private void Hurt(bool isP1, int times)
    {
        // One heart per call, with no bullet and no play in between.
        for (int i = 0; i < times; i++)
        {
            if (isP1)
            {
                health.P1Hurt();
            }
            else
            {
                health.P2Hurt();
            }
        }
    }

    [Fact]
    public void LastHeartEndsTheRoundThenRematchOrMainMenu()
    {
        LoadAndPlay();
        Program.Play("W");
        // P1 has lost a heart, so the win is plain; P2's fifth hurt ends the round at once: P1's
        // score reads 1, P2's explosion particles emit 7 each, P2 is hidden, the gun is off and
        // the earlier shot is cleared.
        Hurt(true, 1);
        Hurt(false, 5);
        Assert.Equal("1", scoreBoard.player1ScoreText.text);
        Assert.True(Find<ScreenShakeScript>("MainCamera").isShaking);
        Assert.Equal(7, Find<ParticleSystem>("P2BulletParticle").particleCount);
        Assert.Equal(7, Find<ParticleSystem>("P2SmokeParticle").particleCount);
        Assert.False(menu.player2.activeInHierarchy);
        Assert.False(gun.enabled);
        // W during the 29 plays after the end fires nothing; the win menu appears on the 30th.
        Program.Play("W 29");
        Assert.Empty(Bullets());
        Assert.False(menu.p1WinMenu.activeInHierarchy);
        Program.Play("");
        Assert.True(menu.p1WinMenu.activeInHierarchy);

        // Space from the win menu starts a rematch: players back at ±2, guns at 3 and 357, all ten
        // hearts shown, and the score kept through the 60 plays of ready and go.
        Program.Play("Space");
        Assert.False(menu.p1WinMenu.activeInHierarchy);
        Assert.True(menu.readyMenu.activeInHierarchy);
        Assert.Equal(-2f, menu.player1.transform.position.x);
        Assert.Equal(2f, menu.player2.transform.position.x);
        Assert.Equal(3, Angle(gun.p1gunPivot));
        Assert.Equal(357, Angle(gun.p2gunPivot));
        Assert.Equal(10, health.p1HealthList.Concat(health.p2HealthList).Count(h => h.activeInHierarchy));
        Program.Play("60");
        Assert.True(gun.enabled);
        Assert.Equal("1", scoreBoard.player1ScoreText.text);

        Hurt(true, 5);
        Program.Play("30");
        // Escape from P2's perfect win leaves for the main menu: menu music, players and hearts
        // hidden, both scores reset to 0 and hidden, then Space opens a fresh ready screen.
        Program.Play("Escape");
        Assert.True(menu.mainMenu.activeInHierarchy);
        Assert.False(menu.p2PerfectMenu.activeInHierarchy);
        Assert.Equal("MainMenuMusic", Find<AudioSource>("BGMPlayer").clip.name);
        Assert.False(menu.player1.activeInHierarchy || menu.player2.activeInHierarchy || health.p1HealthList.Any(h => h.activeInHierarchy));
        Assert.Equal("0", scoreBoard.player1ScoreText.text);
        Assert.Equal("0", scoreBoard.player2ScoreText.text);
        Assert.False(scoreBoard.scoreObject.activeInHierarchy);
        Program.Play("Space");
        Assert.True(menu.readyMenu.activeInHierarchy && menu.player1.activeInHierarchy);
    }

    [Fact]
    public void WinnerWhoLostNoHeartGetsPerfect()
    {
        LoadAndPlay();
        // P2 never hurt P1, so P1 gets the perfect menu instead of the plain one.
        Hurt(false, 5);
        Program.Play("30");
        Assert.True(menu.p1PerfectMenu.activeInHierarchy);
        Assert.False(menu.p1WinMenu.activeInHierarchy);

        Program.Play("Space");
        Program.Play("60");
        // P2 loses a heart before winning, so P2 gets the plain menu and its first point.
        Hurt(false, 1);
        Hurt(true, 5);
        Program.Play("30");
        Assert.True(menu.p2WinMenu.activeInHierarchy);
        Assert.False(menu.p2PerfectMenu.activeInHierarchy);
        Assert.Equal("1", scoreBoard.player2ScoreText.text);
    }
}
