/*
 * A seesaw that launches one object per setup. In play, a collision on each side of its center
 * either stores the object to launch or marks the seesaw active, depending on flipped. Once both
 * are set, the stored object's body gets an upward push, the seesaw animates to its other tilt and
 * flipped toggles. Setup resets the flags and the idle animation, and HandlerFlip only picks the
 * idle pose.
 */
using UnityEngine;

public class SeesawController : BaseMachine
{
    GameObject objToLaunch;
    public GameObject child;
    public bool active;
    bool getAddForce;
	public Animator _anim;
	/// <summary>
	/// Cleared at launch, so later collisions in the same play are ignored.
	/// </summary>
	private bool theFirst;

	public override void InSetup()
	{
		base.InSetup();
		_anim.Play("rd_idle");
        active = false;
        objToLaunch = null;
        getAddForce = true;
		theFirst = true;
	}

	public override void InPlay()
	{
        active = false;
		base.InPlay();
	}

	/// <summary>
	/// Picks the idle pose from flipped: lb_idle when flipped, rd_idle otherwise.
	/// </summary>
	public override void HandlerFlip()
	{
		if (flipped) {
			_anim.Play("lb_idle");
		} else {
			_anim.Play("rd_idle");
		}
	}

	/// <summary>
	/// Toggles the tilt after a pairing and plays the matching transition animation.
	/// </summary>
	private void OnControl()
	{
		flipped = !flipped;
		if (flipped) {
			_anim.Play("seesaw_ld");
		} else {
			_anim.Play("seesaw_rd");
		}
	}

    private void OnCollisionEnter2D(Collision2D collision)
    {
		if (state == MachineState.PLAY && theFirst)
		{
			// A hit on the raised side stores objToLaunch, and a hit on the lowered side sets active.
			// When both are set, objToLaunch is launched.
			if (collision.gameObject.transform.position.x < transform.position.x)
	        {
	            // Unflipped example: a ball landing right of center is stored. A later hit left of
	            // center sets active, and the ball is pushed with (200, 800).
	            if (flipped)
	            {
	                objToLaunch = collision.gameObject;
	            }
	            else
	            {
	                active = true;
	            }
	            if (objToLaunch != null && active == true)
	            {
	                if (getAddForce)
	                {
	                    // The stored object must carry a Rigidbody2D.
	                    objToLaunch.GetComponent<Rigidbody2D>().AddForce(new Vector2(200, 800));
	                    getAddForce = false;
						theFirst = false;
	                }
					OnControl();
					active = false;
	            }
	        }
	        else
	        {
				if (!flipped)
	            {
	                objToLaunch = collision.gameObject;
	            }
	            else
	            {
	                active = true;
	            }
	            if (objToLaunch != null && active == true)
	            {
	                if (getAddForce)
	                {
	                    // Mirrors the left branch, with the push pointing left at (-200, 800).
	                    objToLaunch.GetComponent<Rigidbody2D>().AddForce(new Vector2(-200, 800));
	                    getAddForce = false;
						theFirst = false;
	                }
					OnControl();
					active = false;
	            }
	        }
		}
    }
}
