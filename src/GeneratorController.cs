/*
 * Holds up to two electric machines found near it and runs them when its shaft reports a spin.
 * Electric machines announce their positions through the ELECTRIC_MOVE event. EventFanMove fills a
 * free slot and shows that slot's indicator, or clears the slot of a machine that has moved out of
 * range. While the generator itself is selected, LateUpdate rechecks both linked machines against
 * its own position and drops any that are now too far away.
 */
using UnityEngine;

public class GeneratorController : BaseMachine
{
	public GameObject obj_active1;
	public GameObject obj_active2;
	private ElectricMachine elec1;
	private ElectricMachine elec2;
	public ShaftController shaft;
	
	/// <summary>
	/// Plays looping audio and animation, then runs each linked machine; empty slots are skipped.
	/// </summary>
	private void run()
	{
		playAudio(true);
		if (elec1 != null)
		{
			elec1.run();
		}
		if (elec2 != null)
		{
			elec2.run();
		}
		playAnim("animation", true);
	}
	
	public override void Start()
	{
		base.Start();		
		// The spin direction and speed are ignored, so any shaft report runs the generator.
		shaft.InitFollow(delegate(Constant.SpinDirect direct, float speed)
		{
			run();
		});
	}
	
	public void LateUpdate()
	{
		Update();
		PushPowerMove();
		if (isSelected)
		{
			if (elec1 != null)
			{
				// Range is measured from a point 0.1 left of the generator. A machine with
				// distance_x 0.5 must be within 2.0 horizontally for this slot, and within 1.2
				// plus its distance_y vertically.
				if (!(Mathf.Abs(elec1.transform.position.x - (transform.position.x - 0.1f)) < 1.5f + elec1.distance_x
					&& Mathf.Abs(elec1.transform.position.y - transform.position.y) < 1.2f + elec1.distance_y))
				{
					obj_active1.SetActive(false);
					elec1 = null;
				}
			}
			
			if (elec2 != null)
			{
				// The second slot uses a horizontal base of 1.3. It returns early while the
				// machine is in range; otherwise the machine is unlinked.
				if (Mathf.Abs(elec2.transform.position.x - (transform.position.x - 0.1f)) < 1.3f + elec2.distance_x)
				{
					if (Mathf.Abs(elec2.transform.position.y - transform.position.y) < 1.2f + elec2.distance_y)
					{
						return;
					}
				}
				
				obj_active2.SetActive(false);
				elec2 = null;
			}
		}
	}
	
	[Event("ELECTRIC_MOVE", true)]
	public void EventFanMove(EventFanMove data)
	{
		if (Mathf.Abs(data.elec.transform.position.x - (transform.position.x - 0.1f)) < 1.3f + data.distance_x)
		{
			if (Mathf.Abs(data.elec.transform.position.y - transform.position.y) < 1.2f + data.distance_y)
			{
				// Slot 1 takes the sender only if slot 2 holds a different id, and slot 2 takes it
				// only if slot 1 does. A repeat event from a machine that is already linked
				// changes nothing.
				if (elec1 == null && (elec2 == null || elec2.id != data.elec.id))
				{
    	        	obj_active1.SetActive(true);
					elec1 = data.elec;
				} else if (elec2 == null && elec1.id != data.elec.id) 
				{
					obj_active2.SetActive(true);
					elec2 = data.elec;
				}
				// Every in-range event ends here, even when both slots are already full.
				return;
			}
		}
		
		// Out of range: unlink the sender from whichever slot holds it and hide that slot's
		// indicator.
		if (elec1 != null && data.elec.id == elec1.id)
		{
			obj_active1.SetActive(false);
			elec1 = null;
		}
		if (elec2 != null && data.elec.id == elec2.id)
		{
			obj_active2.SetActive(false);
			elec2 = null;
		}
	}
}
