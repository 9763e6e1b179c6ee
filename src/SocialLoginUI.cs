using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The signed-in player's badge: profile picture, logged-in icon, and the token typed for Facebook.
/// </summary>
public class SocialLoginUI : MonoBehaviour
{
    public string UserTokenId = string.Empty;
    public Image ProfileImage;
    public AvatarImage AvatarImageCurrent;
    public GameObject LoggedInIcon;

    public void SetProfileImage(Sprite i_Sprite)
    {
        ProfileImage.sprite = i_Sprite;
    }

    public void SetDefaultProfileImage()
    {
        SetProfileImage(AvatarImageCurrent.GetSprite());
    }

    public void SetLoggedInIcon(bool i_IsLoggedIn)
    {
        LoggedInIcon.SetActive(i_IsLoggedIn);
    }
}
