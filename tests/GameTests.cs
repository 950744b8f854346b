// The jobs of ../shared/jobs.md, through scenes as the start builds them and lines as it reads
// them. One class: the tests share the engine's static state, so they run one at a time.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class GameTests
{
    /// <summary>
    /// Resets what outlives a scene load, namely the saved best times, the static timer and the
    /// finger count, then loads the scene and returns its manager.
    /// </summary>
    static GameManager Load(string scene = "LEVEL_1")
    {
        File.Delete("PlayerPrefs.txt");
        GameManager.Timer = 0;
        Input.touchCount = 0;
        Program.Start(scene);
        return Object.FindObjectOfType<GameManager>();
    }

    static void Run(params string[] lines)
    {
        // Each line must be accepted and stepped, since Program.Run returns null only then.
        foreach (var line in lines) Assert.Null(Program.Run(line));
    }

    /// <summary>
    /// Eleven platforms with two boxes each make 22 at load; the inactive prefab boxes are not
    /// counted.
    /// </summary>
    static int Boxes() => GameObject.FindGameObjectsWithTag("Black").Length + GameObject.FindGameObjectsWithTag("White").Length;

    static string Scene() => SceneManager.GetActiveScene().name;

    [Fact]
    public void LevelSetUpBuildsTheTower()
    {
        var gm = Load();
        var platforms = Engine.objects.Where(o => o.transform.parent == gm.transform).Select(o => o.transform).ToList();
        // For q from 0 to 10 a platform sits at y 2q and is turned 15q degrees; the top one, for
        // example, is at (20, 150).
        Assert.Equal(Enumerable.Range(0, 11).Select(q => (2f * q, 15f * q)), platforms.Select(p => (p.position.y, p.rotation.eulerAngles.y)));
        Assert.Same(platforms.Last().gameObject, gm.O);
        Assert.Equal(gm.S_P.transform.position, gm.B.transform.position);
        // The comparison is to one decimal place, since the load step may already have moved the
        // player by a frame of gravity.
        Assert.Equal(gm.P_SP.transform.position.y, gm.P.transform.position.y, 1);
    }

    [Fact]
    public void PlayButtonHidesTheMenu()
    {
        var gm = Load();
        Run("click start_game");
        Assert.All(new[] { gm.playbtn, gm.ply_scrn, gm.exit, gm.mButton, gm.restart }, o => Assert.False(o.activeSelf));
    }

    [Fact]
    public void TimerCountsUntilTheLevelIsDone()
    {
        var gm = Load();
        // Before start_game, a second of steps leaves the timer at 0.
        Run("wait 1");
        Assert.Equal(0, GameManager.Timer);
        Run("click start_game", "wait 1.5");
        // The click's step plus the 75 steps of wait 1.5 make 76 steps of 0.02, so 1.52 seconds.
        Assert.Equal(1.52f, GameManager.Timer, 3);
        Assert.Equal("2", gm.text.text);
        Run("hit Base");
        var done = GameManager.Timer;
        // After the base contact, further steps leave the time unchanged.
        Run("wait 1");
        Assert.Equal(done, GameManager.Timer);
    }

    [Fact]
    public void DrillDivesWhileTouchedAndBouncesOnContact()
    {
        var mvmnt = Load().P_mvnt;
        // down takes one step and wait 0.1 takes five more.
        Run("down", "wait 0.1");
        Assert.Equal(-25, mvmnt.rb.velocity.y);
        Assert.Equal(180 + 5 * 15, mvmnt.Player.transform.rotation.eulerAngles.z);
        Run("up", "wait 0.1");
        Assert.Equal(Quaternion.Euler(-90, 0, 180), mvmnt.Player.transform.rotation);
        Run("hit Base");
        // The contact leaves an upward velocity of 5, then the step's physics takes 9.81 × 0.02
        // off before Update, giving about 4.804.
        Assert.Equal(5 - 9.81f * 0.02f, mvmnt.rb.velocity.y, 3);
    }

    [Fact]
    public void PlayerColourSwitchesEveryTwoAndAHalfSeconds()
    {
        var cc = Load().P_mvnt.cc;
        var material = cc.GetComponent<Renderer>();
        // Counting the load step, the player is White at about 2.4 s, Black at 3.1 s and White
        // again at 6.6 s.
        Run("wait 2.4");
        Assert.Equal(("White", false), (material.sharedMaterial.name, cc.CLR_CHNG));
        Run("wait 0.7");
        Assert.Equal(("Black", true), (material.sharedMaterial.name, cc.CLR_CHNG));
        Run("wait 3.5");
        Assert.Equal(("White", false), (material.sharedMaterial.name, cc.CLR_CHNG));
    }

    // a white player breaks black boxes and a black player white ones: the platform on contact,
    // the box on ongoing contact; its own colour ends the run
    [Theory]
    [InlineData("hit Black", 0.5, 20)]
    [InlineData("hit White", 3, 20)]
    [InlineData("stay Black", 0.5, 21)]
    [InlineData("stay White", 3, 21)]
    [InlineData("hit White", 0.5, 22)]
    [InlineData("hit Black", 3, 22)]
    [InlineData("stay White", 0.5, 22)]
    [InlineData("stay Black", 3, 22)]
    public void DrillingBreaksTheOtherColour(string contact, double wait, int boxesLeft)
    {
        var gm = Load();
        // wait 0.5 leaves the player White and wait 3 makes it Black; the contact's own step
        // removes destroyed objects from the engine's list before the count.
        Run("down", "wait " + wait, contact);
        Assert.Equal(boxesLeft, Boxes());
        // BOX_D is expected only when a single box breaks, and Gme_ovr only when the player meets
        // its own colour.
        Assert.Equal(boxesLeft == 21, gm.P_mvnt.BOX_D);
        Assert.Equal(boxesLeft == 22, gm.P_mvnt.Gme_ovr);
    }

    [Fact]
    public void NothingIsDrilledWithoutDiving()
    {
        var gm = Load();
        // Without down, no contact changes the count or ends the game.
        Run("hit Black", "hit White", "stay Black", "stay White");
        Assert.Equal(22, Boxes());
        Assert.False(gm.P_mvnt.Gme_ovr);
    }

    [Fact]
    public void GameOverShowsRestart()
    {
        var gm = Load();
        Run("down", "wait 0.5", "hit White");
        Assert.False(gm.P.activeSelf);
        Assert.True(gm.G_O.activeSelf && gm.restart.activeSelf);
        Assert.False(gm.BG_A.isPlaying);
    }

    [Fact]
    public void LevelDoneShowsTheWinScreenAndSavesTheTime()
    {
        var gm = Load("LEVEL_2");
        // The level 2 time is saved under the key Lvl_2.
        Run("click start_game", "wait 1.5", "hit Base");
        Assert.All(new[] { gm.Winscreen, gm.nButton, gm.exit, gm.bsttme, gm.mButton }, o => Assert.True(o.activeSelf));
        Assert.Equal("2", gm.txt.text);
        Assert.False(gm.BG_A.isPlaying);
        Assert.Equal(GameManager.Timer, PlayerPrefs.GetFloat("Lvl_2"));
    }

    // a faster run replaces the record, a slower one leaves it
    [Theory]
    [InlineData(9, 1.52)]
    [InlineData(1, 1)]
    public void BestTimeKeepsTheLowerTime(float record, float kept)
    {
        Load("LEVEL_2");
        // Load deleted the file, so this record is the only saved value.
        PlayerPrefs.SetFloat("Lvl_2", record);
        Run("click start_game", "wait 1.5", "hit Base");
        // A record of 9 is replaced by the 1.52 run, while a record of 1 stays.
        Assert.Equal(kept, PlayerPrefs.GetFloat("Lvl_2"), 3);
    }

    [Fact]
    public void RestartButtonsLoadTheirLevelAnew()
    {
        for (int n = 1; n <= 5; n++)
        {
            var gm = Load("LEVEL_3");
            // The click requests LEVEL_n and Run's step after it builds the scene, so no extra
            // wait is needed.
            Run("click start_game", "wait 1", "click Restart_lv" + n);
            Assert.Equal("LEVEL_" + n, Scene());
            // A fresh manager shows that the scene was rebuilt.
            Assert.NotSame(gm, Object.FindObjectOfType<GameManager>());
            Assert.Equal(0, GameManager.Timer);
        }
    }

    [Fact]
    public void NextLevelButtonsLoadTheNextLevel()
    {
        // There is one button per level, and LVL_all leads from LEVEL_5 to LEVEL_6.
        var buttons = new[] { "LVL_1_2", "LVL_2_3", "LVL_3_4", "LVL_4_5", "LVL_all" };
        for (int n = 1; n <= 5; n++)
        {
            Load("LEVEL_" + n);
            Run("click start_game", "wait 1", "hit Base", "click " + buttons[n - 1]);
            Assert.Equal("LEVEL_" + (n + 1), Scene());
            Assert.Equal(0, GameManager.Timer);
        }
    }

    [Fact]
    public void TutorialsNextButtonLoadsTheFirstLevel()
    {
        var gm = Load("Tutorial");
        Run("hit Base", "click LVL_T_1");
        Assert.Equal("LEVEL_1", Scene());
        // gm is the tutorial's manager, and its objects keep their state after the load drops them
        // from the engine's list.
        Assert.All(new[] { gm.Winscreen, gm.nButton, gm.exit }, o => Assert.False(o.activeSelf));
    }

    [Fact]
    public void QuitButtonEndsTheGame()
    {
        Load();
        Run("click QUITAPK");
        // Setting this flag is also what ends Main's reading loop.
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void CameraKeepsItsOffsetToThePlayer()
    {
        var gm = Load();
        var camera = Object.FindObjectOfType<Follow_Cam>().transform;
        Run("down", "wait 1");
        Assert.True(gm.P.transform.position.y < 0);
        // This is 27 minus 23: the starting gap between camera and player is kept while diving.
        Assert.Equal(4, camera.position.y - gm.P.transform.position.y, 3);
    }

    [Fact]
    public void BackgroundSwapsEveryTenSeconds()
    {
        var gm = Load("Tutorial");
        var bg = Object.FindObjectOfType<Sprite_rend>();
        var texts = new[] { gm.text, bg.tu_.T_text1, bg.tu_.T_text2, bg.tu_.T_text3, bg.tu_.T_text4 };
        // At about 9.8 s the first sprite and white texts remain; past 10 s the sprite is SP2 and
        // the texts are black; past 20 s SP1 returns.
        Run("wait 9.8");
        Assert.Equal("SP1", bg.S_P.sprite.name);
        Assert.All(texts, t => Assert.Equal(Color.white, t.color));
        Run("wait 0.3");
        Assert.Equal("SP2", bg.S_P.sprite.name);
        Assert.All(texts, t => Assert.Equal(Color.black, t.color));
        Run("wait 10.5");
        Assert.Equal("SP1", bg.S_P.sprite.name);
    }

    [Fact]
    public void BaseTurnsDownThenUpWithTheBackground()
    {
        Load();
        var rBase = Object.FindObjectOfType<Helix>().R_base.transform;
        // Measures the base's turn over one step; the engine adds Euler angles, so the difference
        // is exact.
        float Turn()
        {
            var y = rBase.rotation.eulerAngles.y;
            Run("wait 0.02");
            return rBase.rotation.eulerAngles.y - y;
        }
        Run("wait 9.8");
        // The base turns -1 degree per step before ten seconds and +0.2 after.
        Assert.Equal(-50 * 0.02f, Turn(), 3);
        Run("wait 0.3");
        Assert.Equal(10 * 0.02f, Turn(), 3);
    }

    [Fact]
    public void TutorialHintsFollowThePlayersColour()
    {
        Load("Tutorial");
        var tu = Object.FindObjectOfType<Tutorial>();
        var panels = new[] { tu.TU1, tu.TU2, tu.TU3, tu.TU4 };
        Run("wait 2.4");
        // At 2.4 s the player is White and panels 1 and 3 show; at 3.1 s it is Black and panels 2
        // and 4 show.
        Assert.Equal(new[] { true, false, true, false }, panels.Select(o => o.activeSelf));
        Assert.Equal("Drill the Black Box when player is White", tu.T_text1.text);
        Assert.EndsWith("black box when player is black", tu.T_text3.text);
        Run("wait 0.7");
        Assert.Equal(new[] { false, true, false, true }, panels.Select(o => o.activeSelf));
        Assert.Equal("Drill the White Box when player is Black", tu.T_text2.text);
        Assert.EndsWith("White box when player is White", tu.T_text4.text);
    }

    [Fact]
    public void TutorialGameOverStartsItAgain()
    {
        var gm = Load("Tutorial");
        // The final wait gives the reload a step, since a requested scene is built only by the
        // next Engine.Step.
        Run("down", "wait 0.5", "hit White", "wait 0.02");
        Assert.Equal("Tutorial", Scene());
        Assert.NotSame(gm, Object.FindObjectOfType<GameManager>());
    }

    [Fact]
    public void FinishedTutorialShowsThePlayScreen()
    {
        var gm = Load("Tutorial");
        Run("click start_game", "hit Base");
        Assert.False(gm.playbtn.activeSelf);
        Assert.True(gm.ply_scrn.activeSelf && gm.LVL.activeSelf);
    }
}
