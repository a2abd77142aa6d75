/*
 * Balloon-pop goal marker that sets its goal type on start and clears its popped flag when the
 * level restarts.
 */
using UnityEngine;

public class PopBalloonTarget : BaseTarget
{
    public BalloonController balloonMachine;
    private bool popped;

    public override void Start()
    {
        base.Start();
        type = TargetType.POP_BALLOON;
    }

    [Event("LEVEL_RESTART", true)]
    public void EventRemoveTargetData(ResetTargetData data)
    {
        popped = false;
    }
}
