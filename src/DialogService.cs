using System.Collections.Generic;

/// <summary>
/// Opens dialogs: one that IsShowAlway opens at once, any other waits until the waiting dialogs
/// opened before it have closed. It learns of a close through the data's OnDestroy, which
/// BaseDialog.Close calls.
/// </summary>
public class DialogService
{
    public static DialogService Instance = new DialogService();

    private AbstractDialogData showingDialog;
    private Queue<AbstractDialogData> waitingDialogs = new Queue<AbstractDialogData>();

    public void ShowDialog(AbstractDialogData data)
    {
        data.OnDestroy = () => OnDialogClosed(data);

        if (data.IsShowAlway())
        {
            Open(data);
        }
        else if (showingDialog == null)
        {
            showingDialog = data;
            Open(data);
        }
        else
        {
            waitingDialogs.Enqueue(data);
        }
    }

    private void Open(AbstractDialogData data)
    {
        if (data.IsPlaySound() && BgMusic.ins != null)
        {
            BgMusic.ins.playSoundClick();
        }
        data.ShowDialog();
    }

    private void OnDialogClosed(AbstractDialogData data)
    {
        if (data != showingDialog)
        {
            return;
        }
        showingDialog = waitingDialogs.Count > 0 ? waitingDialogs.Dequeue() : null;
        if (showingDialog != null)
        {
            Open(showingDialog);
        }
    }
}
