/*
 * Drives the game end to end through the same Program.Play the console host uses. A line such as
 * "D *10" holds D for ten frames, and an empty line plays one frame with no keys held. The
 * constructor rebuilds the scenes and clicks StartGame before every test, so each test expects to
 * begin in scene1 with the player at x 0. The helpers read objects from Engine's static list,
 * which is why parallel runs are turned off for the whole assembly.
 */
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example host on "Menu", clicks StartGame and plays lines as a user types them.
/// </summary>
public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance per test, so this runs before each test and restarts the engine
    /// from the menu.
    /// </summary>
    public GameTests()
    {
        Scenes.Start();
        Program.Play("click StartGame");
    }

    static string Scene => SceneManager.GetActiveScene().name;
    /// <summary>
    /// GameObject.Find returns the first match by exact name, so clones named with "(Clone)" never
    /// shadow the templates.
    /// </summary>
    static GameObject Find(string name) => GameObject.Find(name);
    static Vector3 At(string name) => Find(name).transform.position;
    static void Put(string name, float x, float y = 0) => Find(name).transform.position = new Vector3(x, y, 0);
    static int Count(string name) => Engine.Objects.Count(o => o.name == name);
    /// <summary>
    /// This gives "" when no Text object exists, so tests compare strings without a null check.
    /// </summary>
    static string Prompt => Find("Text")?.GetComponent<TextMeshPro>().text ?? "";
    /// <summary>
    /// Hiding and placing toggle SpriteRenderer.enabled, which is what this reads.
    /// </summary>
    static bool Shows(string name) => Find(name).GetComponent<SpriteRenderer>().enabled;
    static MovementManager Player => Find("Player").GetComponent<MovementManager>();

    [Fact]
    public void StartMenuStartsAndQuits()
    {
        Assert.Equal("scene1", Scene);
        // Restarting returns to the menu, where Play's click finds the first MonoBehaviour with a
        // public QuitGame method.
        Scenes.Start();
        Program.Play("click QuitGame");
        Assert.True(Engine.Quit);
    }

    [Fact]
    public void WalkAndFace()
    {
        Program.Play("D *10");
        Assert.Equal(72, At("Player").x, 3);
        Assert.Equal(1, Find("Player").GetComponent<Animator>().GetInteger("MOVE"));
        Program.Play("A");
        // One frame of A is enough to mirror the player through its scale.
        Assert.Equal(-1, Find("Player").transform.localScale.x);
        Program.Play("W *5");
        Program.Play("S *5");
        // Equal runs of W and S are expected to cancel and leave the player on the ground.
        Assert.Equal(0, At("Player").y);
        Assert.Equal(0, Find("Player").GetComponent<Animator>().GetInteger("MOVE"));
    }

    [Fact]
    public void ReloadStartsTheSceneAgain()
    {
        Program.Play("D *10");
        Program.Play("R");
        Assert.Equal("scene1", Scene);
        Assert.Equal(0, At("Player").x);
        // Escape opens the pause menu and the empty frame lets it take effect; reloading must then
        // clear the menu and restore timeScale.
        Program.Play("Escape");
        Program.Play("");
        Program.Play("R");
        Program.Play("");
        Assert.Null(Find("Menu"));
        Assert.Equal(1, Time.timeScale);
    }

    [Theory]
    [InlineData("Lizard", 700)]
    [InlineData("TimedLizard", 1400)]
    public void SpitStunsALizard(string lizard, float from)
    {
        Put("Player", from);
        Program.Play("Space");
        Assert.Equal(1, Count("Spit(Clone)"));
        Program.Play("Space *8");
        Assert.Equal(1, Count("Spit(Clone)"));
        Assert.True(At("Spit(Clone)").x > from + 50);
        // Twenty more frames let the spit reach the lizard, where ProjectileBehaviour stuns it and
        // destroys itself.
        Program.Play("*20");
        Assert.Equal(0, Count("Spit(Clone)"));
        float stunnedAt = At(lizard).x;
        Put("Player", stunnedAt);
        // A stunned lizard neither moves nor ends the game, even with the player standing on it.
        Program.Play("*10");
        Assert.Equal("scene1", Scene);
        Assert.Equal(stunnedAt, At(lizard).x);
        Put("Player", 0);
        // After 140 frames the stun has worn off and the lizard walks again.
        Program.Play("*140");
        Assert.NotEqual(stunnedAt, At(lizard).x);
    }

    [Fact]
    public void HidingInTheShellStopsShots()
    {
        Put("Player", 2450);
        // Q is held for 30 frames without any shot appearing; the next frame without Q must bring
        // the player back.
        Program.Play("Q *30");
        Assert.False(Shows("Player"));
        Assert.True(Shows("OnShell"));
        Assert.Equal(At("Player"), At("OnShell"));
        Assert.Equal("scene1", Scene);
        Assert.Equal(0, Count("EnemyShot(Clone)"));
        Program.Play("");
        Assert.True(Shows("Player"));
        Assert.False(Shows("OnShell"));
    }

    [Fact]
    public void ShellIsSetDownAndTakenBack()
    {
        // Twenty frames of D bring the player into the PlaceSpot, and the following frame shows
        // the "E" prompt.
        Program.Play("D *20");
        Program.Play("");
        Assert.Equal("E", Prompt);
        Program.Play("E");
        Assert.True(Shows("OffShell"));
        Assert.True(Find("OffShell").GetComponent<AudioSource>().isPlaying);
        Assert.False(Player.hasShell);
        Program.Play("*30");
        // Walking back out of the spot clears the prompt, and returning brings it back so E takes
        // the shell.
        Program.Play("A *10");
        Assert.Equal("", Prompt);
        Program.Play("D *8");
        Program.Play("");
        Assert.Equal("E", Prompt);
        Program.Play("E");
        Assert.False(Shows("OffShell"));
        Assert.True(Player.hasShell);
    }

    [Fact]
    public void ShellIsNotSetDownFacingAway()
    {
        Program.Play("D *20");
        // After one frame of A the player faces away from the spot, so there is no prompt and E
        // does nothing.
        Program.Play("A");
        Program.Play("");
        Assert.Equal("", Prompt);
        Program.Play("E");
        Assert.False(Shows("OffShell"));
        Assert.True(Player.hasShell);
    }

    [Fact]
    public void PlayerSlidesOverTheSetDownShell()
    {
        Program.Play("D *20");
        Program.Play("");
        Program.Play("E");
        Program.Play("*30");
        Program.Play("D *8");
        // A y above 20 shows the player has been lifted onto the shell it walked into.
        Assert.True(At("Player").y > 20);
    }

    [Fact]
    public void LizardsPatrol()
    {
        Program.Play("*40");
        float walking = At("Lizard").x, timed = At("TimedLizard").x;
        // Both patrolling lizards start by walking right. The Lizard later turns at the
        // Environment trigger near 1050, and the TimedLizard turns on its timer.
        Assert.True(walking > 900 && timed > 1700);
        Program.Play("*60");
        Assert.True(At("Lizard").x < walking);
        timed = At("TimedLizard").x;
        Program.Play("*40");
        Assert.True(At("TimedLizard").x < timed);
        Assert.Equal(2600, At("StaticLizard").x);
    }

    [Theory]
    [InlineData(800, 1100)]
    [InlineData(2400, 2450)]
    public void LizardsSeeThePlayerAndShoot(float unseen, float seen)
    {
        Put("Player", unseen);
        Program.Play("*3");
        Assert.Equal(0, Count("EnemyShot(Clone)"));
        Put("Player", seen);
        Program.Play("");
        Assert.Equal(1, Count("EnemyShot(Clone)"));
        Program.Play("*5");
        // Five more frames must not add a second shot.
        Assert.Equal(1, Count("EnemyShot(Clone)"));
    }

    [Fact]
    public void EnemyShotEndsTheGame()
    {
        Put("Player", 2450);
        // Standing where the StaticLizard sees it, the player is hit within 20 frames, which
        // returns the game to Menu.
        Program.Play("*20");
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void ShotsEndOnEnvironmentAndAfterTheirTime()
    {
        var lizard = Find("StaticLizard").GetComponent<LucertolaBehaviour>();
        Object.Instantiate(lizard.projectile).GetComponent<EnemyProjectileBehaviour>()
            .Shoot(new Vector3(750, 100, 0), new Vector3(750, -30, 0));
        Object.Instantiate(Player.spit).GetComponent<ProjectileBehaviour>().Shoot(new Vector3(1050, 100, 0), Vector2.down);
        Program.Play("*10");
        Assert.Equal(0, Count("EnemyShot(Clone)") + Count("Spit(Clone)"));
        Object.Instantiate(lizard.projectile).GetComponent<EnemyProjectileBehaviour>()
            .Shoot(new Vector3(0, 500, 0), new Vector3(100, 500, 0));
        Object.Instantiate(Player.spit).GetComponent<ProjectileBehaviour>().Shoot(new Vector3(0, 600, 0), Vector2.right);
        // These shots meet nothing, so only their despawn time removes them. The test expects that
        // time to fall between 145 and 155 frames.
        Program.Play("*145");
        Assert.Equal(2, Count("EnemyShot(Clone)") + Count("Spit(Clone)"));
        Program.Play("*10");
        Assert.Equal(0, Count("EnemyShot(Clone)") + Count("Spit(Clone)"));
    }

    [Fact]
    public void TouchingALizardEndsTheGame()
    {
        Put("Player", 900);
        // The player's box overlaps the lizard's box, and a single frame is enough to end the
        // game.
        Program.Play("");
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void ElevatorRisesWhileTouchedAndSnapsBack()
    {
        Program.Play("*5");
        Assert.Equal(-220, At("Elevator").y);
        Put("Player", 450);
        Program.Play("*20");
        // Twenty frames with the player on it lift the elevator from -220 to about -40. Leaving
        // lets it drop back within two frames.
        Assert.Equal(-40, At("Elevator").y, 1);
        Put("Player", 0);
        Program.Play("*2");
        Assert.Equal(-220, At("Elevator").y);
    }

    [Fact]
    public void NextLevelLoadsItsScene()
    {
        Put("Player", 3000);
        Program.Play("");
        Assert.Equal("scene2", Scene);
    }

    [Fact]
    public void PauseMenuStopsTime()
    {
        Program.Play("Escape");
        Program.Play("");
        Assert.NotNull(Find("Menu"));
        Assert.Equal(0, Time.timeScale);
        Program.Play("D *10");
        // With timeScale 0, holding D moves nothing.
        Assert.Equal(0, At("Player").x);
        Program.Play("Escape");
        Program.Play("");
        Assert.Null(Find("Menu"));
        Assert.Equal(1, Time.timeScale);
        Program.Play("Escape");
        Program.Play("");
        // Quitting from the pause menu must also restore timeScale, since the menu scene runs at
        // 1.
        Program.Play("click QuitGame");
        Assert.Equal("Menu", Scene);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ProgressCountersDropTheFamilyOnlyOneBelow()
    {
        var manager = GameManager.GetIstance();
        Assert.Same(manager, GameManager.GetIstance());
        manager.InitVariables();
        manager.NextScene(4);
        manager.NextScene(2);
        // These private fields are read by name through reflection, so renaming any of them breaks
        // this test.
        int Field(string name) => (int)typeof(GameManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager);
        Assert.Equal(8, Field("currentScene"));
        Assert.Equal(2, Field("currentTickets"));
        Assert.Equal(4, Field("currentMembersFamily"));
    }
}
