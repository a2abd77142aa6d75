/// <summary>
/// A social login provider.
/// </summary>
public interface ISocialNetwork
{
}
