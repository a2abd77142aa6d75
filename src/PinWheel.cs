/*
 * Spins its shaft once when an object tagged fireTubeBullet enters the trigger during play,
 * reversing the direction for a negative x scale and pushing a PINWHEEL_RUN target event.
 * theFirst, reset in setup, limits this to one spin per setup. Flipping copies the body's scale
 * onto child.
 */
using UnityEngine;

public class PinWheel : BaseMachine {

	public ShaftController shaft;
	public Constant.SpinDirect direct;
	private bool theFirst;
    /// <summary>
    /// Shaft speed passed to Spin; public, so each instance can change it.
    /// </summary>
    public float speed = 1000;
	public GameObject child;

	public override void InSetup()
	{
		base.InSetup();
		theFirst = true;
	}

	public void OnTriggerEnter2D(Collider2D other)
	{
		if (theFirst)
		{
			if (state == MachineState.PLAY)
			{
				if (other.gameObject.tag.Equals(Tag_Enum.fireTubeBullet.ToString()))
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
					shaft.Spin(d, speed);
					theFirst = false;
                    CompleteTargetData data = new CompleteTargetData();
                    data.targetType = (int)TargetType.PINWHEEL_RUN;
                    PushEvent(data);
                }
			}
		}
	}

	public override void HandlerFlip()
	{
		base.HandlerFlip();
		// Keeps child mirrored the same way as the body; a scale of (-1, 1, 1) is copied as is.
		child.transform.localScale = transform.localScale;
	}
}
