/*
 * Fan that, while selected in setup, broadcasts an ELECTRIC_MOVE with zero reach every frame. run
 * starts its animation, loops sound, reports ON_FAN and restarts the air-bullet pulse each second
 * while in play.
 */
using UnityEngine;
using System.Collections;

public class FanController : ElectricMachine
{
    Animator animator;
    public FireTubeBullet bullet;


    public override void InSetup()
    {
        base.InSetup();
        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }
        animator.enabled = false;
    }
    private void Update()
    {
        // Chains to BaseMachine.Update so grid snapping still happens.
        base.Update();
        if (isSelected && state == MachineState.SETUP)
        {
            var data = new EventFanMove(this, 0, 0);
            PushEvent(data);
        }
    }

    public override void run()
    {
        animator.enabled = true;
        StartCoroutine(bulletControl());
        playAudio(true);
        PushTarget(TargetType.ON_FAN);
    }

    IEnumerator bulletControl()
    {
        bullet.gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);
        bullet.gameObject.SetActive(false);
        if (state == MachineState.PLAY)
        {
            StartCoroutine(bulletControl());
        }
    }
}
