/*
 * Lights a bulb once when a machine passes down through it during play. In setup the sprites go to
 * off, the light object hides and the collider is solid; InPlay turns the collider into a trigger.
 * Entry records the machine's height and exit compares against it. A lower exit switches to the on
 * sprites, shows the light, plays audio and blocks further triggering until the next setup.
 */
using UnityEngine;

public class LightBulbController : BaseMachine 
{
	public SpriteRenderer power;
	public SpriteRenderer spr_light;
	public Sprite power_off;
	public Sprite power_on;
	public Sprite light_off;
	public Sprite light_on;
	private bool can_trigger;
	private float posY_latest;
	private float posY_before;
	public GameObject obj_light;

	public override void InSetup()
	{
		base.InSetup();
		power.sprite = power_off;
		spr_light.sprite = light_off;
		obj_light.SetActive(false);
		can_trigger = true;
		GetComponent<Collider2D>().isTrigger = false;
	}
	
	public override void InPlay()
	{
		base.InPlay();
		GetComponent<Collider2D>().isTrigger = true;
	}

	private void OnTriggerEnter2D(Collider2D col)
	{
		if (can_trigger)
		{
			if (col.GetComponent<BaseMachine>() != null)
			{
				if (state == MachineState.PLAY)
				{
					// Only one entry height is kept, so a second machine entering overwrites the
					// first one's value.
					posY_before = col.gameObject.transform.position.y;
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
					// Leaving lower than it entered counts as passing down. For example, entering
					// at y 2 and leaving at y 1.4 lights the bulb, while rising through it does
					// not.
					if (posY_latest < posY_before)
					{
						power.sprite = power_on;
						spr_light.sprite = light_on;
						can_trigger = false;
						obj_light.SetActive(true);
						playAudio();
					}
				}
			}
		}
	}
}
