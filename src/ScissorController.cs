/*
 * Marks itself as a SCISSOR machine at Start and makes its rigidbody kinematic during setup.
 */
using UnityEngine;

public class ScissorController : BaseMachine
{
    public override void Start()
    {

        base.Start();
        machineType = MachineType.SCISSOR;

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
