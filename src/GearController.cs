/*
 * Turns a gear in step with a shaft. At Start it subscribes to the shaft, and each spin the shaft
 * reports is mirrored for a flipped gear, halved in speed and stored by Spin. Update then rotates
 * the transform every frame while spin is set. InPlay and InSetup clear that flag, so a reset gear
 * stands still until the shaft reports again.
 */
using UnityEngine;

public class GearController : BaseMachine
{
    public ShaftController shaft;
    public Constant.SpinDirect direct;

    private float speed;
    [HideInInspector]
    public bool spin;
    // Start is called before the first frame update
    public override void Start()
    {
        base.Start();
        // The callback's parameters shadow the fields. A negative x scale swaps clockwise and
        // counter-clockwise, so a shaft spinning clockwise at 1000 turns a flipped gear
        // counter-clockwise at 500.
        shaft.InitFollow(delegate (Constant.SpinDirect direct, float speed) 
        {
            if (this.transform.localScale.x < 0)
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
            Spin(direct, speed / 2);
        });
    }

    public override void InPlay()
    {
        base.InPlay();
        spin = false;
    }
    public override void InSetup()
    {
        base.InSetup();
        spin = false;
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
    }

    public void Spin(Constant.SpinDirect direct, float speed)
    {
        spin = true;
        this.direct = direct;
        this.speed = speed;
        // The SPIN_GEAR target is pushed on every call, not only the first.
        PushTarget(TargetType.SPIN_GEAR);
    }

    public void Update()
    {
        base.Update();
        if (spin)
        {
            if (direct == Constant.SpinDirect.CLOCKWISE)
            {
                // Clockwise rotates about Vector3.back and any other direction about
                // Vector3.forward. Speed is degrees per second scaled by frame time, so 500 turns
                // the gear 500 degrees in one second.
                gameObject.transform.Rotate(Vector3.back * speed * Time.deltaTime);
            }
            else
            {
                gameObject.transform.Rotate(Vector3.forward * speed * Time.deltaTime);
            }
        }
    }
}
