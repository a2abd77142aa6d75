/*
 * Trigger zone that reports basketballs entering it. The first entry of each basketball id pushes
 * a BASKETBALL_IN_BASKET target event and plays the "rung" animation once.
 */
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

public class BasketTarget : BaseBehaviour
{
    public SkeletonAnimation skeletonAnimation;
    /// <summary>
    /// Ids already counted; repeat entries of the same ball, and other machine types, are ignored.
    /// </summary>
    private Dictionary<int, BaseMachine> machineDic = new Dictionary<int, BaseMachine>();

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<BaseMachine>() != null)
        {
            BaseMachine machine = other.gameObject.GetComponent<BaseMachine>();
            if (machine.machineType == MachineType.BASKET_BALL && !machineDic.ContainsKey(machine.id))
            {
                machineDic.Add(machine.id, machine);
                CompleteTargetData targetData = new CompleteTargetData();
                targetData.targetType = (int)TargetType.BASKETBALL_IN_BASKET;
                PushEvent(targetData);
                skeletonAnimation.state.SetAnimation(0, "rung", false);
            }
        }
    }
}
