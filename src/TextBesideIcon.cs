/*
 * Replaces a label's text and shifts the icon by the change in preferred text width, so the icon
 * keeps its place beside the text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TextBesideIcon : MonoBehaviour
{
	public Text textContent;
	public GameObject icon;

	public void SetText (string text)
	{
		TextGenerator textGen = new TextGenerator ();

		TextGenerationSettings generationSettings = textContent.GetGenerationSettings (
			                                            textContent.rectTransform.rect.size
		                                            );

		float widthOld = textGen.GetPreferredWidth (
		textContent.text, generationSettings
		);

		textContent.text = text;

		float widthNew = textGen.GetPreferredWidth (
		text, generationSettings);

		float iconX = 0;

		// Centered text grows by half on each side, left-aligned text grows wholly to the right,
		// and right-aligned text leaves the icon alone; for example, going from width 100 to 140
		// shifts the icon 20 when centered and 40 when left-aligned.
		if (textContent.alignment.Equals (TextAnchor.LowerCenter) || textContent.alignment.Equals (TextAnchor.MiddleCenter)
		    || textContent.alignment.Equals (TextAnchor.UpperCenter)) {
			iconX = (widthNew - widthOld) / 2;
		} else if (textContent.alignment.Equals (TextAnchor.LowerLeft) || textContent.alignment.Equals (TextAnchor.MiddleLeft)
		           || textContent.alignment.Equals (TextAnchor.UpperLeft)) {
			iconX = widthNew - widthOld;
		} else if (textContent.alignment.Equals (TextAnchor.LowerRight) || textContent.alignment.Equals (TextAnchor.MiddleRight)
		           || textContent.alignment.Equals (TextAnchor.UpperRight)) {
			iconX = 0;
		}

		// The shift adds to the current position, so each call moves the icon by the difference
		// from the previous text.
		icon.transform.localPosition += new Vector3 (iconX, 0);
	}

}
