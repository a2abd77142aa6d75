/*
 * Machine whose only added behavior is making its rigidbody static during setup.
 */
using UnityEngine;

public class StaticController : BaseMachine
{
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
}
