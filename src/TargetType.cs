/// <summary>
/// Names eighteen kinds of target, numbered 0 to 17 with explicit consecutive values, so each
/// member keeps its integer even if the lines are reordered.
/// </summary>
public enum TargetType
{ 
    BASKETBALL_IN_BASKET = 0,
    POP_BALLOON = 1,
    TENIS_IN_BUCKET = 2,
    BASE_BALL_IN_FLAG = 3,
    MOUSE_RUN = 4,
    BREAK_AQUARIUM = 5,
    BOWLING_BALL_IN_TARGET = 6,
    BASKETBALL_IN_TARGET = 7,
    BASEBALL_IN_TARGET = 8,
    ON_FAN = 9,
    TENIS_IN_TARGET = 10,
    CANON_FIRE = 11,
    SPIN_GEAR = 12,
    ON_CANDLE = 13,
    EXPLODE_TNT = 14,
    BREAK_BRICK = 15,
    PINWHEEL_RUN = 16,
    BALL_TOUCH_TABLE = 17
}
