/*
 * A switch that powers up to two linked electric machines once a machine passes it in the
 * configured direction. down_is_on sets the direction and the starting sprite, and it is saved and
 * restored as JSON through the option data overrides. Each frame it pushes its position with
 * PushPowerMove, and the ELECTRIC_MOVE handler links or unlinks machines by distance. A qualifying
 * trigger exit calls runMachine, which plays audio and runs each linked machine. can_trigger,
 * reset in setup, allows one switch per setup.
 */
using UnityEngine;
using Newtonsoft.Json;

public class PowerOutletController : BaseMachine 
{
	public bool down_is_on;
	public GameObject obj_active1;
	public GameObject obj_active2;
	public SpriteRenderer obj_spr;
	public Sprite spr_down;
	public Sprite spr_up;
	private float posY_latest;
	private bool can_trigger;
	private ElectricMachine elec1;
	private ElectricMachine elec2;
	/// <summary>
	/// Base range on both axes, added to each machine's own distance_x and distance_y.
	/// </summary>
	private const int distance = 1;

	public override void InSetup()
	{
		base.InSetup();
		// Restores the starting sprite: up when down_is_on is set, down otherwise.
		HandlerDownOnOff(down_is_on);
		can_trigger = true;
	}
	protected override string GetOptionData()
	{
		PowerOutletOptionData data = new PowerOutletOptionData();
		data.downIsOn = down_is_on;
		return JsonConvert.SerializeObject(data);
	}

	protected override void SetOptionData(string data)
	{
		// Null or empty data leaves the current setting untouched.
		if (data == null || data.Length == 0) 
		{
			return;
		}
		// The sprite is refreshed after reading, so the switch shows the restored setting.
		PowerOutletOptionData optionData = JsonConvert.DeserializeObject<PowerOutletOptionData>(data);
		down_is_on = optionData.downIsOn;
		HandlerDownOnOff(down_is_on);
	}

	private void HandlerDownOnOff(bool downIsOn)
	{
		if (downIsOn) {
			obj_spr.sprite = spr_up;
		} else {
			obj_spr.sprite = spr_down;
		}
	}

	private void Update()
	{
		base.Update();
		PushPowerMove();
	}

	private void OnTriggerEnter2D(Collider2D col)
	{
		if (can_trigger)
		{
			if (col.GetComponent<BaseMachine>() != null)
			{
				if (state == MachineState.PLAY)
				{
					posY_latest = col.gameObject.transform.position.y;
				}
			}
		}
	}

	private void OnTriggerExit2D(Collider2D col)
	{
		if (can_trigger)
		{
			if (col.GetComponent<BaseMachine>() != null)
			{
				if (state == MachineState.PLAY)
				{
					posY_latest = col.gameObject.transform.position.y;
					// The exit height is compared with the outlet's own y. With down_is_on, a
					// machine leaving at 0.8 below an outlet at 1.0 flips the sprite down and
					// fires; otherwise the machine must leave above the outlet.
					if (down_is_on)
					{
						if (posY_latest < gameObject.transform.position.y)
						{
	                        obj_spr.sprite = spr_down;
							runMachine();
							// Only the first qualifying exit after setup switches the outlet.
							can_trigger = false;
						}
					}
					else 
					{
						if (posY_latest > gameObject.transform.position.y)
						{
							obj_spr.sprite = spr_up;
							runMachine();
							can_trigger = false;
						}
					}
				}
			}
		}
	}
	
	public override void runMachine()
	{
		// Runs only in PLAY; empty slots are skipped.
		if (state == MachineState.PLAY)
		{
			playAudio();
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
	
	[Event("ELECTRIC_MOVE", true)]
	public void EventFanMove(EventFanMove data)
	{
		// Measured from 0.12 left of the outlet. A machine with distance_x 0.5 must be within 1.5
		// horizontally, and within 1 plus its distance_y vertically.
		if (Mathf.Abs(data.elec.transform.position.x - (transform.position.x - 0.12f)) < distance + data.distance_x)
		{
			if (Mathf.Abs(data.elec.transform.position.y - transform.position.y) < distance + data.distance_y)
			{
				// Slot 1 takes the sender when empty, and slot 2 only when slot 1 holds another
				// id. Any in-range event returns without clearing anything.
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
		
		// Out of range: clear the slot that holds the sender and hide its indicator.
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


	/// class member
	class PowerOutletOptionData 
	{
		/// <summary>
		/// The single setting written to and read from the JSON option data.
		/// </summary>
		public bool downIsOn;
	}
}
