/*
 * Plays its default animation on any collision while in the PLAY state.
 */
using UnityEngine;

public class JumpTable : BaseMachine 
{
	private void OnCollisionEnter2D(Collision2D collision) 
	{
		if (state == MachineState.PLAY)
		{
			playAnim();
		}
	}
}
