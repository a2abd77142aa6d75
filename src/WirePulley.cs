/// <summary>
/// Adds no members to BaseBehaviour; the type itself is all it provides.
/// </summary>
public class WirePulley : BaseBehaviour
{
    
}
