/*
 * Plays pack 1, level 3 with parts placed by hand, then checks which goals reach the event hub and
 * what state the parts end in. Most tests use Play: it lays the parts, starts a TargetRecorder,
 * presses Play, lets the engine run for a set time and stops the recorder. Some tests then wait
 * again and check parts that change later. Every test opens the level itself because all tests
 * share one engine world.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static MachineType;

public class PartsTests
{
    /// <summary>Lays the parts on level 3's board, presses Play and records the goals pushed.</summary>
    static TargetRecorder Play(float seconds, (int, int)[] links, params (MachineType, float, float)[] parts)
    {
        MachineBoard board = World.OpenLevel(1, 3);
        World.Lay(board, links, parts);
        // The recorder starts only after the board is laid, so goals raised while the parts load
        // are not counted.
        var recorder = new TargetRecorder();
        try
        {
            World.Click("btnPlay");
            // A missing or broken Play button fails here, not later as a list of missing goals.
            Assert.Equal(BoardState.RUN, board.state);
            World.Wait(seconds);
        }
        finally
        {
            // Stopping inside finally unsubscribes the recorder even when the assertion or the
            // wait throws, so it can't keep collecting goals in later tests.
            recorder.Stop();
        }
        return recorder;
    }

    /// <summary>
    /// Builds a new empty array on every read; World.Lay with it adds no shaft connections.
    /// </summary>
    static (int, int)[] NoLinks => new (int, int)[0];

    [Fact]
    public void BallsReachTheirTargets()
    {
        // Each ball starts 2 units above its receiver, for example the basket ball at (3.5, 0.5)
        // over the basket at (3, -1.5).
        var got = Play(1.5f, NoLinks,
            (BASKET, 3, -1.5f), (BASKET_BALL, 3.5f, 0.5f),
            (BUCKET, -3.5f, -1.5f), (TENIS, -3.5f, 0.5f),
            (FLAG, 0.5f, -1), (BASE_BALL, 0.5f, 1.5f),
            (TARGET, 6.5f, -1.5f), (BOWLING_BALL, 6.5f, 0.5f),
            (GROUND, -6, -2.5f), (BASKET_BALL, -6.5f, 0.5f)).targets;
        Assert.Equal(2, got.Count(t => t == TargetType.BASKETBALL_IN_BASKET));
        Assert.Contains(TargetType.TENIS_IN_BUCKET, got);
        Assert.Contains(TargetType.BASE_BALL_IN_FLAG, got);
        Assert.Contains(TargetType.BOWLING_BALL_IN_TARGET, got);
        Assert.Contains(TargetType.BALL_TOUCH_TABLE, got);
        // A base ball caught by the flag is held in place: its body type ends up Static.
        Assert.Equal(RigidbodyType2D.Static, World.Machine(BASE_BALL).GetComponent<Rigidbody2D>().bodyType);
    }

    [Fact]
    public void ShaftDriversPassTheSpinOn()
    {
        // The two pairs become shaft connections in the board data. The tennis ball drops 3 units
        // onto the mouse wheel, whose turning has to pass along the linked shafts.
        var got = Play(1.5f, new[] { (2, 3), (5, 6) },
            (TENIS, -3.5f, 3.5f), (MOUSE_WHEEL, -3.5f, 0.5f), (GENERATOR, -1, 0.5f),
            (FAN, 0.5f, 0.5f), (PIN_WHEEL, 1.5f, 0.5f), (CONVEYOR, 3.5f, -1.5f)).targets;
        Assert.Contains(TargetType.MOUSE_RUN, got);
        Assert.Contains(TargetType.ON_FAN, got);
        Assert.Contains(TargetType.PINWHEEL_RUN, got);
        Assert.True(((GeneratorController)World.Machine(GENERATOR)).obj_active1.activeSelf);
        // Reads the conveyor's current animation from its skeleton state and checks only the
        // prefix.
        Assert.StartsWith("xoay", World.Machine(CONVEYOR).skeletonAnimation.state.animationName);
    }

    [Fact]
    public void ElectricPartsRunWhatTheyPower()
    {
        MachineBoard board = World.OpenLevel(1, 3);
        // Builds the data by hand instead of calling Play, so the option data can be edited and a
        // part dragged before Play is pressed.
        GameData data = World.Data(new[] { (3, 4) },
            (BASKET_BALL, -4.5f, 3.5f), (POWER_OUTLET, -4.5f, 0.5f), (MOTOR, -3.5f, 0.5f), (GEAR, -1.5f, 0.5f),
            (BASKET_BALL, 2.5f, 5.5f), (FLASHLIGHT, 2.5f, 2.5f), (LIGHT_POWER, 0.5f, 4.5f), (FAN, 5.5f, 2.5f));
        // Index 1 is the power outlet, the second entry in the list above.
        data.boardData.machineDatas[1].optionData = "{\"downIsOn\":true}";
        World.Lay(board, data);
        var outlet = (PowerOutletController)World.Machine(POWER_OUTLET);
        var lightPower = (LightPowerController)World.Machine(LIGHT_POWER);
        // The light power starts inactive. It turns on during setup, before Play, once the finger
        // moves it from (0.5, 4.5) to one unit left of the fan.
        Assert.False(lightPower.obj_active1.activeSelf);
        World.Run("touch 0.5 4.5");
        World.Run("drag 4.5 2.5");
        World.Run("release");
        Assert.True(lightPower.obj_active1.activeSelf);
        var recorder = new TargetRecorder();
        World.Click("btnPlay");
        World.Wait(1.5f);
        recorder.Stop();
        Assert.Contains(TargetType.SPIN_GEAR, recorder.targets);
        Assert.Contains(TargetType.ON_FAN, recorder.targets);
        Assert.True(outlet.obj_active1.activeSelf);
        Assert.True(((FlashlightController)World.Machine(FLASHLIGHT)).lightAnim.activeSelf);
    }

    [Fact]
    public void LightBouncesOffTheMirrorOntoTheCandle()
    {
        // The flashlight sits under a falling ball, the mirror sits 2 units to its right and the
        // candle 1 unit past the mirror. The light bulb sits under a dumbbell.
        var got = Play(1.5f, NoLinks,
            (BASKET_BALL, -5.5f, 5.5f), (FLASHLIGHT, -5.5f, 2.5f), (MIRROR, -3.5f, 2.5f), (CANDLE, -2.5f, 2.5f),
            (LIGHT_BULB, 3.5f, 0.5f), (DUMBBELL, 3.5f, 2.5f)).targets;
        Assert.Contains(TargetType.ON_CANDLE, got);
        Assert.True(((MirrorController)World.Machine(MIRROR)).lightFire.activeSelf);
        Assert.True(((LightBulbController)World.Machine(LIGHT_BULB)).obj_light.activeSelf);
    }

    [Fact]
    public void ExplosivesSetEachOtherOffAndFireTheFuses()
    {
        // Runs for 3 seconds, twice as long as the other tests, to leave time for the chain of
        // blasts.
        var got = Play(3, NoLinks,
            (DUMBBELL, -4.5f, 3.5f), (DUMBBELL, -4.5f, 5.5f), (TNT, -4.5f, 0.5f), (BRICK_BREAK, -5.5f, 0.5f), (ROCKET, -3.5f, 0),
            (CANNON, -5, -1.5f), (TNT_DETONATOR, -5.5f, -0.5f)).targets;
        Assert.Equal(2, got.Count(t => t == TargetType.EXPLODE_TNT));
        Assert.Contains(TargetType.BREAK_BRICK, got);
        Assert.Contains(TargetType.CANON_FIRE, got);
        // The rocket starts at y = 0, so this checks that it rose by more than one unit.
        Assert.True(World.Machine(ROCKET).transform.position.y > 1);
    }

    [Fact]
    public void PushersHitPopAndLaunch()
    {
        // Sets up four groups on one board: a glove under a ball next to the aquarium, a balloon
        // beside the scissors, two balls around the seesaw, and a bowling ball over the jump
        // table.
        var got = Play(1.5f, NoLinks,
            (BASKET_BALL, 1.5f, 3.5f), (BOXING_GLOVES, 1.5f, 0.5f), (AQUARIUM, 0, 0),
            (BALLOON, 5.5f, -0.5f), (SCISSOR, 4.5f, -0.5f),
            (TENIS, -3.5f, 0.5f), (BASE_BALL, -5.5f, 2.5f), (SEESAW, -4.5f, -1.5f),
            (BOWLING_BALL, 6.5f, 1.5f), (JUMP_TABLE, 6.5f, -1.5f)).targets;
        Assert.Contains(TargetType.BREAK_AQUARIUM, got);
        Assert.Contains(TargetType.POP_BALLOON, got);
        // A popped balloon leaves no BalloonController anywhere in the scene.
        Assert.Empty(World.All<BalloonController>());
        Assert.Equal("seesaw_ld", ((SeesawController)World.Machine(SEESAW))._anim.playing);
        Assert.Equal("animation", World.Machine(JUMP_TABLE).skeletonAnimation.state.animationName);
    }

    [Fact]
    public void TheClownPunchesWhenItsShaftTurnsAndTheFireTubeFires()
    {
        // The short 0.6 second run catches the state before the punch. The goals it records are
        // not used.
        Play(0.6f, new[] { (2, 3) },
            (TENIS, -3.5f, 1.5f), (MOUSE_WHEEL, -3.5f, -0.5f), (CLOWN, -1.5f, -1),
            (BASKET_BALL, 3.5f, 1.5f), (FIRE_TUBE, 3.5f, -0.5f));
        var fireTube = (FireTubeController)World.Machine(FIRE_TUBE);
        Assert.True(fireTube.bullet.gameObject.activeSelf);
        var clown = (ClownController)World.Machine(CLOWN);
        // At 0.6 seconds the punch is still hidden and the bullet is showing. After 1.5 seconds
        // more, the punch shows and the bullet is gone.
        Assert.False(clown.punch.gameObject.activeSelf);
        World.Wait(1.5f);
        Assert.True(clown.punch.gameObject.activeSelf);
        Assert.False(fireTube.bullet.gameObject.activeSelf);
    }

    [Fact]
    public void EveryPartComesOutOfTheBoxPlaysAndStops()
    {
        MachineBoard board = World.OpenLevel(1, 3);
        string output = World.Output(() =>
        {
            // Skips NON, the type an unfilled box slot holds.
            foreach (MachineType type in Enum.GetValues<MachineType>().Where(t => t != NON))
            {
                var data = new GameData();
                data.boxData.machineInBoxDatas.Add(new GameData.MachineInBoxData { machineType = type, numMachine = 1 });
                // The data holds a box and no board parts. Single below therefore also needs this
                // load to clear the part left by the previous pass.
                board.LoadGameData(data, true);
                World.Wait(0.1f);
                World.Click("items[0]");
                World.Wait(0.1f);
                Assert.Equal(type, World.All<BaseMachine>().Single().machineType);
                World.Click("btnPlay");
                Assert.Equal(BoardState.RUN, board.state);
                World.Wait(0.5f);
                World.Click("btnStop");
                Assert.Equal(BoardState.SETTUP, board.state);
            }
        });
        // Catches errors that get logged rather than thrown: any console text containing
        // "Exception" during the loop fails the test.
        Assert.DoesNotContain("Exception", output);
    }
}
