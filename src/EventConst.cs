/*
 * Defines the string keys that name game events, so the code that raises an event and the code
 * that listens for it use one shared spelling.
 */
using UnityEngine;

public class EventConst
{
    public const string SHAFT_CLICK = "SHAFT_CLICK";
    public const string SHAFT_MOVE = "SHAFT_MOVE";
    public const string BASKETBALL_IN_TARGET = "BASKETBALL_IN_TARGET";
    public const string POP_BALLOON_TARGET = "POP_BALLOON_TARGET";
    public const string COMPLETE_TARGET = "COMPLETE_TARGET";
    /// <summary>
    /// This constant's name differs from its value, so listeners must match the string
    /// LEVEL_RESTART.
    /// </summary>
    public const string RESET_TARGET_DATA = "LEVEL_RESTART";
    public const string FAN_MOVE = "FAN_MOVE";
    public const string ELECTRIC_MOVE = "ELECTRIC_MOVE";
    public const string STOP_ALL_HINT = "STOP_ALL_HINT";
    public const string POWER_MOVE = "POWER_MOVE";
    public const string UPDATE_HINT = "UPDATE_HINT";

}
