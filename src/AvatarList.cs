/*
 * Asset holding the selectable avatar sprites and the shared current-avatar object. OnSceneLoaded
 * restores the saved avatar by matching the stored name against sprite names.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Create AvatarList")]
public class AvatarList : ScriptableObject
{
    #region Inspector Fields
    public Sprite[] AvatarImages;

    public AvatarImage AvatarImageCurrent;
    #endregion

    #region Methods
    public Sprite GetRandomAvatar()
    {
        Sprite avatar = null;

        if (AvatarImages != null && AvatarImages.Length > 0)
        {
            // The int overload of Range excludes its maximum, so with 5 sprites the index is 0 to
            // 4.
            int randomIndex = UnityEngine.Random.Range(0, AvatarImages.Length);
            avatar = AvatarImages[randomIndex];
        }

        return avatar;
    }

    public Sprite GetSpriteByAvatarName(string i_Name)
    {
        // Returns the first sprite whose name equals the argument, or null when none match.
        return Array.Find(AvatarImages, avatar => avatar.name == i_Name);
    }

    public void OnSceneLoaded()
    {
        var avatarName = Singleton<DataManager>.Instance.GetString(eDataTypeString.AvatarName, string.Empty);
        var avatarSprite = GetSpriteByAvatarName(avatarName);

        // A saved name that matches no sprite leaves the current avatar unchanged.
        if (avatarSprite != null)
        {
            Debug.LogErrorFormat("Loading sprite: {0}", avatarSprite);
            AvatarImageCurrent.Sprite = avatarSprite;
        }
    }
    #endregion
}
