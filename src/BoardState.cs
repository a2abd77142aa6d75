public enum BoardState
{
    SETTUP, RUN, COMPLETE, IN_ADD_MACHINE
}
