/*
 * Abstract base for social network handlers. It keeps UserId as a settable property and leaves the
 * token, login state and all actions to subclasses.
 */
using System;

public abstract class SocialNetwork : ISocialNetwork
{

    /// <summary>
    /// Virtual, so a subclass may replace this plain stored value.
    /// </summary>
    public virtual string UserId
    {
        get;
        set;
    }

    public abstract string AccessToken
    {
        get;
    }

    public abstract bool IsLoggedIn
    {
        get;
    }

    public abstract void SocialInit();

    public abstract void SocialLogin();

    public abstract void SocialLogout();

    public abstract void CheckPublishPermission(Action<bool> onGetFinishPermission);

    public abstract void Publish(string content, string url, Action<bool> onShareComplete);

    public abstract void InviteFriend();

    public abstract void OnApplicationPause(bool pauseStatus);

}
