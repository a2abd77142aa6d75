/// <summary>
/// Base for the controller of each scene.
/// </summary>
public class BaseScene : BaseBehaviour
{
}
