/// <summary>
/// A dialog's data object.
/// </summary>
public interface IAbstractDialogData
{
}
