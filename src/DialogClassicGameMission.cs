/*
 * Holds one level's info and a callback for the classic mission dialog; ShowDialog passes this
 * object to the singleton mission prefab, and both overrides return true.
 */
using UnityEngine;

public class DialogClassicGameMission : AbstractDialogData
{
    public LevelData.LevelInfo levelInfo;
    public DialogClassicGameMission(LevelData.LevelInfo levelInfo,System.Action<int?> callback)
    {

        this.levelInfo = levelInfo;
        this.callbackAction = callback;
    }

    public override void ShowDialog()
    {
        SingletonPrefab<DialogClassicGameMissionPrefab>.Instance.ShowDialog(this);
    }

    public override bool IsShowAlway()
    {
        return true;
    }

    public override bool IsPlaySound()
    {
        return true;
    }
}
