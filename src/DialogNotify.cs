/*
 * Carries only a message string for the notify dialog, with no callback; ShowDialog hands it to
 * the singleton notify prefab.
 */
using UnityEngine;

public class DialogNotify : AbstractDialogData
{
    public string textContent;

    public DialogNotify(string textContent)
    {
        this.textContent = textContent;
    }

    public override void ShowDialog()
    {
        SingletonPrefab<DialogNotifyPrefab>.Instance.ShowDialog(this);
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
