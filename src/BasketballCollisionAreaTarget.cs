/*
 * Reports the basketball-in-basket goal once per ball. Each basketball machine entering the
 * trigger is recorded by id and fires one completion event. The record is cleared on level restart
 * so the goal can be reported again.
 */
using System.Collections.Generic;
using UnityEngine;

public class BasketballCollisionAreaTarget : BaseTarget
{
    private Dictionary<int, BaseMachine> basketballInTargetDic = new Dictionary<int, BaseMachine>();

    public override void Start()
    {
        base.Start();
        type = TargetType.BASKETBALL_IN_BASKET;
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<BaseMachine>() != null)
        {
            BaseMachine machine = other.gameObject.GetComponent<BaseMachine>();
            if(machine.machineType == MachineType.BASKET_BALL)
            {
                // A ball that leaves and re-enters is counted only once per level run, as is a
                // ball that touches with several colliders.
                if (!basketballInTargetDic.ContainsKey(machine.id))
                {
                    basketballInTargetDic.Add(machine.id, machine);

                    CompleteTargetData data = new CompleteTargetData();
                    data.targetType = (int)type;
                    PushEvent(data);
                }
            }
        }
    }

    [Event("LEVEL_RESTART", true)]
    public void EventRemoveTargetData(ResetTargetData data)
    {
        basketballInTargetDic.Clear();
    }
}
