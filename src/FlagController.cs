/*
 * Flag that catches baseballs. The first time each baseball id enters its trigger, the ball
 * becomes a static body and BASE_BALL_IN_FLAG is reported; machineDic blocks repeat reports.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlagController : BaseMachine
{
    private Dictionary<int, BaseMachine> machineDic = new Dictionary<int, BaseMachine>();

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<BaseMachine>() != null)
        {
            BaseMachine machine = other.gameObject.GetComponent<BaseMachine>();
            if (machine.machineType == MachineType.BASE_BALL && !machineDic.ContainsKey(machine.id))
            {
                machine.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
                machineDic.Add(machine.id, machine);
                PushTarget(TargetType.BASE_BALL_IN_FLAG);
            }
        }
    }
}
