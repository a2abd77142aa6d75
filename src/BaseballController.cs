/*
 * A ball that stays static during setup, becomes a dynamic body in play, and plays its sound on
 * hard impacts.
 */
using UnityEngine;

public class BaseballController : BaseMachine
{
    public override void Start()
    {
        base.Start();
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
        // Only contacts with a relative speed above 2 play the sound, so resting or slow sliding
        // contact stays quiet.
        if (collision.relativeVelocity.magnitude > 2)
        {
            playAudio();
        }
    }
}
