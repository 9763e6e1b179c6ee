/*
 * Serializable leaderboard row holding rank, id, display name and best strikes. Each platform id
 * defaults to the literal text None. ToString formats every field except Id for logging.
 */
using System;
using UnityEngine;

[Serializable]
public class LeaderBoardItem
{
    #region Fields
    public int RankPosition;

    public string Id;

    public string DisplayName;

    public int BestStrikes;

    public string FacebookId = "None";

    public string GameCenterId = "None";

    public string GooglePlayId = "None";
    #endregion

    #region Methods
    public override string ToString()
    {
        return string.Format("DisplayName: {0} RankPosition: {1} BestStrikes: {2} FacebookId: {3} GameCenter: {4} GooglePlay: {5}", DisplayName, RankPosition, BestStrikes, FacebookId, GameCenterId, GooglePlayId);
    }
    #endregion
}
