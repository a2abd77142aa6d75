/*
 * Builds a chain of RopeNode copies at Start between two fixed points. It makes ten nodes per unit
 * of distance. The first node is kinematic at the start point. Each later node is dynamic, placed
 * at the previous node's anchor and hinged to its body, and the last node is moved to the end
 * point.
 */
using UnityEngine;
using System.Collections.Generic;
public class RopeController : MonoBehaviour
{
    public RopeNode nodeRope;
    public List<RopeNode> list;
    public Transform parrent;
	private void Start()
	{
		createRope(new Vector2(0,1), new Vector2(-2,-2));
	}
	
	private void createRope(Vector2 startPos, Vector2 endPos)
	{
		float length = Vector2.Distance(startPos, endPos);
		// The count is truncated: the Start points are about 3.61 apart, which gives 36 nodes, and
		// points closer than 0.1 give none.
		int nodeCount = (int)(length * 10);
		for (int i = 0; i < nodeCount; i++)
		{
			RopeNode node = Instantiate(nodeRope);
            node.transform.SetParent(parrent);
            list.Add(node);
		}
		// This loop walks the whole list, so any nodes already in it are linked into the chain
		// too.
		for (int i = 0; i < list.Count; i++)
		{
			if (i == 0)
			{
				list[i].rigid2d.bodyType = RigidbodyType2D.Kinematic;
				list[i].transform.position = startPos;
			}
			else 
			{
				list[i].transform.position = list[i - 1].anchor.transform.position;
				list[i].rigid2d.bodyType = RigidbodyType2D.Dynamic;
				list[i].hingeJoint2D.connectedBody = list[i - 1].rigid2d; 
				if (i == list.Count - 1)
				{
					// The last node moves after its hinge is set, so it ends at endPos rather than
					// at the previous anchor.
					list[i].transform.position = endPos;
				}
			}
		}
	}
}
