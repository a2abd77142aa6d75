/*
 * Spins the object about its z axis at speed degrees per second while running is set.
 */
using UnityEngine;

public class SpriteRotate : BaseBehaviour
{
	public float speed = 300f;
	public bool running = true;

	public void Update ()
	{
		if (!running) {
			return;
		}
		gameObject.transform.Rotate (Vector3.forward * speed * Time.deltaTime);	
	}
}
