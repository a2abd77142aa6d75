/*
 * Reports a basketball touching this ground once per ball. Each collision with a BaseMachine of
 * type BASKET_BALL is keyed by the machine's id in machineDic, and only the first contact for an
 * id pushes a BALL_TOUCH_TABLE target event. During setup the body is made static.
 */
using System.Collections.Generic;

using UnityEngine;

public class GroundController : BaseMachine
{
    /// <summary>
    /// Ids of balls already reported. Nothing here removes entries, including InSetup, so each id
    /// reports at most once per instance.
    /// </summary>
    private Dictionary<int, BaseMachine> machineDic = new Dictionary<int, BaseMachine>();
    public override void Start()
    {

        base.Start();

    }

    public override void InPlay()
    {
        base.InPlay();
    }
    public override void InSetup()
    {
        base.InSetup();
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.GetComponent<BaseMachine>() != null)
        {
            BaseMachine machine = collision.gameObject.GetComponent<BaseMachine>();
            if (machine.machineType == MachineType.BASKET_BALL)
            {
                // Later collisions from the same ball id are ignored.
                if (!machineDic.ContainsKey(machine.id))
                {
                    machineDic.Add(machine.id, machine);
                    CompleteTargetData data = new CompleteTargetData();
                    data.targetType = (int)TargetType.BALL_TOUCH_TABLE;
                    PushEvent(data);
                }
            }
        }
    }
}
