/// <summary>
/// ELECTRIC_MOVE event carrying an electric part together with its horizontal and vertical reach.
/// </summary>
[Event("ELECTRIC_MOVE", true)]
public class EventFanMove : BaseEventData
{
    public ElectricMachine elec;
    public float distance_x, distance_y; 
    public EventFanMove(ElectricMachine elec, float distance_x, float distance_y)
    {
        this.elec = elec;
        this.distance_x = distance_x;
        this.distance_y = distance_y;
    }
}
