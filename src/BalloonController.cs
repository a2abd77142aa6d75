/*
 * A balloon that stays fixed while the board is set up and falls under physics during play. It
 * pops once when it touches a spinning gear or a blade scissor, which pushes a POP_BALLOON target
 * event, plays its sound and removes it.
 */
using UnityEngine;

public class BalloonController : BaseMachine
{
    /// <summary>
    /// Set before the event is pushed, so later trigger or stay contacts cannot pop the same
    /// balloon again.
    /// </summary>
    bool popped = false;
    public float thrust = 5.0f;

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

        // A static body keeps the balloon in place during setup; InPlay switches it back to
        // Dynamic.
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        CheckCollision(other.gameObject);
    }


    /// <summary>
    /// Stay contacts are checked as well as trigger entries, so a gear that starts spinning while
    /// already touching the balloon still pops it.
    /// </summary>
    public void OnCollisionStay2D(Collision2D collision)
    {
        CheckCollision(collision.gameObject);
    }

    void CheckCollision(GameObject go)
    {
        if (state == MachineState.PLAY && !popped)
        {
            bool shouldPop = false;

            if (go.GetComponent<GearController>() != null)
            {
                GearController gear = go.GetComponent<GearController>();
                // A gear that is not spinning is harmless, while any blade scissor contact pops
                // the balloon.
                if (gear.spin)
                {
                    shouldPop = true;
                }
            }

            if (go.GetComponent<BladeScissor>() != null)
            {
                shouldPop = true;
            }

            if (shouldPop)
            {
                popped = true;

                CompleteTargetData targetData = new CompleteTargetData();
                targetData.targetType = (int)TargetType.POP_BALLOON;
                PushEvent(targetData);

                playAudio();
                RemoveAndDestroy();
            }
        }
    }
}
