/*
 * Drags the object with the mouse, keeping the offset from the click point so it does not jump to
 * the cursor.
 */
using UnityEngine;

public class SpriteDrag : BaseBehaviour
{
	private Vector3 distance;

	void OnMouseDown ()
	{
		Vector3 mousePos = Input.mousePosition;
		Vector3 worldPos = Camera.main.ScreenToWorldPoint (mousePos);
		distance = worldPos - transform.position;
	}

	void OnMouseDrag ()
	{
		Vector3 mousePos = Input.mousePosition;
		Vector3 worldPos = Camera.main.ScreenToWorldPoint (mousePos);
		transform.position = worldPos - distance;
	}
}
