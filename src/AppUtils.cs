/*
 * Static helpers for a Unity game: logging, mapping a world position onto a UI canvas, time
 * stamps, component lookup, and PlayerPrefs-backed values for hint count, tutorial completion and
 * ad removal. Changing the hint count wraps an UpdateHintData in PushEvent, which hands it to
 * EventManager under its message name so that registered listeners can react.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AppUtils
{
    public static void Log(string tag, string msg)
    {
        Debug.Log(tag + ": " + msg);
    }

    public static void Error(Exception e)
    {
        Debug.LogException(e);
    }

    public static Vector2 WorldToUISpace(Canvas parentCanvas, Vector3 worldPos)
    {
        // Camera.main requires a camera tagged MainCamera in the scene.
        Vector3 screenPos = Camera.main.WorldToScreenPoint(worldPos);
        Vector2 anchorPos;
        // For a Screen Space Overlay canvas, worldCamera is null, which this utility accepts.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(parentCanvas.transform as RectTransform, screenPos, parentCanvas.worldCamera, out anchorPos);
        // The canvas-local point is turned back into world space on the canvas plane, and the
        // Vector2 return drops its z.
        return parentCanvas.transform.TransformPoint(anchorPos);
    }

    public static float UISpaceToWorldX(Canvas canvas)
    {
        return 1f;
    }

    public static long CurrentTimeMiliseconds()
    {
        // Milliseconds since the Unix epoch, both sides in UTC.
        TimeSpan elapsedTime = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        return (long)elapsedTime.TotalMilliseconds;
    }

    public static string GetTimeString()
    {
        // The time part uses hyphens, so the string contains no colons.
        return DateTime.UtcNow.ToString("yyyy-MM-dd HH-mm-ss");
    }

    public static T[] GetAllObjectOfType<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectsOfType<T>();
    }

    // Unity doesn't find inactive component in scene => use this instead
    public static T[] GetAllObjectOfType<T>(Transform parent)
    {
        List<T> objectList = new List<T>();
        // Passing true includes inactive children, and the parent itself is in the result.
        Transform[] objectInChilds = parent.GetComponentsInChildren<Transform>(true);
        foreach (Transform obj in objectInChilds)
        {
            // Only the first component of type T on each object is collected.
            if (obj.GetComponent<T>() != null)
                objectList.Add(obj.GetComponent<T>());
        }

        return objectList.ToArray();
    }

    public static int GetNumHint()
    {
        return PlayerPrefs.GetInt("pref_num_hint", Constant.START_NUM_HINT);
    }

    public static void UpdateNumHint(int dNum)
    {
        // The stored count is clamped at zero, so 2 hints with dNum of -5 stores 0.
        PlayerPrefs.SetInt("pref_num_hint", GetNumHint() + dNum > 0 ? GetNumHint() + dNum : 0);
        UpdateHintData eventData = new UpdateHintData();
        // The event is pushed even when the stored value did not change.
        PushEvent(eventData);
    }

    public static void PushEvent(BaseEventData eventData)
    {
        EventManager.PushEvent(eventData.messageName, new object[] { eventData });
    }

    public static bool IsTrained()
    {
        return PlayerPrefs.GetInt("pref_trained", 0) == 1;
    }

    public static void SetTrained()
    {
        PlayerPrefs.SetInt("pref_trained", 1);
    }

    public static void OpenUrl(string url)
    {
        Application.OpenURL(url);
    }


    public static bool getRemoveAds() {
        // A missing key reads as 0, so ads count as not removed until a nonzero value is set.
        if (PlayerPrefs.GetInt("removeAds") != 0)
            return true;
        else
            return false;
    }

    public static void setRemoveAds(int value) {
        PlayerPrefs.SetInt("removeAds", value);
    }

}
