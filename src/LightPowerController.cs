/*
 * Runs up to two linked electric machines when an object tagged Light enters its trigger during
 * play. Each frame it pushes its own position through PushPowerMove. The ELECTRIC_MOVE handler
 * links or unlinks electric machines by distance and shows one indicator object per filled slot.
 */
using UnityEngine;

public class LightPowerController : BaseMachine 
{
	/// <summary>
	/// Added to each machine's own distance_x when testing horizontal range.
	/// </summary>
	private const float distance_x = 1.2f;
	private const int distance_y = 1;
	public GameObject obj_active1;
	public GameObject obj_active2;
	private ElectricMachine elec1;
	private ElectricMachine elec2;
	
	public override void runMachine()
	{
		if (state == MachineState.PLAY)
		{
			if (elec1 != null)
			{
				elec1.run();
			}
			if (elec2 != null)
			{
				elec2.run();
			}
		}
	}
	
	private void Update()
	{
		base.Update();
		PushPowerMove();
	}
	
	public void OnTriggerEnter2D(Collider2D other)
	{
		
		// Only the tag is checked here; runMachine itself requires the PLAY state.
		if (other.gameObject.tag.Equals("Light"))
		{
			runMachine();
		}
	}
	
	[Event("ELECTRIC_MOVE", true)]
	public void EventFanMove(EventFanMove data)
	{
		// Measured from 0.1 left of this object. A machine with distance_x 0.3 must be within 1.5
		// horizontally, and within 1 plus its distance_y vertically.
		if (Mathf.Abs(data.elec.transform.position.x - (transform.position.x - 0.1f)) < distance_x + data.distance_x)
		{
			if (Mathf.Abs(data.elec.transform.position.y - transform.position.y) < 1 + data.distance_y)
			{
				// Slot 1 takes the sender whenever it is empty. Slot 2 takes it only when slot 1
				// holds a different id.
				if (elec1 == null)
				{
    	        	obj_active1.SetActive(true);
					elec1 = data.elec;
				} else if (elec2 == null && elec1.id != data.elec.id) 
				{
					obj_active2.SetActive(true);
					elec2 = data.elec;
				}
				return;
			}
		}
		
		// Out of range: clear whichever slot holds the sender.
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
