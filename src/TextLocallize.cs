/*
 * On start, a Text whose content is written as {{key}} is replaced with the localized string for
 * key, upper-cased when upper is set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TextLocallize : BaseBehaviour
{
	public bool upper;

	// Use this for initialization
	public override void Start ()
	{
		base.Start ();

		var text = GetComponent<Text> ();

		string oldContent = text.text;

		if (oldContent.StartsWith ("{{")) {
			string key = oldContent.Replace ("{{", string.Empty).Replace ("}}", string.Empty);

			var value = Locallize.GetText (key);
			text.text = (upper ? value.ToUpper () : value);
		}
	}
}
