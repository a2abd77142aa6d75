/*
 * Tests of the classic puzzle board, run through the World helper. Each test opens a level and
 * takes parts out of the box at board coordinates. It drives them with "touch", "drag" and
 * "release" commands, clicks buttons by object name and advances simulated time with Wait. It then
 * checks board state, part positions, PlayerPrefs progress, open dialogs and captured console
 * output. Tests that depend on stored progress or the hint count call PlayerPrefs.DeleteAll first,
 * so values left by other tests do not leak in. Expected numbers come from the level data of packs
 * 1 and 2.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BoardTests
{
    /// <summary>
    /// Starts the World (World.Start) before each lookup, then reads mode 0 level data, which is
    /// used both to seed stored progress and to read it back.
    /// </summary>
    static LevelData Level(int pack, int level)
    {
        World.Start();
        return GameManager.GetModeData(0).GetPackData(pack).GetLevelData(level);
    }

    /// <summary>
    /// Positions are compared through Vector3.Equals, which in the stub accepts differences below
    /// 1e-5, so float results such as 5.5 need not match bit for bit.
    /// </summary>
    static Vector3 At(float x, float y) => new Vector3(x, y, 0);

    [Fact]
    public void LevelStartLaysOutTheBoardAndShowsTheMission()
    {
        PlayerPrefs.DeleteAll();
        // closeMission: false leaves the mission dialog up so its texts can be read below.
        MachineBoard board = World.OpenLevel(1, 3, closeMission: false);
        World.Wait(0.4f);
        Assert.Equal(10, World.All<BaseMachine>().Length);
        Assert.Equal(At(5.5f, -1), World.Machine(MachineType.FLAG).transform.position);
        Assert.Equal(MachineType.BASE_BALL, board.machineBox.items[0].machineType);
        Assert.Equal("1", board.machineBox.items[0].textNumMachine.text);
        Assert.Equal(3, World.All<StarInBoard>().Length);
        var mission = World.One<DialogClassicGameMissionPrefab>();
        Assert.Equal("LEVEL 3", mission.textLevel.text);
        Assert.Equal("Bring the baseball to the flag.", mission.textMission.text);
        Assert.Equal("Level 3", board.textLevel.text);
        Assert.Equal("2", board.textHint.text);
        // Opening level 3 is expected to record it as the last level played, which the home Start
        // button later reads.
        Assert.Equal(3, PlayerPrefs.GetInt("pref_last_level"));
    }

    [Fact]
    public void PartsAreTakenOutSnappedRotatedFlippedAndPutBack()
    {
        MachineBoard board = World.OpenLevel(1, 1);
        // The drop at (2.3, 3.2) is expected to snap to the half-unit cell centre (2.5, 3.5), and
        // the box count for the ball drops from 1 to 0.
        BaseMachine ball = World.TakeOut(2.3f, 3.2f);
        Assert.Equal(At(2.5f, 3.5f), ball.transform.localPosition);
        Assert.Equal("0", board.machineBox.items[0].textNumMachine.text);

        // A touch and release on the part selects it before its handles are used.
        World.Run("touch 2.5 3.5");
        World.Run("release");
        // Relative to the centre (2.5, 3.5), the drag goes from (0.8, 0.8), at 45 degrees, to
        // (-0.8, 0.8), at 135 degrees, so the expected turn is 90 degrees.
        World.Run("touch 3.3 4.3");
        World.Run("drag 1.7 4.3");
        World.Run("release");
        Assert.Equal(90, ball.transform.localEulerAngles.z, 3);
        // After the turn, (1.7, 2.7) lies at (-0.8, -0.8) from the centre, and a tap there is
        // expected to flip the part by setting local x scale to -1.
        World.Run("touch 1.7 2.7");
        World.Run("release");
        Assert.True(ball.flipped);
        Assert.Equal(-1, ball.transform.localScale.x);

        World.Run("touch 2.5 3.5");
        // (3.5, -1.5) overlaps the basket that level 1 places at (3, -1.5), as asserted in the
        // editor test, so Play is expected to stay in SETTUP and tint the part button red at alpha
        // 0.1.
        World.Run("drag 3.5 -1.5");
        World.Run("release");
        World.Click("btnPlay");
        Assert.Equal(BoardState.SETTUP, board.state);
        Assert.Equal(new Color(1, 0, 0, 0.1f), World.One<MachineButton>().GetComponent<SpriteRenderer>().color);

        World.Run("touch 3.5 -1.5");
        // Dragging to (3.5, -3.5) is expected to send the part back to the box: the reference
        // compares equal to null and the count returns to 1.
        World.Run("drag 3.5 -3.5");
        World.Run("release");
        Assert.True(ball == null);
        Assert.Equal("1", board.machineBox.items[0].textNumMachine.text);

        // A second layout, with a wall turned 90 degrees and a tennis part in the box, checks that
        // Play is also refused after the part is taken out at (1.5, 0.5).
        GameData data = World.Data(new (int, int)[0], (MachineType.WALL, 0.5f, 0.5f));
        data.boardData.machineDatas[0].rotationZ = 90;
        data.boxData.machineInBoxDatas.Add(new GameData.MachineInBoxData { machineType = MachineType.TENIS, numMachine = 1 });
        World.Lay(board, data);
        World.TakeOut(1.5f, 0.5f);
        World.Click("btnPlay");
        Assert.Equal(BoardState.SETTUP, board.state);
    }

    [Fact]
    public void ASpunShaftDrivesTheShaftItIsBeltedTo()
    {
        World.OpenLevel(1, 2);
        var wheel = (MouseWheelController)World.Machine(MachineType.MOUSE_WHEEL);
        var gear = (GearController)World.Machine(MachineType.GEAR);
        // Tapping the wheel's shaft and then the gear's shaft is expected to belt them together in
        // both directions and create two WirePulley objects.
        World.Run("touch -1.5 -0.5");
        World.Run("release");
        World.Run("touch 0.5 -0.5");
        World.Run("release");
        Assert.True(wheel.shaft.IsConnect(gear.shaft) && gear.shaft.IsConnect(wheel.shaft));
        Assert.Equal(2, World.All<WirePulley>().Length);

        World.TakeOut(-1.5f, 3.5f);
        World.Click("btnPlay");
        // After 1.5 s of play the driven gear must be spinning and turned away from 0 degrees.
        World.Wait(1.5f);
        Assert.True(gear.spin);
        Assert.NotEqual(0, gear.transform.eulerAngles.z);
    }

    [Fact]
    public void StopPutsEveryPartBackWhereItStoodBeforePlay()
    {
        MachineBoard board = World.OpenLevel(1, 1);
        World.TakeOut(3.5f, 3.5f);
        World.Click("btnPlay");
        World.Wait(0.5f);
        Assert.Equal(BoardState.RUN, board.state);
        BaseMachine ball = World.Machine(MachineType.BASKET_BALL);
        Assert.Equal(RigidbodyType2D.Dynamic, ball.GetComponent<Rigidbody2D>().bodyType);
        // The ball starts at y 3.5 with a dynamic body, so after 0.5 s it is expected below 2.5.
        Assert.True(ball.transform.position.y < 2.5f);

        World.Click("btnStop");
        // Looked up again after Stop instead of reusing the reference taken during the run.
        ball = World.Machine(MachineType.BASKET_BALL);
        Assert.Equal(BoardState.SETTUP, board.state);
        Assert.Equal(At(3.5f, 3.5f), ball.transform.position);
        Assert.Equal(RigidbodyType2D.Static, ball.GetComponent<Rigidbody2D>().bodyType);
        Assert.True(board.btnPlay.gameObject.activeSelf);
    }

    [Fact]
    public void WinningCompletesTheLevelKeepsTheBestStarsAndUnlocksTheNext()
    {
        PlayerPrefs.DeleteAll();
        // Seeds 3 stars so the test can check that the stored best is kept: this run's dialog
        // shows star-d for the first star, yet the stored count stays 3.
        Level(1, 1).SetNumStarCollected(3);
        MachineBoard board = World.OpenLevel(1, 1);
        World.TakeOut(3.5f, 3.5f);
        string output = World.Output(() =>
        {
            World.Click("btnPlay");
            World.Wait(1.5f);
            // At 1.5 s the complete dialog must not be up yet; one more second is enough for it.
            Assert.Empty(World.All<DialogClassicGameCompletePrefab>());
            World.Wait(1f);
        });
        Assert.Equal(BoardState.COMPLETE, board.state);
        Assert.True(Level(1, 1).IsComplete());
        Assert.Equal(3, Level(1, 1).GetNumStarCollected());
        // The unlock flag for the next level is stored under a key built from mode, pack and
        // level.
        Assert.Equal(1, PlayerPrefs.GetInt("pref_mode_0_pack_1_level2_unlock"));
        // Exactly one captured line may report the completion.
        Assert.Single(output.Split('\n'), line => line.StartsWith("Analytics: LevelComplete Level=1"));
        Assert.False(BgMusic.ins.GetComponent<AudioSource>().isPlaying);
        Assert.True(BgMusic.ins.as_win.isPlaying);

        var complete = World.One<DialogClassicGameCompletePrefab>();
        Assert.Equal("star-d", complete.threeStar.stars[0].icon.sprite.name);
        Assert.True(complete.btnNextLevel.interactable);
        World.Click("btnResumse");
        World.Wait(0.3f);
        Assert.Equal(BoardState.SETTUP, board.state);
        Assert.Equal(At(3.5f, 3.5f), World.Machine(MachineType.BASKET_BALL).transform.position);
    }

    [Fact]
    public void TheCompleteDialogLeadsToTheNextLevelRestartAndLevelSelect()
    {
        MachineBoard board = World.OpenLevel(1, 1);
        World.TakeOut(3.5f, 3.5f);
        World.Click("btnPlay");
        World.Wait(2.5f);
        // The #2 suffix is expected to pick the second object with that name, the same way
        // "ItemPack(Clone)#2" opens pack 2 in the menu tests.
        World.Click("btnRestart#2");
        World.Wait(0.3f);
        Assert.Equal(BoardState.SETTUP, board.state);
        Assert.Equal("1", board.machineBox.items[0].textNumMachine.text);

        World.TakeOut(3.5f, 3.5f);
        World.Click("btnPlay");
        World.Wait(2.5f);
        World.Click("btnNextLevel");
        World.Wait(0.4f);
        Assert.Equal(2, GameManager.selectingLevel.levelInfo.level);
        Assert.Equal("LEVEL 2", World.One<DialogClassicGameMissionPrefab>().textLevel.text);
        World.Click("dialog/btnPlay");
        World.Wait(0.3f);
        Assert.Equal(2, World.All<BaseMachine>().Length);

        // Pack 2 holds levels 4 and 5 (its item reads "04-05"), so level 5 is the last one and
        // Next level is expected to be disabled.
        World.OpenLevel(2, 5);
        GameManager.board.GameWin();
        World.Wait(1.4f);
        Assert.False(World.One<DialogClassicGameCompletePrefab>().btnNextLevel.interactable);

        // Level 3 is the last of pack 1, so Next level leads to level 4 in pack 2, and level
        // select then lists that pack's levels "4" and "5".
        World.OpenLevel(1, 3);
        GameManager.board.GameWin();
        World.Wait(1.4f);
        World.Click("btnNextLevel");
        World.Wait(0.4f);
        World.Click("dialog/btnPlay");
        World.Wait(0.3f);
        GameManager.board.GameWin();
        World.Wait(1.4f);
        World.Click("btnSelectLevel");
        World.Wait(0.1f);
        Assert.Equal("SELECTLEVEL", Engine.sceneName);
        Assert.Equal(new[] { "4", "5" }, World.All<ItemLevel>().Select(i => i.textLevel.text));
    }

    [Fact]
    public void StarsTouchedInPlayCountAndFlyToTheStarBar()
    {
        PlayerPrefs.DeleteAll();
        MachineBoard board = World.OpenLevel(1, 1);
        // Dropping the ball at (2.5, 3.5) is expected to reach the stars. The first star has left
        // (2.5, 2.5) by 0.5 s, and 2 s later all three are collected and lit as star-e.
        World.TakeOut(2.5f, 3.5f);
        World.Click("btnPlay");
        World.Wait(0.5f);
        StarInBoard flying = World.All<StarInBoard>().First();
        Assert.NotEqual(At(2.5f, 2.5f), flying.transform.localPosition);
        World.Wait(2f);
        Assert.Empty(World.All<StarInBoard>());
        Assert.All(board.threeStar.stars, star => Assert.Equal("star-e", star.icon.sprite.name));
        Assert.Equal(3, Level(1, 1).GetNumStarCollected());
        Assert.Equal("star-e", World.One<DialogClassicGameCompletePrefab>().threeStar.stars[2].icon.sprite.name);
    }

    [Fact]
    public void HintsAreSpentOrEarnedWithARewardedVideo()
    {
        PlayerPrefs.DeleteAll();
        // With cleared prefs the count starts at 2, and a hint click spends one, leaving 1.
        MachineBoard board = World.OpenLevel(1, 1);
        World.Click("btnHint");
        World.Wait(0.4f);
        Assert.Equal(1, AppUtils.GetNumHint());
        Assert.Equal("1", board.textHint.text);
        Assert.Equal("LEVEL 1", World.One<DialogHintPrefab>().textLevel.text);
        World.Click("dialog/btnClose");
        World.Wait(0.3f);

        // At 0 hints the free-hint badge shows and a click goes through the rewarded video, which
        // fails without a reward.
        AppUtils.UpdateNumHint(-1);
        Assert.True(board.freeHint.activeSelf);
        World.Click("btnHint");
        World.Wait(0.4f);
        Assert.Equal(0, AppUtils.GetNumHint());
        Assert.Equal(Locallize.GetText(TextConst.GET_REWARD_FAIL), World.One<DialogNotifyPrefab>().textContent.text);
        World.Click("dialog/btnOk");
        World.Wait(0.3f);

        // rewardForTests makes the video grant a hint, and the finally block turns it off so later
        // clicks fail again.
        GoogleAdmob.ins.rewardForTests = true;
        try
        {
            World.Click("btnHint");
        }
        finally
        {
            GoogleAdmob.ins.rewardForTests = false;
        }
        World.Wait(0.4f);
        Assert.Equal(1, AppUtils.GetNumHint());
        Assert.Equal(Locallize.GetText(TextConst.GET_1_HINT_FREE), World.One<DialogNotifyPrefab>().textContent.text);
        World.Click("dialog/btnOk");
        World.Wait(0.3f);
    }

    [Fact]
    public void RestartAndThePauseDialog()
    {
        MachineBoard board = World.OpenLevel(1, 1);
        World.TakeOut(2.5f, 3.5f);
        // Restart returns the taken-out part to the box, leaving the one machine the level places
        // itself.
        World.Click("btnRestart");
        World.Wait(0.1f);
        Assert.Single(World.All<BaseMachine>());
        Assert.Equal("1", board.machineBox.items[0].textNumMachine.text);

        World.Click("btnPause");
        World.Wait(0.4f);
        var pause = World.One<DialogClassicGamePausePrefab>();
        // Each switch is clicked twice so sound and music end up back on for later tests.
        World.Click("dialog/btnSound");
        Assert.False(SoundManager.IsOnSound());
        Assert.Equal("ico-sound-d", pause.btnSound.GetComponent<Image>().sprite.name);
        World.Click("dialog/btnSound");
        World.Click("dialog/btnMusic");
        Assert.False(SoundManager.IsOnMusic());
        World.Click("dialog/btnMusic");
        World.Click("dialog/btnShop");
        World.Wait(0.4f);
        // The shop opens over the pause dialog, so its close button is addressed by its full path.
        World.Click("DialogShop(Clone)/dialog/btnClose");
        World.Wait(0.3f);
        World.Click("dialog/btnResume");
        World.Wait(0.3f);
        Assert.Empty(World.All<DialogClassicGamePausePrefab>());

        World.Click("btnPause");
        World.Wait(0.4f);
        World.Click("dialog/btnSelectLevel");
        World.Wait(0.1f);
        Assert.Equal("SELECTLEVEL", Engine.sceneName);
        World.OpenLevel(1, 1);
        World.Click("btnPause");
        World.Wait(0.4f);
        World.Click("dialog/btnHome");
        World.Wait(0.1f);
        Assert.Equal("HOME", Engine.sceneName);
    }

    [Fact]
    public void TheEditorSavesTheBoardToALevelFileAndTestsTheEditedBoard()
    {
        MachineBoard board = World.OpenLevel(1, 1);
        World.TakeOut(2.5f, 3.5f);
        string folder = "Assets/Resources/EditorDatas";
        // Old level.* files are deleted so exactly one saved file can match below.
        foreach (string old in Directory.GetFiles(folder, "level.*")) File.Delete(old);
        World.Click("btnSaveNewLevel");
        // The saved file is expected to carry pack 3, the pack after the existing packs 1 and 2.
        string file = Directory.GetFiles(folder, "level.0.3.1[*].txt").Single();
        LevelData saved = JsonConvert.DeserializeObject<LevelData>(File.ReadAllText(file));
        File.Delete(file);
        Assert.Equal(3, saved.levelInfo.pack);
        // Sorting makes the check independent of the order in which the machines were saved.
        Assert.Equal(new[] { MachineType.BASKET_BALL, MachineType.BASKET }, saved.gameData.boardData.machineDatas.Select(m => m.machineType).OrderByDescending(t => t));
        Assert.Equal(3, saved.gameData.starData.starInBoardDatas.Count);

        board.LoadGameData(saved.gameData, true);
        World.Wait(0.1f);
        Assert.Equal(At(2.5f, 3.5f), World.Machine(MachineType.BASKET_BALL).transform.position);
        Assert.Equal(At(3, -1.5f), World.Machine(MachineType.BASKET).transform.position);

        World.OpenLevel(1, 1);
        World.TakeOut(2.5f, 3.5f);
        // Test level is expected to mark the placed ball as a start machine and keep its box count
        // at 0.
        World.Click("btnTestLevel");
        World.Wait(0.1f);
        Assert.True(World.Machine(MachineType.BASKET_BALL).startMachine);
        Assert.Equal("0", GameManager.board.machineBox.items[0].textNumMachine.text);
    }

    [Fact]
    public void AnalyticsLogLevelStartFailWithRetriesAndTimeBuckets()
    {
        PlayerPrefs.DeleteAll();
        string output = World.Output(() =>
        {
            // Two play and stop rounds are expected to log a fail with RetryLevel_1=2 and time 0
            // when leaving for home.
            World.OpenLevel(1, 1);
            World.Click("btnPlay");
            World.Click("btnStop");
            World.Click("btnPlay");
            World.Click("btnStop");
            World.Go(EScene.HOME);
        });
        Assert.Contains("Analytics: LevelStart Level=1", output);
        Assert.Contains("Analytics: LevelFail Level=1 TimeLevel_1=0 RetryLevel_1=2", output);
        // An input of 47500 is expected to yield the time bucket 40.
        Assert.Contains("Analytics: LevelComplete Level=3 TimeLevel_3=40 RetryLevel_3=1", World.Output(() => FirebaseManager.LogLevelComplete(3, 47500, 1)));
    }
}
