public enum Sound
{
    NO_SOUND, BTN_CLICK
}
