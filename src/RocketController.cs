/*
 * Launches the rocket once, on the first runMachine call in the PLAY state. The line animation
 * starts at once; after 1.5 seconds the body turns dynamic, loops its animation, plays audio and
 * sets move. From then on, LateUpdate forces an upward velocity of 5 every frame. Setup resets the
 * body to kinematic, restores the idle animations and resets the one-shot flag.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

public class RocketController : BaseMachine 
{
	private bool move;
	private Rigidbody2D rigidbody2d;
	private bool theFirst;
	public SkeletonAnimation line;
	public override void InSetup()
	{
		base.InSetup();
		move = false;
		rigidbody2d = GetComponent<Rigidbody2D>();
		rigidbody2d.bodyType = RigidbodyType2D.Kinematic;
		theFirst = true;
		playAnim("idle", false);
		line.state.SetAnimation(0, "idle", false);
	}

	public void LateUpdate()
	{
		if (move)
		{
			// Set every frame rather than once, so any change from physics is replaced by (0, 5)
			// again.
			rigidbody2d.velocity = new Vector2(0, 5);
		}
	}
	public override void runMachine()
	{
		if (theFirst)
		{
			if (state == MachineState.PLAY)
			{
				StartCoroutine(DelayToLaunch());
				// Cleared at once, so repeat calls during the 1.5 second wait do nothing.
				theFirst = false;
			}
		}
	}
	
	private IEnumerator DelayToLaunch()
	{
		line.state.SetAnimation(0, "animation", false);
		yield return new WaitForSeconds(1.5f);
		playAnim("animation", true);
		rigidbody2d.bodyType = RigidbodyType2D.Dynamic;
		move = true;
		playAudio();
	}
}
