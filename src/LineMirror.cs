/*
 * Shapes a three-point line on the first trigger contact after each enable. A Detonator contact
 * bends the middle point to the detonator, measured from the parent, runs the machine on the
 * detonator's parent and stops further updates. Any other contact bends the line to a fixed side
 * chosen by the x scale and keeps listening.
 */
using UnityEngine;

public class LineMirror : BaseBehaviour
{
	public LineRenderer line;
	private bool theFirst;

	public void OnEnable() 
	{
		theFirst = true;
	}

	public void OnTriggerEnter2D(Collider2D other)
	{
		if (theFirst)
		{
			if (other.gameObject.tag.Equals("Detonator"))
			{
				line.SetPosition(0, new Vector3(0, 0.42f, 0));
				line.SetPosition(1, other.transform.position - transform.parent.position);
				line.SetPosition(2, new Vector3(0, -0.19f, 0));
				other.transform.parent.gameObject.GetComponent<BaseMachine>().runMachine();
				theFirst = false;
			}
			else if (this.transform.localScale.x == 1)
			{
				line.SetPosition(0, new Vector3(0, 0.42f, 0));
				line.SetPosition(1, new Vector3(0.5f, 0.11f, 0));
				line.SetPosition(2, new Vector3(0, -0.19f, 0));
			}
			else
			{
				line.SetPosition(0, new Vector3(0, 0.42f, 0));
				line.SetPosition(1, new Vector3(-0.5f, 0.11f, 0));
				line.SetPosition(2, new Vector3(0, -0.19f, 0));
			}
		}
	}
}
