/*
 * Trigger that turns the linked flashlight on when anything enters it while that flashlight is in
 * play.
 */
using UnityEngine;

public class SwitchFlashlight : MonoBehaviour
{
    public FlashlightController flashlightController;

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (flashlightController.state == BaseMachine.MachineState.PLAY)
        {
            flashlightController.setStateFlashlight(true);
        }
    }
}
