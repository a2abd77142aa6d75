public enum Tag_Enum
{
    Light, fireTubeBullet
}
