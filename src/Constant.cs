/*
 * Holds shared constants: a few gameplay numbers, enums for spin direction and game mode, resource
 * paths, preference keys, ad unit identifiers and store and social links.
 */
using UnityEngine;

public class Constant {

    public const float MAX_DISTANCE_ALOW_CONNECT_SHAFT = 3f;
    public const int START_NUM_HINT = 2;
    public const float TITLE_SIZE = 24f;

    public enum SpinDirect
    {
        CLOCKWISE,
        COUNTER_CLOCKWIST,
    }

    public const string keyRemoveAds = "removeAds";

    public enum GameMode
    {
        CLASSIC = 0,
    }

    /// <summary>
    /// Paths under a Resources folder. The {0}, {1} and {2} slots must be filled, for example with
    /// string.Format, before loading.
    /// </summary>
    public class Resource
    {
        public const string PREFAB_MACHINE_BUTTON = "Prefabs/Machines/MachineButton";
        public const string PREFAB_MACHINE = "Prefabs/Machines/{0}";
        public const string PREFAB_TARGET = "Prefabs/Targets/{0}";
        public const string PREFAB_WIRE_PULLEY = "Prefabs/Machines/WirePulley";
        public const string PREFAB_STAR_IN_BOARD = "Prefabs/Game/StarInBoard";
        public const string PREFAB_HINT_IN_BOARD = "Prefabs/Game/HintInBoard";
        public const string MACHINE_ICON = "Images/machine-icon-{0}";
        public const string MISSION_ICON = "Images/DesIcon/icon-mission-{0}-{1}-{2}";
        public const string LEVEL_ICON = "Images/DesIcon/icon-level-{0}-{1}-{2}";
        public const string PACK_ICON = "Images/DesIcon/icon-pack-{0}-{1}";
        public const string HINT_IMG = "Images/Hint/img-hint-{0}-{1}-{2}";
    }

    /// <summary>
    /// Every preference key starts with PREF_BASE. Changing any of these strings leaves values
    /// saved under the old key unreadable.
    /// </summary>
    public class Pref
    {
        public const string PREF_BASE = "pref_";
        public const string LANGUAGE = PREF_BASE + "language";
        /// <summary>
        /// The three per-level keys take mode, pack and level in that order. Note that the text has
        /// no underscore before the level number.
        /// </summary>
        public const string STAR_COLLECTED = PREF_BASE + "mode_{0}_pack_{1}_level{2}_star_collected";
        public const string UNLOCK_LEVEL = PREF_BASE + "mode_{0}_pack_{1}_level{2}_unlock";
        public const string COMPLETE_LEVEL = PREF_BASE + "mode_{0}_pack_{1}_level{2}_complete";
        public const string MUSIC = PREF_BASE + "music";
        public const string SOUND = PREF_BASE + "sound";
        public const string LAST_MODE = PREF_BASE + "last_mode";
        public const string LAST_PACK = PREF_BASE + "last_pack";
        public const string LAST_LEVEL = PREF_BASE + "last_level";
        public const string SHOW_FIRST_HINT = PREF_BASE + "show_first_hint";
        public const string NUM_HINT = PREF_BASE + "num_hint";
        public const string TRAINED = PREF_BASE + "trained";
    }

    /// <summary>
    /// Identifiers passed to the ad service, one for the app and one per ad format.
    /// </summary>
    public const string ADMOB_APP_ID = "YOUR_ADMOB_APP_ID";

    public const string ADS_GAME_BANNER = "YOUR_ADMOB_BANNER_UNIT_ID";
    public const string ADS_GAME_INTERSTITIAL = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
    public const string ADS_GAME_VIDEO_REWARD = "YOUR_ADMOB_REWARDED_UNIT_ID";

    /// <summary>
    /// The store link uses the market scheme and the social links are web addresses.
    /// </summary>
    public const string URL_STORE = "market://details?id=com.example.incredible.machine";
    public const string URL_FB = "https://www.facebook.com/example.studio/";
    public const string URL_INSTA = "https://www.facebook.com/example.studio/";
}
