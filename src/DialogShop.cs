/*
 * Data for the shop dialog, with no fields or callback; ShowDialog hands it to the singleton shop
 * prefab.
 */
using UnityEngine;

public class DialogShop : AbstractDialogData
{
    public DialogShop()
    {

    }

    public override void ShowDialog()
    {
        SingletonPrefab<DialogShopPrefab>.Instance.ShowDialog(this);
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
