/*
 * Polls the mouse each frame and reports press, drag and release on this object's 2D collider
 * through the callback given to SetAction.
 */
using System;
using UnityEngine;

public class SpriteClick : BaseBehaviour
{
	public enum Action
	{
		ACTION_DOWN,
		ACTION_DRAG,
		ACTION_UP,
	}

	private Action<Action> action;
	private bool selecting;

	public void SetAction (Action<Action> action)
	{
		this.action = action;
	}

	public void Update ()
	{
		if (Input.GetMouseButtonDown (0)) {

			Vector2 touchPos = GetTouchPos ();
			Vector3 worldPos = Camera.main.ScreenToWorldPoint (touchPos);

			// A press starts a selection only if this object's collider is among those under the
			// point; drag and release are reported only while selecting.
			var raycast = Physics2D.OverlapPointAll (worldPos);

			foreach (var ray in raycast) {
				if (GetComponent<Collider2D> () == ray) {
					if (action != null) {
						action (Action.ACTION_DOWN);	
					}
						
					selecting = true;
					break;
				}
			}
			return;
		}

		if (Input.GetMouseButtonUp (0)) {
			if (!selecting) {
				return;
			}
					
			if (action != null) {
				action (Action.ACTION_UP);
			}
					
			selecting = false;
			return;
		}

		if (Input.GetMouseButton (0)) {
			if (!selecting) {
				return;
			}
			if (action != null) {
				action (Action.ACTION_DRAG);
			}
			return;
		}
	}

}
