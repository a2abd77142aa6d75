/*
 * Candle that lights half a second after its first runMachine call in play by showing its flame
 * animation and reporting ON_CANDLE. theFirst is cleared at once, so calls during the delay start
 * nothing more.
 */
using System.Collections;
using UnityEngine;

public class CandleController : BaseMachine
{
    bool theFirst;
    public override void InSetup()
    {
        base.InSetup();
        skeletonAnimation.gameObject.SetActive(false);
        theFirst = true;
    }

    public override void runMachine()
    {
        if (theFirst && state == MachineState.PLAY)
        {
            StartCoroutine(DelayToLight());
            theFirst = false;
        }
    }
    IEnumerator DelayToLight()
    {
        yield return new WaitForSeconds(0.5f);
        skeletonAnimation.gameObject.SetActive(true);
        PushTarget(TargetType.ON_CANDLE);
    }
}
