using UnityEngine;

/// <summary>
/// Pulley machine whose only added behavior is switching its rigidbody to kinematic during setup.
/// </summary>
public class WirePulleyController : BaseMachine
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
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
    }
}
