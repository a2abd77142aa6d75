using System.Collections;
using UnityEngine;

/// <summary>
/// Part powered through ELECTRIC_MOVE events carrying its reach offsets.
/// </summary>
public class ElectricMachine : BaseMachine
{
    public float distance_x;
    public float distance_y;

    public virtual void run()
    {

    }

    public override void InSetup()
    {
        base.InSetup();
        StartCoroutine(pushDelay());
    }

    IEnumerator pushDelay()
    {
        // The short delay lets listeners subscribe on Start before the event is sent.
        yield return new WaitForSeconds(0.05f);
        var data = new EventFanMove(this, distance_x , distance_y);
        PushEvent(data);
    }

    /// <summary>
    /// A power source moved in setup: answer with this part's reach so it links or unlinks.
    /// </summary>
    [Event("POWER_MOVE", true)]
    public void EventPowerMove(EventPowerMove data)
    {
        PushEvent(new EventFanMove(this, distance_x, distance_y));
    }
}
