/*
 * Implements every SocialNetwork member as a no-op. It reports an empty token and never logged in,
 * and SocialInit only writes a debug log.
 */
using System;
using UnityEngine;

public sealed class GoogleHandler : SocialNetwork
{

    public override string AccessToken
    {
        get
        {
            return string.Empty;
        }
    }

    public override bool IsLoggedIn
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// The supplied callback is never invoked here, nor in Publish below.
    /// </summary>
    public override void CheckPublishPermission(Action<bool> onGetFinishPermission)
    {
    }

    public override void InviteFriend()
    {
    }

    public override void OnApplicationPause(bool pauseStatus)
    {
    }

    public override void Publish(string content, string url, Action<bool> onShareComplete)
    {
    }

    public override void SocialInit()
    {
        Debug.Log("SocialInit");
    }

    public override void SocialLogin()
    {
    }

    public override void SocialLogout()
    {
    }

}
