/*
 * Builds a snapshot of an editor board and saves it as a JSON level file. GetGameData resets
 * BaseMachine's static id state, calls GenId on every machine, then gathers machine, shaft-link,
 * hint, star, target and boxed-machine data into one GameData. SaveNewLevel wraps that snapshot
 * with mode, pack and level and writes it to disk.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Newtonsoft.Json;
using System.IO;
using System.Linq;

public class EditorMode
{
    public bool enable = true;
    public Constant.GameMode mode;
    public int pack = 3;
    public int level = 1;

    public GameData GetGameData(MachineBoard board)
    {
        GameData gameData = new GameData();
        GameData.BoardData boardData = new GameData.BoardData();
        GameData.StarData starData = new GameData.StarData();
        GameData.HintData hintData = new GameData.HintData();
        GameData.TargetData targetData = new GameData.TargetData();
        GameData.BoxData boxData = new GameData.BoxData();

        BaseMachine[] baseMachines = AppUtils.GetAllObjectOfType<BaseMachine>(board.transform);

        Dictionary<int, int> shaftConnectDic = new Dictionary<int, int>();
        // Resetting the shared table and counter before the GenId pass restarts ids for each
        // snapshot; that pass covers hint machines too and finishes before any data is read.
        BaseMachine.dicId.Clear();
        BaseMachine.genId = 0;
        foreach (BaseMachine targetMachine in baseMachines)
        {
            targetMachine.GenId();
        }
        foreach (BaseMachine targetMachine in baseMachines)
        {
            // Machines flagged inHint are left out of both the machine data and the shaft links.
            if (targetMachine.inHint)
            {
                continue;
            }
            boardData.machineDatas.Add(targetMachine.GetMachineData());
            var shaftConnectData = targetMachine.GetShaftConnectData();
            // A link is kept only if neither shaft id is already recorded, so after (4,7) is
            // stored a later (7,4) or (7,9) is dropped.
            if (shaftConnectData != null &&
                !shaftConnectDic.ContainsKey(shaftConnectData.shaftId1) &&
                !shaftConnectDic.ContainsKey(shaftConnectData.shaftId2))
            {
                boardData.shaftConnectDatas.Add(shaftConnectData);
                shaftConnectDic.Add(shaftConnectData.shaftId1, shaftConnectData.shaftId1);
                shaftConnectDic.Add(shaftConnectData.shaftId2, shaftConnectData.shaftId2);
            }
        }
        HintInBoard[] hints = AppUtils.GetAllObjectOfType<HintInBoard>(board.transform);
        foreach (HintInBoard hintInBoard in hints)
        {
            hintData.hintInBoardDatas.Add(hintInBoard.GetHintInBoardData());
        }
        StarInBoard[] stars = AppUtils.GetAllObjectOfType<StarInBoard>(board.transform);
        foreach (StarInBoard star in stars)
        {
            starData.starInBoardDatas.Add(star.GetStarInBoardData());
        }
        if (board.targetTypes != null)
        {
            foreach (TargetType targetType in board.targetTypes)
            {
                targetData.targetTypes.Add((int)targetType);
            }
        }
        MachineInBox[] boxesMachine = AppUtils.GetAllObjectOfType<MachineInBox>();
        foreach (MachineInBox box in boxesMachine)
        {
            boxData.machineInBoxDatas.Add(box.GetMachineInBoxData());
        }
        if (boxData.machineInBoxDatas != null && boxData.machineInBoxDatas.Count > 0)
        {
            // Negating the enum value orders entries by descending machine type, so types 1, 3, 2
            // become 3, 2, 1.
            boxData.machineInBoxDatas = boxData.machineInBoxDatas.OrderBy(o => -(int)o.machineType).ToList();
        }
        gameData.boardData = boardData;
        gameData.starData = starData;
        gameData.hintData = hintData;
        gameData.targetData = targetData;
        gameData.boxData = boxData;
        return gameData;
    }
    public void SaveNewLevel(MachineBoard board)
    {
        var gameData = GetGameData(board);
        LevelData levelData = new LevelData();
        levelData.gameData = gameData;
        levelData.levelInfo = new LevelData.LevelInfo();
        levelData.levelInfo.mode = (int)mode;
        levelData.levelInfo.pack = pack;
        levelData.levelInfo.level = level;
        // For mode 0, pack 3, level 1 the file name starts level.0.3.1, and the relative folder
        // must already exist for the write to succeed.
        string path = $"Assets/Resources/EditorDatas/level.{(int)mode}.{pack}.{level}[{AppUtils.GetTimeString()}].txt";
        // hintData is marked JsonIgnore, so the hints gathered above are not written to the file.
        File.WriteAllText(path, JsonConvert.SerializeObject(levelData));
    }
}
