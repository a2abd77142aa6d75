/*
 * Brick that breaks once per setup cycle. Its first runMachine call in play hides the sprite and
 * collider, shows the Spine animation, plays sound and reports BREAK_BRICK. Only InSetup rearms
 * theFirst.
 */
using UnityEngine;

public class BrickBreakController : BaseMachine
{
    private bool theFirst;

    public override void InSetup()
    {
        base.InSetup();
        GetComponent<SpriteRenderer>().enabled = true;
        GetComponent<BoxCollider2D>().enabled = true;
        theFirst = true;
        skeletonAnimation.gameObject.SetActive(false);
    }

    public override void runMachine()
    {
        if (theFirst && state == MachineState.PLAY)
        {
            theFirst = false;
            GetComponent<SpriteRenderer>().enabled = false;
            GetComponent<BoxCollider2D>().enabled = false;
            skeletonAnimation.gameObject.SetActive(true);
            playAnim();
            playAudio();
            PushTarget(TargetType.BREAK_BRICK);
        }
    }
}
