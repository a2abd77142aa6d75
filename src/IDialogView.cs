/// <summary>
/// A dialog's view, filled from its data object.
/// </summary>
public interface IDialogView<T>
{
}
