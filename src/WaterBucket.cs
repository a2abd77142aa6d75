/*
 * Machine that only adds a public hinge joint reference to the base machine.
 */
using UnityEngine;

public class WaterBucket : BaseMachine
{
    public HingeJoint2D hingeJoint2D;
}
