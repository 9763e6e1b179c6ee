using System;
using UnityEngine;

/// <summary>
/// A sign-in button: OnLogin starts the platform's sign-in, which ends in LoginSuccess or LoginFail.
/// </summary>
public abstract class SocialLoginButton : MonoBehaviour
{
    public SocialLoginUI SocialLoginUI;

    public Action OnSocialLoginSuccess;

    public void Login(bool i_IsUserClick)
    {
        Debug.LogError(string.Format("{0}: Login (clicked: {1})", GetType().Name, i_IsUserClick));
        OnLogin();
    }

    public void LoginSuccess(string i_ConnectedUserName)
    {
        OnLoginSuccess(i_ConnectedUserName);
        OnSocialLoginSuccess.InvokeSafe();
    }

    public void LoginFail()
    {
        OnLoginFail();
    }

    protected abstract void OnLogin();
    protected abstract void OnLoginSuccess(string i_ConnectedUserName);
    protected abstract void OnLoginFail();
}
