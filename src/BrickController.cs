using UnityEngine;

/// <summary>
/// Kinematic in setup; InPlay leaves the body type unchanged.
/// </summary>
public class BrickController : BaseMachine
{
    // Start is called before the first frame update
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
