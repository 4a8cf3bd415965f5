/*
 * Drives the game through Program.Do, as typed commands would, then checks engine state, script
 * fields and the high-score file. The constructor restarts the program, and the menu load destroys
 * the previous test's objects. It then points persistentDataPath at a new temporary folder, so
 * each test has its own highscore.gd. Game sends StartBtnPressed with the argument game to the
 * menu's buttons object. SpawnOnly narrows the spawn list, so a following trigger exit spawns a
 * known island. Expected positions follow from 0.02 s frames and a player x speed of 5.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    readonly string highScoreFile;

    // Starts as the program does, tearing the last test's scene down before the data folder moves.
    public GameTests()
    {
        Program.Begin();
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        highScoreFile = Path.Combine(Application.persistentDataPath, "highscore.gd");
    }

    static void Game() => Do("send buttons StartBtnPressed game");
    static void Do(params string[] lines) => System.Array.ForEach(lines, Program.Do);

    /// <summary>
    /// Picks the newest object with that name, the same way Program.Take does.
    /// </summary>
    static GameObject Find(string name) => Engine.objects.LastOrDefault(o => o.name == name);
    static Transform Player => Find("player").transform;
    static Vector2 Velocity => Find("player").GetComponent<Rigidbody2D>().velocity;
    static bool Gliding => Find("player").GetComponent<Animator>().GetBool("gliding");
    static string Score => GameControll.instance.scoreTxt.text;

    // Leaves the first island's trigger with only prefab i in the list, so that one spawns.
    static GameObject SpawnOnly(int i)
    {
        // A one-item list makes the spawned island certain, whatever index the script draws.
        var prefab = GameControll.instance.islandPrefabs[i];
        GameControll.instance.islandPrefabs = new() { prefab };
        Do("exit player island");
        return Find(prefab.name + "(Clone)");
    }

    [Fact]
    public void PlayerRunsAndScoresDistanceTimesDisplayedSpeed()
    {
        Game();
        // 50 frames of 0.02 s at speed 5 give x 5; 5 times displayedSpeed 2.5 is 12.5, shown as 12
        // m.
        Do("run 50");
        Assert.Equal(5, Player.position.x, 3);
        Assert.Equal("12 m", Score);
    }

    [Fact]
    public void TouchBelowTheTopTenthWhileAirborneGlidesAtAFixedFallUntilLanding()
    {
        Game();
        // While the player still stands on the island, a touch does not start a glide.
        Do("touch 100", "run 5");
        Assert.False(Gliding);
        // 973 on a 1080-high screen is above 972, inside the top tenth, so even in the air this
        // touch does not glide.
        Do("leave player island", "touch 973", "run 5");
        Assert.False(Gliding);
        Do("touch 100", "run 5");
        float y1 = Player.position.y;
        Do("run 5");
        float y2 = Player.position.y;
        Do("release", "run 5");
        Assert.True(Gliding);
        // The drop is the same over two runs of 5 frames, once with the touch held and once after
        // release. That shows a fixed fall speed rather than gravity's growing one.
        Assert.Equal(y1 - y2, y2 - Player.position.y, 4);
        Do("land player island", "run 1");
        Assert.False(Gliding);
    }

    [Fact]
    public void LeavingOrLandingOnASpawnColliderSpawnsBelowAndAhead()
    {
        Game();
        var spawned = SpawnOnly(0);
        Assert.Equal("island(Clone)", spawned.name);
        // 6 and 10 are minSpawnX and maxSpawnX from BuildGame, measured from the player's x.
        Assert.InRange(spawned.transform.position.x, Player.position.x + 6, Player.position.x + 10);
        Assert.Equal(Player.position.y - 11, spawned.transform.position.y, 3);
        Do("land player island(Clone)");
        // Landing on the clone spawns another island(Clone), which Find now returns as the newest.
        Assert.NotSame(spawned, Find("island(Clone)"));

        var log = new StringWriter();
        // Debug.Log writes to the console, so redirecting the console captures the script's
        // message.
        System.Console.SetOut(log);
        GameControll.instance.islandPrefabs.Clear();
        Do("exit player island");
        Assert.Contains("island Prefab not filled", log.ToString());
    }

    [Fact]
    public void IslandLeavingTheCameraIsDestroyed()
    {
        Game();
        var island = Find("island");
        Do("exit island Main Camera");
        // A destroyed object compares equal to null through Object's == operator.
        Assert.True(island == null);
        Assert.Equal(new[] { "game" }, SceneManager.loaded);
    }

    [Fact]
    public void UnlandedSpawnColliderOrDamageIslandLoadsTheMenuOnce()
    {
        Game();
        SpawnOnly(0);
        // A spawned island the player never landed on, leaving the camera, ends the run.
        Do("exit island(Clone) Main Camera");
        Assert.Equal(new[] { "menu" }, SceneManager.loaded);
        // Only the menu's buttons object is left, so the menu was built exactly once.
        Assert.Single(Engine.objects);

        Game();
        SpawnOnly(0);
        // The unlanded island is destroyed in the teardown for the menu load, and that does not
        // load the menu a second time.
        Do("send buttons Menu");
        Assert.Single(Engine.objects);

        Game();
        SpawnOnly(3);
        // Entering the rock island's trigger also ends the run.
        Do("enter player rockIsland(Clone)");
        Assert.Equal(new[] { "menu" }, SceneManager.loaded);
    }

    [Fact]
    public void HighScoreIsLoadedMarkedOnceAndSavedWhenBeaten()
    {
        File.WriteAllText(highScoreFile, "60");
        Game();
        Assert.Equal(60, GameControll.instance.currentHighScore);
        // After 30 frames x is 3 and the score 7.5, so no marker yet.
        Do("run 30");
        Assert.Null(Find("highscoreIsland(Clone)"));
        Do("run 10");
        // After 40 frames the marker stands at x 24, which is the high score 60 divided by
        // displayedSpeed 2.5.
        Assert.Equal(24, Find("highscoreIsland(Clone)").transform.position.x, 3);
        Do("run 220");
        // After 260 frames x is 26 and the score 65, past 60, yet there is still only one marker.
        Assert.Single(Engine.objects, o => o.name == "highscoreIsland(Clone)");
        Do("send buttons Menu");
        // The file holds the score without the " m" that the score text shows.
        Assert.Equal(Score, File.ReadAllText(highScoreFile) + " m");
    }

    [Fact]
    public void HighScoreIsKeptWhenNotBeatenAndUnreadableTextLoadsZero()
    {
        File.WriteAllText(highScoreFile, "1000");
        Game();
        // 10 frames score 2.5, far below 1000, so the file keeps its text.
        Do("run 10", "send buttons Menu");
        Assert.Equal("1000", File.ReadAllText(highScoreFile));

        File.WriteAllText(highScoreFile, "far");
        Game();
        Assert.Equal(0, GameControll.instance.currentHighScore);
    }

    [Fact]
    public void LadderStopsTheRunAndDropsThePlayerThroughItsPlatform()
    {
        Game();
        SpawnOnly(1);
        // The player first stands on ladderPlatform. After it enters the ladder's trigger, a
        // negative y speed means the engine no longer counts that platform as support, so gravity
        // acts.
        Do("leave player island", "land player ladderPlatform", "enter player ladderIsland(Clone)", "run 10");
        Assert.Equal(0, Velocity.x);
        Assert.True(Velocity.y < 0);
        Do("exit player ladderIsland(Clone)", "run 1");
        Assert.Equal(5, Velocity.x);
    }

    [Fact]
    public void BridgeStopsThePlayerOpensAndBlocksPlatform2Off()
    {
        Game();
        SpawnOnly(2);
        Do("land player bridgeIsland(Clone)", "run 5");
        Assert.Equal(0, Velocity.x);
        Assert.Equal("plat5open", Find("bridgeIsland(Clone)").GetComponent<Animator>().state);
        Assert.True(Find("platform2").GetComponent<islandPlatform>().landedOnBlockedOff);

        // The text 1,2 reaches the script as the Vector3 (1, 2) through Program.Argument.
        Do("send GameControll SetPlayerExceptionVelocity 1,2", "run 1");
        Assert.Equal(new Vector2(1, 2), Velocity);
        Do("send GameControll SetPlayerDefaultVelocity", "run 1");
        Assert.Equal(5, Velocity.x);
    }

    [Fact]
    public void BridgeLetsThePlayerPassOncePlatform1WasLandedOn()
    {
        Game();
        SpawnOnly(2);
        // Because the player landed on platform1 first, it keeps x speed 5 and the bridge's
        // animator plays no state.
        Do("land player platform1", "land player bridgeIsland(Clone)", "run 5");
        Assert.Equal(5, Velocity.x);
        Assert.Null(Find("bridgeIsland(Clone)").GetComponent<Animator>().state);
    }

    [Fact]
    public void PauseStopsTimeAndResumeRunsAtHalfSpeedForTwoRealSeconds()
    {
        Game();
        // At timeScale 0 the engine skips FixedUpdate and movement, so x stays 0 over 10 frames.
        Do("send buttons Pause", "run 10");
        Assert.Equal(0, Player.position.x);
        Assert.Equal(new[] { "game", "pauseMenu" }, SceneManager.loaded);
        Do("send buttons Resume", "run 99");
        Assert.Equal(new[] { "game" }, SceneManager.loaded);
        // 99 frames at half speed move 5 × 0.01 each, 4.95 in all. Two real seconds are 100 frames
        // of 0.02, so timeScale is back to 1 after one more frame.
        Assert.Equal(4.95f, Player.position.x, 3);
        Do("run 1");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void StartMenuResetHighScoreAndQuitButtons()
    {
        File.WriteAllText(highScoreFile, "1000");
        Game();
        // Reset followed by Menu leaves the file holding the current score instead of 1000.
        Do("run 10", "send buttons resetHighScore", "send buttons Menu");
        Assert.Equal(new[] { "menu" }, SceneManager.loaded);
        Assert.Equal(Score, File.ReadAllText(highScoreFile) + " m");

        Game();
        Do("run 30", "send buttons QuitGame");
        Assert.True(Engine.quit);
        // Quit tears the scene down, so no objects remain, and the score is still written to the
        // file.
        Assert.Empty(Engine.objects);
        Assert.Equal(Score, File.ReadAllText(highScoreFile) + " m");
    }

    [Fact]
    public void ScrollZoomsBetweenMaxAndMinZoomAndTheRightButtonResets()
    {
        Game();
        var camera = Camera.main;
        Do("scroll 1", "run 1");
        // One scroll step takes orthographicSize from 5 to 4.
        Assert.Equal(4, camera.orthographicSize);
        Assert.Equal(new Vector3(-0.5f, 0.5f, -10), camera.transform.localPosition);
        Do("scroll 5", "run 1");
        // A scroll of 5 would pass maxZoom 2, so the size stops there; the right button then
        // restores minZoom 5.
        Assert.Equal(2, camera.orthographicSize);
        Do("right", "run 1");
        Assert.Equal(5, camera.orthographicSize);
    }

    [Fact]
    public void CloudsMoveByCloudDistanceTimesTheCamerasMovement()
    {
        Game();
        Do("run 5");
        var cloud = Find("cloud").transform;
        float cloudX = cloud.position.x;
        // Over these 50 frames the player, and the camera rig under it, move 5.
        Do("run 50");
        Assert.Equal(0.5f * 5, cloud.position.x - cloudX, 3); // the camera moved 5
    }

    [Fact]
    public void CameraRigKeepsThePlayerAtItsScreenOffset()
    {
        Game();
        Do("run 3");
        var offset = Find("cameraParent").transform.position - Player.position;
        // PlayerXoffset 0.3 and PlayerYoffset 0.6 on a 17.78 by 10 screen.
        Assert.Equal(0.2f * 16 / 9 * 10 * 0.333f, offset.x, 3);
        Assert.Equal(0.1f * 10 * 0.333f, offset.y, 3);
    }

    [Fact]
    public void ASecondGameControllDestroysItself()
    {
        Game();
        var first = GameControll.instance;
        // The second GameControll gets Awake on the next step, while the first one is already
        // GameControll.instance.
        var second = new GameObject("second").AddComponent<GameControll>();
        Do("run 1");
        Assert.Same(first, GameControll.instance);
        Assert.True(second == null);
    }
}
