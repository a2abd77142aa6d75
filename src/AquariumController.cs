using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts each punching machine only once, by its id, so repeated hits from the same machine raise
/// a single BREAK_AQUARIUM target event.
/// </summary>
public class AquariumController : BaseMachine
{
    private Dictionary<int, BaseMachine> machineDic = new Dictionary<int, BaseMachine>();

    public override void InSetup()
    {
        base.InSetup();

        playAnim("animation", true);
    }

    public void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag.Equals("BoxingPunch"))
        {
            // Assumes the "BoxingPunch" collider is a child of the machine.
            BaseMachine machine = other.gameObject.transform.parent.GetComponent<BaseMachine>();

            if (!machineDic.ContainsKey(machine.id))
            {
                machineDic.Add(machine.id, machine);

                CompleteTargetData targetData = new CompleteTargetData();
                targetData.targetType = (int)TargetType.BREAK_AQUARIUM;
                PushEvent(targetData);

                playAnim("vo", false);
                playAudio();
            }

        }
    }
}
