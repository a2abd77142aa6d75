/// <summary>
/// Opens dialogs at once, after the click sound when the dialog plays one. Every dialog of the
/// game IsShowAlway, so none waits for another.
/// </summary>
public class DialogService
{
    public static DialogService Instance = new DialogService();

    public void ShowDialog(AbstractDialogData data)
    {
        // BaseDialog.Close calls the data's OnDestroy; nothing here waits on it.
        data.OnDestroy = () => { };
        if (data.IsPlaySound() && BgMusic.ins != null)
        {
            BgMusic.ins.playSoundClick();
        }
        data.ShowDialog();
    }
}
