using UnityEngine;

public class SpriteDrag : BaseBehaviour
{
	private Vector3 distance;

	/// <summary>
	/// Stores the offset between the pointer and the pivot so the sprite does not jump to centre on
	/// the pointer.
	/// </summary>
	void OnMouseDown ()
	{
		Vector3 a = Input.mousePosition;
		Vector3 b = Camera.main.ScreenToWorldPoint (a);
		distance = b - transform.position;
	}

	void OnMouseDrag ()
	{
		Vector3 a = Input.mousePosition;
		Vector3 b = Camera.main.ScreenToWorldPoint (a);
		transform.position = b - distance;
	}
}
