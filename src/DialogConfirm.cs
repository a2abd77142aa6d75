/*
 * Data for a confirmation dialog with message text, optional button text and a callback, shown
 * through the singleton confirm prefab.
 */
using UnityEngine;

public class DialogConfirm : AbstractDialogData
{
    public string textContent;
    public string textButton;
    public const int ACTION_OK = 0;
    public const int ACTION_CANCEL = 1;


    /// <summary>
    /// A callback passed as the second argument binds to this overload, which leaves textButton
    /// null.
    /// </summary>
    public DialogConfirm(string textContent, System.Action<int?> callbackAction = null)
    {
        this.textContent = textContent;
        this.callbackAction = callbackAction;
    }

    /// <summary>
    /// A string second argument binds to this overload and fills textButton.
    /// </summary>
    public DialogConfirm(string textContent, string textButton = null, System.Action<int?> callbackAction = null)
    {
        this.textContent = textContent;
        this.textButton = textButton;
        this.callbackAction = callbackAction;
    }

    public override void ShowDialog()
    {
        SingletonPrefab<DialogConfirmPrefab>.Instance.ShowDialog(this);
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
