/*
 * Checks game rules away from the physics run. It walks the level order, clamps the hint count,
 * fills and refills box slots, snaps a rotated part to the grid and links a motor to a generator
 * by dragging it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RulesTests
{
    [Fact]
    public void NextLevelCrossesPacksThenEnds()
    {
        World.Start();
        ModeData mode = GameManager.GetModeData(0);
        LevelData level = mode.GetPackData(1).GetFirstLevel();
        var walk = new System.Collections.Generic.List<int>();
        // Starts at pack 1's first level and follows GetNextLevel until it returns null. The
        // expected walk is exactly five levels, numbered 1 to 5.
        for (; level != null; level = GameManager.GetNextLevel(level)) walk.Add(level.levelInfo.level);
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, walk);
    }

    [Fact]
    public void TheHintCountStopsAtZero()
    {
        World.Start();
        // Clearing the prefs removes any stored hint count. Taking away 5 must then give 0, never
        // a negative number.
        PlayerPrefs.DeleteAll();
        AppUtils.UpdateNumHint(-5);
        Assert.Equal(0, AppUtils.GetNumHint());
    }

    [Fact]
    public void BoxSlotsAreFilledByPositionAndPartsGoBackToTheirSlot()
    {
        MachineBoard board = World.OpenLevel(1, 3);
        var data = new GameData.BoxData();
        data.machineInBoxDatas.Add(new GameData.MachineInBoxData { machineType = MachineType.GEAR, numMachine = 2 });
        data.machineInBoxDatas.Add(new GameData.MachineInBoxData { machineType = MachineType.TENIS, numMachine = 1 });
        board.machineBox.ParseData(data);
        MachineInBox[] slots = board.machineBox.items.ToArray();
        // Entries fill slots in the order they were added. The third slot exists but holds NON,
        // and its icon is hidden.
        Assert.Equal(new[] { MachineType.GEAR, MachineType.TENIS, MachineType.NON }, slots.Take(3).Select(s => s.machineType));
        Assert.False(slots[2].icon.gameObject.activeSelf);

        // Slot 1 holds the single tennis ball, so taking it out leaves 0. PutIn sends it back to
        // that same slot and leaves slot 0's two gears alone.
        BaseMachine ball = World.TakeOut(0.5f, 2.5f, 1);
        Assert.Equal(0, slots[1].numMachine);
        board.machineBox.PutIn(ball);
        Assert.Equal(1, slots[1].numMachine);
        Assert.Equal(2, slots[0].numMachine);
        // An empty slot gives nothing out.
        Assert.Null(slots[2].PutOut());
    }

    [Fact]
    public void AQuarterTurnBackSwapsTheFootprintWhenSnapping()
    {
        World.OpenLevel(1, 1);
        BaseMachine basket = World.Machine(MachineType.BASKET);
        // Unrotated, the point (2.7, 3.2) snaps to (2, 3.5). After a -90 degree turn, the same
        // point snaps to (2.5, 3), because the half-unit offset moves from y to x.
        Assert.Equal(new Vector2(2, 3.5f), basket.CalcTitlePos(new Vector2(2.7f, 3.2f)));
        basket.transform.localRotation = Quaternion.Euler(0, 0, -90);
        Assert.Equal(new Vector2(2.5f, 3), basket.CalcTitlePos(new Vector2(2.7f, 3.2f)));
    }

    [Fact]
    public void AMotorDraggedNextToAGeneratorIsLinkedToIt()
    {
        MachineBoard board = World.OpenLevel(1, 3);
        // The generator sits at (0, 0.5). The motor is later dropped at (1.5, 0.5), one and a half
        // units to its right. Play is never pressed.
        World.Lay(board, (MachineType.GENERATOR, 0, 0.5f));
        var data = new GameData.BoxData();
        data.machineInBoxDatas.Add(new GameData.MachineInBoxData { machineType = MachineType.MOTOR, numMachine = 1 });
        board.machineBox.ParseData(data);
        var generator = (GeneratorController)World.Machine(MachineType.GENERATOR);
        // Gives the box a moment to refresh, so the check below sees the generator's state before
        // any motor is placed.
        World.Wait(0.1f);
        Assert.False(generator.obj_active1.activeSelf);
        World.TakeOut(1.5f, 0.5f);
        Assert.True(generator.obj_active1.activeSelf);
    }
}
