/*
 * Goal area that counts balls entering it. An optional list of accepted machine types filters
 * entries; when the list is empty, every type passes the filter. Each bowling ball, basketball,
 * baseball or tennis ball is recorded by id and raises one matching completion event, and other
 * types are ignored. The accepted list is stored in level data as JSON with integer type codes.
 */
using System.Collections.Generic;
using UnityEngine;

public class TargetController : BaseMachine
{
    public MachineType[] acceptMachineTypes;
    /// <summary>
    /// Lookup form of acceptMachineTypes, rebuilt on play and on load; when empty, no filter
    /// applies.
    /// </summary>
    private Dictionary<MachineType, MachineType> dicAcceptMachineType = new Dictionary<MachineType, MachineType>();
    /// <summary>
    /// Machines already reported, keyed by id, so each ball counts only once.
    /// </summary>
    private Dictionary<int, BaseMachine> machineDic = new Dictionary<int, BaseMachine>();

    public override void Start()
    {
        base.Start();
    }

    public override void InPlay()
    {
        base.InPlay();

        // Rebuilt from the inspector array on each play; Dictionary.Add throws if the array lists
        // the same type twice.
        dicAcceptMachineType.Clear();

        if(acceptMachineTypes != null)
        {
            foreach(MachineType machineType in acceptMachineTypes)
            {
                dicAcceptMachineType.Add(machineType, machineType);
            }
        }
    }

    public override void InSetup()
    {
        base.InSetup();
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
    }

    protected override string GetOptionData()
    {
        TargetOptionData targetOptionData = new TargetOptionData();

        // A null or empty list serializes as {"acceptMachineTypes":null}; a list of types becomes
        // an array of their integer codes.
        if (acceptMachineTypes != null && acceptMachineTypes.Length > 0)
        {
            targetOptionData.acceptMachineTypes = new int[acceptMachineTypes.Length];
            for (int i = 0; i < acceptMachineTypes.Length; i++)
            {
                targetOptionData.acceptMachineTypes[i] = (int)acceptMachineTypes[i];
            }
        }

        return Newtonsoft.Json.JsonConvert.SerializeObject(targetOptionData);
    }

    protected override void SetOptionData(string data)
    {
        // Null or empty data leaves the current filter unchanged. Otherwise the old filter is
        // replaced entirely, and a missing or empty list in the JSON means no filter.
        if (data == null || data.Length == 0)
        {
            return;
        }
        TargetOptionData targetOptionData = Newtonsoft.Json.JsonConvert.DeserializeObject<TargetOptionData>(data);

        dicAcceptMachineType.Clear();
        acceptMachineTypes = null;

        if (targetOptionData.acceptMachineTypes != null && targetOptionData.acceptMachineTypes.Length > 0)
        {
            acceptMachineTypes = new MachineType[targetOptionData.acceptMachineTypes.Length];
            for (int i = 0; i < targetOptionData.acceptMachineTypes.Length; i++)
            {
                acceptMachineTypes[i] = (MachineType)targetOptionData.acceptMachineTypes[i];
                dicAcceptMachineType.Add(acceptMachineTypes[i], acceptMachineTypes[i]);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<BaseMachine>() != null)
        {
            BaseMachine machine = collision.gameObject.GetComponent<BaseMachine>();

            // With no filter set, every machine type reaches the per-type checks below.
            if(dicAcceptMachineType.Count > 0)
            {
                if (!dicAcceptMachineType.ContainsKey(machine.machineType))
                {
                    return;
                }
            }

            // A bowling ball with id 7 fires BOWLING_BALL_IN_TARGET on its first entry and nothing
            // on later entries.
            if (!machineDic.ContainsKey(machine.id))
            {
                if (machine.machineType == MachineType.BOWLING_BALL)
                {
                    machineDic.Add(machine.id, machine);
                    CompleteTargetData data = new CompleteTargetData();
                    data.targetType = (int)TargetType.BOWLING_BALL_IN_TARGET;
                    PushEvent(data);
                }
                else if (machine.machineType == MachineType.BASKET_BALL)
                {
                    machineDic.Add(machine.id, machine);
                    CompleteTargetData data = new CompleteTargetData();
                    data.targetType = (int)TargetType.BASKETBALL_IN_TARGET;
                    PushEvent(data);
                }
                else if (machine.machineType == MachineType.BASE_BALL)
                {
                    machineDic.Add(machine.id, machine);
                    CompleteTargetData data = new CompleteTargetData();
                    data.targetType =  (int) TargetType.BASEBALL_IN_TARGET;
                    PushEvent(data);
                }
                else if(machine.machineType == MachineType.TENIS)
                {
                    machineDic.Add(machine.id, machine);
                    CompleteTargetData data = new CompleteTargetData();
                    data.targetType = (int)TargetType.TENIS_IN_TARGET;
                    PushEvent(data);
                }
            }
        }
    }

    /// <summary>
    /// JSON shape of the option data, with machine types stored as their enum integer values.
    /// </summary>
    private class TargetOptionData {
        public int[] acceptMachineTypes;
    }
}
