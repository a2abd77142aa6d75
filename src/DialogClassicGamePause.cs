/*
 * Data for the classic pause dialog, holding only an optional callback; ShowDialog forwards it to
 * the singleton pause prefab.
 */
using UnityEngine;

public class DialogClassicGamePause : AbstractDialogData
{
    /// <summary>
    /// Codes 0 and 1 let a callback tell going home from resuming.
    /// </summary>
    public const int ACTION_HOME = 0;
    public const int ACTION_RESUME = 1;

    public DialogClassicGamePause( System.Action<int?> callbackAction = null)
    {
        this.callbackAction = callbackAction;
    }

    public override void ShowDialog()
    {
        SingletonPrefab<DialogClassicGamePausePrefab>.Instance.ShowDialog(this);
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
