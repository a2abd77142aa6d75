/*
 * Loading data whose ShowLoading hands a new instance to DialogService; IsPlaySound returns false,
 * while IsShowAlway returns true.
 */
using UnityEngine;

public class Loading : AbstractDialogData
{
    public Loading()
    {
        
    }

    public override void ShowDialog(){
    }

    public override bool IsShowAlway()
    {
        return true;
    }

    public override bool IsPlaySound()
    {
        return false;
    }

    public static void ShowLoading()
    {
        DialogService.Instance.ShowDialog(new Loading());

    }

    public static void HideLoading()
    {
    }
}
