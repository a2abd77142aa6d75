/*
 * Drives one engine world shared by every test. Start boots the host once, runs through the splash
 * scene and records what it showed. The other helpers act as a player would, with button clicks,
 * touch commands and waits in engine time. Since the world is shared, the assembly attribute turns
 * off parallel tests, and each helper that needs the engine reaches Start directly or through Go
 * or OpenLevel. Lay and Data turn tuples into GameData, TargetRecorder collects goals, and Output
 * captures console text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The one engine world of the test process, started once through the host's splash scene; the
/// helpers drive it as a player would.
/// </summary>
public static class World
{
    /// <summary>
    /// Stops repeated Start calls from booting the host a second time.
    /// </summary>
    static bool started;
    public static float logoAlphaDuringSplash;
    public static string sceneAfterSplash;
    public static bool soundOnAfterSplash;

    public static void Start()
    {
        if (started) return;
        started = true;
        // The prefs are set before Program.Start, so the splash runs with sound off and this
        // language setting. The three public fields record how it handled them.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString(Constant.Pref.LANGUAGE, "Klingon");
        PlayerPrefs.SetInt(Constant.Pref.SOUND, 0);
        Program.Start();
        // Reads the logo alpha 1.5 seconds into the splash, then the scene and sound state 4
        // seconds in. After that, sound is turned on for the tests that follow.
        Engine.RunSeconds(1.5f);
        logoAlphaDuringSplash = GameObject.Find("logoStudio").GetComponent<UnityEngine.UI.Image>().color.a;
        Engine.RunSeconds(2.5f);
        sceneAfterSplash = Engine.sceneName;
        soundOnAfterSplash = SoundManager.IsOnSound();
        SoundManager.SetOnSound(true);
    }

    public static void Wait(float seconds) => Engine.RunSeconds(seconds);

    public static string Run(string command) => Program.Run(command);

    public static string Click(string name) => Program.Click(name);

    public static void Go(EScene scene)
    {
        Start();
        MySceneManager.Instance.ChangeScene(scene);
        // Gives the scene change a moment before the caller goes on.
        Wait(0.1f);
    }

    /// <summary>Opens a level as the level list does, and closes its mission dialog.</summary>
    public static MachineBoard OpenLevel(int pack, int level, bool closeMission = true)
    {
        Start();
        GameManager.selectingPack = GameManager.GetModeData(0).GetPackData(pack);
        GameManager.selectingLevel = GameManager.selectingPack.GetLevelData(level);
        Go(EScene.CLASSIC_GAME);
        if (closeMission)
        {
            // The first wait lets the mission dialog show up, and the second lets it close before
            // the board is returned.
            Wait(0.4f);
            Click("dialog/btnPlay");
            Wait(0.3f);
        }
        return GameManager.board;
    }

    public static T[] All<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>();

    public static T One<T>() where T : UnityEngine.Object => All<T>().Single();

    /// <summary>
    /// Single throws unless exactly one part of that type is on the board, so callers need exactly
    /// one such part.
    /// </summary>
    public static BaseMachine Machine(MachineType type) => All<BaseMachine>().Single(m => m.machineType == type);

    /// <summary>Takes a part out of the first box slot and moves it to (x, y) with a finger.</summary>
    public static BaseMachine TakeOut(float x, float y, int slot = 0)
    {
        // Snapshots the current parts so the part the click creates can be found by difference.
        // Single requires exactly one new part. The slot parameter chooses which box slot is
        // clicked.
        var before = All<BaseMachine>().ToList();
        Click("items[" + slot + "]");
        Wait(0.1f);
        BaseMachine machine = All<BaseMachine>().Except(before).Single();
        Vector3 at = machine.transform.position;
        // The touch starts on the part itself so the drag grabs it. The release drops it at (x,
        // y).
        Run($"touch {at.x} {at.y}");
        Run($"drag {x} {y}");
        Run("release");
        return machine;
    }

    /// <summary>Loads a board of start parts through the board's own loader.</summary>
    public static void Lay(MachineBoard board, params (MachineType type, float x, float y)[] parts) => Lay(board, new (int, int)[0], parts);

    public static void Lay(MachineBoard board, (int, int)[] links, params (MachineType type, float x, float y)[] parts) => Lay(board, Data(links, parts));

    public static void Lay(MachineBoard board, GameData data)
    {
        board.LoadGameData(data, true);
        // Gives the load a moment before the caller checks or clicks anything.
        Wait(0.1f);
    }

    public static GameData Data((int, int)[] links, params (MachineType type, float x, float y)[] parts)
    {
        var data = new GameData();
        foreach (var (a, b) in links)
            data.boardData.shaftConnectDatas.Add(new GameData.ShaftConnectData { shaftId1 = a, shaftId2 = b });
        foreach (var (type, x, y) in parts)
            data.boardData.machineDatas.Add(new GameData.MachineData { machineType = type, pos = new GameData.Vec(x, y), scale = new GameData.Vec(1, 1), moveAble = true });
        return data;
    }

    /// <summary>What Debug.Log prints while the action runs.</summary>
    public static string Output(Action action)
    {
        TextWriter old = Console.Out;
        var writer = new StringWriter();
        Console.SetOut(writer);
        // Console.Out is restored even if the action throws, so later output is not sent to a
        // writer nobody reads.
        try { action(); }
        finally { Console.SetOut(old); }
        return writer.ToString();
    }
}

/// <summary>Records the goals pushed on the event hub.</summary>
public class TargetRecorder
{
    public List<TargetType> targets = new List<TargetType>();

    public TargetRecorder()
    {
        // Registers OnTarget by reflection. The recorder keeps collecting until Stop is called.
        EventManager.AddEvent("COMPLETE_TARGET", this, GetType().GetMethod(nameof(OnTarget)));
    }

    [Event("COMPLETE_TARGET", true)]
    public void OnTarget(CompleteTargetData data) => targets.Add((TargetType)data.targetType);

    public void Stop() => EventManager.RemoveEvent("COMPLETE_TARGET", this);
}
