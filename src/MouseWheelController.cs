/*
 * Starts its shaft the first time a BaseMachine collides with it during play. The direction is
 * reversed for a negative x scale, the shaft spins at speed, audio and looping animation start,
 * and a MOUSE_RUN target event is pushed. The spinning flag blocks further starts until setup
 * clears it, and flipping also calls CheckOverAndRemoveConnectShaft.
 */
using UnityEngine;

public class MouseWheelController : BaseMachine
{
	public ShaftController shaft;
	public Constant.SpinDirect direct;
    public float speed;
    private bool spinning;

	public override void InPlay()
	{
		base.InPlay();
	}
	
	public override void InSetup()
	{
		base.InSetup();
		GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        spinning = false;
    }

	private void OnCollisionEnter2D(Collision2D collision) 
	{
		// Collisions with anything that is not a machine never start the wheel.
		if (collision.gameObject.GetComponent<BaseMachine>() == null)
		{
			return;
	    }
        if (state == MachineState.PLAY && !spinning)
        {
            // Set before anything else, so only the first qualifying collision acts.
            spinning = true;
            Constant.SpinDirect d = direct;
			if (this.transform.localScale.x < 0)
			{
				if (d == Constant.SpinDirect.CLOCKWISE)
				{
					d = Constant.SpinDirect.COUNTER_CLOCKWIST;
				}
				else if (d == Constant.SpinDirect.COUNTER_CLOCKWIST)
				{
					d = Constant.SpinDirect.CLOCKWISE;
				}
			}
			shaft.Spin(d, speed);
			playAudio();
			playAnim("animation", true);
            CompleteTargetData data = new CompleteTargetData();
            data.targetType = (int)TargetType.MOUSE_RUN;
            PushEvent(data);
        }
	}

    public override void HandlerFlip()
    {
        base.HandlerFlip();
        CheckOverAndRemoveConnectShaft();
    }
    
}
