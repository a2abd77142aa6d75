/*
 * An electric machine that, when run in the PLAY state, spins its shaft at speed 1000 in its set
 * direction and loops its animation. The direction is reversed when the motor has a negative x
 * scale. While selected in setup, it broadcasts ELECTRIC_MOVE with itself and its distances every
 * frame, so power sources can link or drop it.
 */
using UnityEngine;

public class MotorController : ElectricMachine
{
	public ShaftController shaft;
	public Constant.SpinDirect direct;
	public override void run()
	{
		base.run();
        if (state == MachineState.PLAY)
        {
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
			shaft.Spin(d, 1000);
			playAnim("animation", true);
		}
	}
	
	private void Update()
	{
        base.Update();
		if (isSelected) 
		{
			if (state == MachineState.SETUP)
			{
				EventFanMove eventFanMove = new EventFanMove(this, distance_x, distance_y);
				PushEvent(eventFanMove);
			}
		}
	}
}
