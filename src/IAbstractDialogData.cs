/// <summary>
/// What DialogService needs of a dialog's data object.
/// </summary>
public interface IAbstractDialogData
{
    System.Action<int?> callbackAction { get; set; }

    System.Action OnDestroy { get; set; }

    bool IsShowAlway();

    bool IsPlaySound();

    void ShowDialog();

    void Show();
}
