/// <summary>
/// The board the parts are placed on, with its state.
/// </summary>
public abstract class BaseBoard : BaseBehaviour
{
    public BoardState state;

    public abstract void AddMachine(BaseMachine machine, bool joinFromBox = true);

    public abstract void RemoveMachine(BaseMachine machine);

    public abstract void CheckPlaceMachineAble();
}
