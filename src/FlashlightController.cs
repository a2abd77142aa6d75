/*
 * Flashlight whose light object is hidden on every setup and shown through setStateFlashlight,
 * which SwitchFlashlight calls.
 */
using UnityEngine;

public class FlashlightController : BaseMachine
{
    public GameObject lightAnim;

    public override void InSetup()
    {
        base.InSetup();
        setStateFlashlight(false);
    }

    public void setStateFlashlight(bool stateOn)
    {
        lightAnim.SetActive(stateOn);
    }
}
