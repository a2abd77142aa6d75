/// <summary>
/// The scene names are these without underscores.
/// </summary>
public enum EScene
{
    HOME, SELECT_PACK, SELECT_LEVEL, CLASSIC_GAME
}
