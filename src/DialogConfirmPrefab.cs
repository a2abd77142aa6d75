/*
 * Yes/no dialog: Prepare shows the content text and an upper-cased button label when one is given;
 * OK and Cancel each close it and report ACTION_OK or ACTION_CANCEL through the callback if set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[PrefabAttribute (name = "Prefabs/Dialog/DialogConfirm", siblingIndex = 100)]
public class DialogConfirmPrefab : BaseDialog<DialogConfirm, DialogConfirmPrefab>
{
	public Button btnOk;
	public Button btnCancel;
	public Text textContent;
	public Text textButton;

	protected override void Prepare ()
	{
		textContent.text = data.textContent;	

		// A null textButton keeps the label already in the prefab.
		if (data.textButton != null) {
			textButton.text = (data.textButton).ToUpper ();
		}
	}

	protected override void Init ()
	{
		btnOk.onClick.AddListener (OnOkClick);	
		btnCancel.onClick.AddListener (OnCancelClick);		
	}

	public void OnOkClick ()
	{
		Close ();

		if (null != data.callbackAction) {
			data.callbackAction (DialogConfirm.ACTION_OK);
		}
	}

	public void OnCancelClick ()
	{
		Close ();

		if (null != data.callbackAction) {
			data.callbackAction (DialogConfirm.ACTION_CANCEL);
		}
	}


}
