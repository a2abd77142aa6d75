public enum TntType
{
    TNT, TNT_Detonator
}
