/*
 * Holds the parts of one leaderboard row, the text fields, picture and outline, for
 * LeaderboardUpdater to fill. Reset finds the named child objects when the component is reset in
 * the editor. SetImage shows the picture only when it receives a sprite.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardUpdaterItem : MonoBehaviour
{
    /// <summary>
    /// Not saved with the scene, so it starts null each run and the first fill always writes the
    /// row.
    /// </summary>
    [NonSerialized]
    public string Id;
    public Text RankPosition;
    public Text DisplayName;
    public Text BestStrikes;
    public Image ProfileImage;
    public Outline Outline;

    private void Reset()
    {
        // Each lookup fails with an exception if a child with that name is missing.
        RankPosition = gameObject.FindObject("Rank", true, false).GetComponent<Text>();
        DisplayName = gameObject.FindObject("Name", true, false).GetComponent<Text>();
        BestStrikes = gameObject.FindObject("StrikesBest", true, false).GetComponent<Text>();
        ProfileImage = gameObject.FindObject("ProfileImage", true, false).GetComponent<Image>();
        Outline = GetComponent<Outline>();
    }

    public void SetImage(Sprite i_Sprite)
    {
        // A null sprite leaves the current picture and its visibility unchanged.
        if (ProfileImage != null && i_Sprite != null)
        {
            ProfileImage.sprite = i_Sprite;
            ProfileImage.gameObject.SetActive(true);
        }
    }
}
