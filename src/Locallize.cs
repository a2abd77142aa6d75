/*
 * Loads a semicolon-separated text table named Localization from Resources. The first row names
 * one column per language and each later row gives a key and its translations. InitLocalize must
 * run before any lookup, because it fills the shared dictionary and chooses the language. GetText
 * falls back from the chosen language to English and then to the key itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class Locallize {



    private static Dictionary<string, Dictionary<string, string>> allTextDic = new Dictionary<string, Dictionary<string, string>>();
    private static string defLanguage = SystemLanguage.English.ToString();
    private static string language;

    public static void InitLocalize()
    {
        TextAsset textAsset = (TextAsset)Resources.Load("Localization");

        // Splitting on the newline only, so any carriage return stays at the end of each row's
        // last cell.
        string[] lines = System.Text.RegularExpressions.Regex.Split(textAsset.text, "\n");
        string[] headers = System.Text.RegularExpressions.Regex.Split(lines[0], ";");


        for (int j = 1; j < headers.Length; j++)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            allTextDic.Add(headers[j], dict);
        }

        for (int i = 1; i < lines.Length; i++)
        {
            if (lines[i] == null || lines[i].Length == 0)
            {
                continue;
            }
            string[] pairs = System.Text.RegularExpressions.Regex.Split(lines[i], ";");
            string key = pairs[0];
            // Rows whose cell count differs from the header row are skipped whole. A repeated key
            // makes Add throw.
            if (pairs.Length != headers.Length)
            {
                continue;
            }
            for (int j = 1; j < headers.Length; j++)
            {
                allTextDic[headers[j]].Add(key, pairs[j]);
            }
        }
        // The saved preference wins, then the device language. A name with no matching column
        // falls back to English.
        language = PlayerPrefs.GetString(Constant.Pref.LANGUAGE, Application.systemLanguage.ToString());
        if (!allTextDic.ContainsKey(language))
        {
            language = SystemLanguage.English.ToString();
        }
    }

    public static string GetText(TextConst key)
    {
        return GetText(key.ToString());
    }

    public static string GetText(string key)
    {
        // Lookups are upper-cased, so only keys written in upper case in the table can be found.
        key = key.ToUpper();

        if (allTextDic.ContainsKey(language) && allTextDic[language].ContainsKey(key))
        {
            return allTextDic[language][key];
        }
        else if (allTextDic[defLanguage].ContainsKey(key))
        {
            return allTextDic[defLanguage][key];
        }

        return key;
    }

    public static string GetTextLevel(LevelData.LevelInfo levelInfo)
    {
        // Substitutes the level's mode, pack and level into the template's string form. With
        // values printing as 0, 1 and 3 the key becomes TEXT_MISSION_0_1_3.
        string key = TextConst.TEXT_MISSION_MODE_PACK_LEVEL.ToString().Replace(
            "MODE", levelInfo.mode.ToString()).Replace(
            "PACK", levelInfo.pack.ToString()).Replace(
            "LEVEL", levelInfo.level.ToString());

        string result = GetText(key);
        
        // GetText hands back the key itself when no language has it, and that case is turned into
        // an empty string.
        if (result.Equals(key))
        {
            return string.Empty;
        }

        return result;
    }
}
