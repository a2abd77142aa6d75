/*
 * Carries a star count, the following level and a callback into the classic game complete dialog;
 * ShowDialog hands this object to the singleton prefab instance, which renders it.
 */
using UnityEngine;

public class DialogClassicGameComplete : AbstractDialogData
{
    public int star;
    public LevelData nextLevel;
    /// <summary>
    /// The four action codes are distinct ints 0 to 3, so a callback can tell home, restart, next
    /// level and resume apart.
    /// </summary>
    public const int ACTION_HOME = 0;
    public const int ACTION_RESTART = 1;
    public const int ACTION_NEXT_LEVEL = 2;
    public const int ACTION_RESUME = 3;
    public DialogClassicGameComplete(int star, LevelData nextLevel, System.Action<int?> callbackAction = null)
    {

        this.star = star;
        this.nextLevel = nextLevel;
        this.callbackAction = callbackAction;
    }

    public override void ShowDialog()
    {
        SingletonPrefab<DialogClassicGameCompletePrefab>.Instance.ShowDialog(this);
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
