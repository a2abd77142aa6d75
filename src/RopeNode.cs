using UnityEngine;

public class RopeNode : MonoBehaviour 
{
	/*
	 * em dummy, may bang goi la mat xich
	 */ 
	public Rigidbody2D rigid2d;
	// rigidbody cua 1 mat xich
	public HingeJoint2D hingeJoint2D;
	// khop noi giua hai mat xich
	public GameObject anchor;
	// diem dau cua mat xich tiep theo 
}
