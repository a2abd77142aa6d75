/*
 * The machine inventory panel. It holds a list of MachineInBox slots that it saves to and restores
 * from GameData.BoxData, links to a board, and uses to route returning machines by type.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MachineBox : BaseBehaviour
{
    public List<MachineInBox> items;

    /// <summary>
    /// Returns the first slot whose type, cast to int, equals the given id, or null if none does.
    /// </summary>
    public MachineInBox GetMachineInBox(int machineType)
    {
        foreach (MachineInBox machineInbox in items)
        {
            if ((int)machineInbox.machineType == machineType)
            {
                return machineInbox;
            }
        }
        return null;
    }

    public GameData.BoxData GetBoxData()
    {
        GameData.BoxData data = new GameData.BoxData();

        foreach (MachineInBox machineInbox in items)
        {
            data.machineInBoxDatas.Add(machineInbox.GetMachineInBoxData());
        }

        return data;
    }

    /// <summary>
    /// Saved entries map to slots by position, not by type. Slots beyond the saved count are reset
    /// to empty through ParseData(null), and extra saved entries are ignored. For example, 3
    /// entries and 5 slots leave slots 3 and 4 as NON.
    /// </summary>
    public void ParseData(GameData.BoxData data)
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (i >= data.machineInBoxDatas.Count)
            {
                items[i].ParseData(null);
                continue;
            }
            items[i].ParseData(data.machineInBoxDatas[i]);
        }
    }

    // Start is called before the first frame update
    public override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// Needed before slots react to presses, because MachineInBox.OnPointerDown ignores input while
    /// it has no board.
    /// </summary>
    public void InitBoard(MachineBoard board)
    {
        foreach (MachineInBox machineInbox in items)
        {
            machineInbox.Init(board);
        }
    }

    /// <summary>
    /// Only the first slot of the matching type takes the machine; with no match nothing happens
    /// and the machine object is left alone.
    /// </summary>
    public void PutIn(BaseMachine machine)
    {
        foreach (MachineInBox machineInbox in items)
        {
            if (machineInbox.machineType == machine.machineType)
            {
                machineInbox.PutIn(machine);
                break;
            }
        }
    }

    /// <summary>
    /// Returns one unit to the first slot of that type, with no object to destroy.
    /// </summary>
    public void PutIn(MachineType machineType)
    {
        foreach (MachineInBox machineInbox in items)
        {
            if (machineInbox.machineType == machineType)
            {
                machineInbox.PutIn();
                break;
            }
        }
    }
}
