/*
 * A machine that only makes its rigidbody kinematic during setup and otherwise keeps its base
 * behaviour.
 */
using UnityEngine;

public class HookController : BaseMachine 
{
	public override void Start()
	{
		base.Start();
	}
	
	public override void InPlay()
	{
		base.InPlay();
	}
	
	public override void InSetup()
	{
		base.InSetup();
		GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;		
	}
}
