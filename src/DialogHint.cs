/*
 * Wraps one level's info for the hint dialog and, unlike most dialog data here, takes no callback;
 * ShowDialog opens it in the singleton hint prefab.
 */
using UnityEngine;

public class DialogHint : AbstractDialogData
{
    public LevelData.LevelInfo levelInfo;

    public DialogHint( LevelData.LevelInfo levelInfo)
    {

        this.levelInfo = levelInfo;
    }

    public override void ShowDialog()
    {
        SingletonPrefab<DialogHintPrefab>.Instance.ShowDialog(this);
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
