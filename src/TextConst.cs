/// <summary>
/// Keys of the Localization resource.
/// </summary>
public enum TextConst
{
    LEVEL_FM, GET_1_HINT_FREE, GET_REWARD_FAIL, TEXT_MISSION_MODE_PACK_LEVEL
}
