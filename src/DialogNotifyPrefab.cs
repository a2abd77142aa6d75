/*
 * Shows a DialogNotify: Prepare copies the message from the data into the label, and Init wires
 * the OK button to Close.
 */
using UnityEngine;
using UnityEngine.UI;

[PrefabAttribute(name = "Prefabs/Dialog/DialogNotify", siblingIndex = 100)]
public class DialogNotifyPrefab : BaseDialog<DialogNotify,DialogNotifyPrefab>
{
    public Button btnOk;
    public Text textContent;


    protected override void Prepare()
    {
       this.textContent.text = this.data.textContent;
    }

    protected override void Init()
    {
        this.btnOk.onClick.AddListener(this.OnOkClick);
    }


    public void OnOkClick()
    {
        this.Close();
    }

}
