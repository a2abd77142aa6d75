/*
 * Data for the settings dialog, with no fields or callback; ShowDialog forwards it to the
 * singleton settings prefab.
 */
using UnityEngine;

public class DialogSetting : AbstractDialogData
{
    public DialogSetting()
    {

    }

    public override void ShowDialog()
    {
        SingletonPrefab<DialogSettingPrefab>.Instance.ShowDialog(this);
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
