/*
    AbstractDialogData là class cơ sở cho cái dialog data cho từng loại dialog khác nhau.
    Khi khởi tạo dialog data phải extends từ class này
*/
using UnityEngine;

/// <summary>
/// Base for every dialog's data object. Each subclass picks the prefab that its ShowDialog opens.
/// </summary>
public abstract class AbstractDialogData : IAbstractDialogData
{
    /// <summary>
    /// Reports the player's choice back as one of the subclass's ACTION_ codes.
    /// </summary>
    public System.Action<int?> callbackAction { get; set; }

    public System.Action OnDestroy { get; set; }

    public virtual bool IsShowAlway()
    {
        return true;
    }

    public virtual bool IsPlaySound()
    {
        return false;
    }

    public abstract void ShowDialog();

    /// <summary>
    /// Show hands this object to DialogService rather than opening the prefab directly.
    /// </summary>
    public virtual void Show()
    {
        DialogService.Instance.ShowDialog(this);
    }
}
