/*
 * Tennis ball machine that marks its type, stays static during setup and falls under physics in
 * play. It plays its sound on impacts with a relative speed above 2.
 */
using UnityEngine;

public class TenisController : BaseMachine
{
    public override void Start()
    {
        base.Start();
        machineType = MachineType.TENIS;
    }

    public override void InPlay()
    {
        base.InPlay();
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
    }

    public override void InSetup()
    {
        base.InSetup();
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.relativeVelocity.magnitude > 2f) playAudio();
    }
}
