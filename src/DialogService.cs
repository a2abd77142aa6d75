using System.Collections.Generic;

/// <summary>
/// Opens dialogs: one that IsShowAlway opens at once, any other waits until the dialogs opened
/// before it have closed. It learns of a close through the data's OnDestroy, which BaseDialog.Close
/// calls.
/// </summary>
public class DialogService
{
    public static DialogService Instance = new DialogService();

    private List<AbstractDialogData> showingDialogs = new List<AbstractDialogData>();
    private Queue<AbstractDialogData> waitingDialogs = new Queue<AbstractDialogData>();

    public void ShowDialog(AbstractDialogData data)
    {
        data.OnDestroy = () => OnDialogClosed(data);

        if (data.IsShowAlway() || showingDialogs.Count == 0)
        {
            Open(data);
        }
        else
        {
            waitingDialogs.Enqueue(data);
        }
    }

    private void Open(AbstractDialogData data)
    {
        showingDialogs.Add(data);
        if (data.IsPlaySound() && BgMusic.ins != null)
        {
            BgMusic.ins.playSoundClick();
        }
        data.ShowDialog();
    }

    private void OnDialogClosed(AbstractDialogData data)
    {
        showingDialogs.Remove(data);
        if (showingDialogs.Count == 0 && waitingDialogs.Count > 0)
        {
            Open(waitingDialogs.Dequeue());
        }
    }
}
