/// <summary>
/// MachineInBox subclass whose Start only runs the base Start.
/// </summary>
public class WirePulleyInBox : MachineInBox
{
    public override void Start()
    {
        base.Start();
    }
}
