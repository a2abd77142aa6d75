/*
 * Conveyor belt driven by its shaft. On each callback it corrects the direction for a mirrored
 * belt, runs both edges in opposite directions at speed/200, and loops one of two animations
 * chosen by direction.
 */
using UnityEngine;

public class ConveyorController : BaseMachine
{
    public ConveyorEdge topEdge, bottomEdge;

    public ShaftController shaft;

    public override void Start()
    {
        base.Start();
        shaft.InitFollow((direct, speed) =>
        {
            // A negative x scale mirrors the belt, so clockwise and counterclockwise swap; any
            // other direction value passes through unchanged.
            if(this.transform.localScale.x < 0)
            {
                if (direct == Constant.SpinDirect.CLOCKWISE)
                {
                    direct = Constant.SpinDirect.COUNTER_CLOCKWIST;
                }
                else if (direct == Constant.SpinDirect.COUNTER_CLOCKWIST)
                {
                    direct = Constant.SpinDirect.CLOCKWISE;
                }
            }



            // Example: a shaft speed of 400 moves the edges at 2 units per second.
            Spin(direct, speed / 200);

            if (direct == Constant.SpinDirect.COUNTER_CLOCKWIST)
            {
               playAnim("xoaytrai", true);
            }
            else
            {
               playAnim("xoayphai", true);
            }
        });
    }

    public override void InPlay()
    {
        base.InPlay();
    }

    public override void InSetup()
    {
        base.InSetup();
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
    }

    public override void HandlerFlip()
    {
        base.HandlerFlip();
        // After mirroring, shaft connections the shaft reports as over-connected are removed.
        CheckOverAndRemoveConnectShaft();
    }

    public void Spin(Constant.SpinDirect direct, float speed)
    {
        // Clockwise moves the top edge toward +x and the bottom edge toward -x; any other value
        // runs the reverse.
        if (direct == Constant.SpinDirect.CLOCKWISE)
        {
            topEdge.Run(new Vector2(speed, 0));
            bottomEdge.Run(new Vector2(-speed, 0));
        }
        else
        {
            topEdge.Run(new Vector2(-speed, 0));
            bottomEdge.Run(new Vector2(speed, 0));
        }
    }
}
