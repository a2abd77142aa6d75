/*
 * During play, a Light-tagged object entering the trigger shows the light fire and line objects.
 * Setup hides the fire.
 */
using UnityEngine;

public class MirrorController : BaseMachine
{
	public GameObject lightFire;
	public GameObject lineRen;

    public override void InSetup()
	{
		base.InSetup();
		lightFire.SetActive(false);
	}

	public void OnTriggerEnter2D(Collider2D other)
	{
		if (state == MachineState.PLAY)
		{
			if (other.gameObject.tag.Equals(Tag_Enum.Light.ToString()))
			{
				// A light left of the mirror keeps the fire at unit scale. A light at or right of
				// the mirror flips the fire with x scale -1.
				if (other.gameObject.transform.position.x < gameObject.transform.position.x)
				{
					lightFire.transform.localScale = Vector3.one;
				}
				else
				{
					lightFire.transform.localScale = new Vector3(-1, 1, 1);
				}
				lightFire.SetActive(true);
				lineRen.SetActive(true);
			}
		}
	}
}
