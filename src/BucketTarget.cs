/*
 * Trigger that reports TENIS_IN_BUCKET the first time each tennis machine id enters. machineDic
 * keeps ids already counted, so a ball bouncing out and back in is not reported twice.
 */
using System.Collections.Generic;
using UnityEngine;

public class BucketTarget : BaseBehaviour
{
    private Dictionary<int, BaseMachine> machineDic = new Dictionary<int, BaseMachine>();

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<BaseMachine>() != null)
        {
            BaseMachine machine = other.gameObject.GetComponent<BaseMachine>();
            if (machine.machineType == MachineType.TENIS && !machineDic.ContainsKey(machine.id))
            {
                machineDic.Add(machine.id, machine);
                CompleteTargetData targetData = new CompleteTargetData();
                targetData.targetType = (int)TargetType.TENIS_IN_BUCKET;
                PushEvent(targetData);
            }
        }
    }
}
