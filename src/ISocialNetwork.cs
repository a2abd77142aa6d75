using System;

/// <summary>
/// A social login provider.
/// </summary>
public interface ISocialNetwork
{
    string UserId { get; set; }

    string AccessToken { get; }

    bool IsLoggedIn { get; }

    void SocialInit();

    void SocialLogin();

    void SocialLogout();

    void CheckPublishPermission(Action<bool> onGetFinishPermission);

    void Publish(string content, string url, Action<bool> onShareComplete);

    void InviteFriend();

    void OnApplicationPause(bool pauseStatus);
}
