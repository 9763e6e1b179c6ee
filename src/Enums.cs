/// <summary>
/// Named value sets for input mode and state, stored integer and string data keys, axes, camera
/// views and sign-in platforms; BowlingBall passes eDataTypeString.CurrBallSelected to
/// DataManager.GetString to pick its ball model.
/// </summary>
public enum InputMode
{
    PowerAndAim,
    Draw
}

/// <summary>
/// Idle until the first touch on the welcome screen.
/// </summary>
public enum GameInputState
{
    Idle,
    WaitingInput,
    InputPhase,
    Playing,
    Paused
}

/// <summary>
/// Members number from 0 in declaration order, so inserting or reordering one renumbers every later
/// member.
/// </summary>
public enum eDataTypeInt
{
    GameLaunch,
    Lives,
    Diamonds,
    Pins,
    StrikesBest,
    TotalGameRounds,
    PlayerRank,
    TotalVideosWatched,
    NoAds,
    IsAllUnlocked,
    UnlimitedLives,
    IsMusicMuted,
    IsSFXMuted,
    IsVibrationEnabled,
    FacebookSocialAutoLogin,
    SocialAutoLogin,
    SocialDiamondsCollected,
    IsNotificationAllowed,
    HasDoneTutorial,
    StartWithTutorial,
    IsRated,
    IsShowRateForbidden,
    IsAvatarHandPointingShown,
    IsVibrationSetForFirstTime
}

public enum eDataTypeString
{
    FacebookUserName,
    GameCenterUserName,
    GooglePlayUserName,
    CurrBallSelected,
    CurrPinsSelected,
    CurrLanesSelected,
    CurrDotsColor,
    TimeToNewLife,
    AvatarName
}

public enum eAxis
{
    Horizontal,
    Vertical
}

public enum eCameraType
{
    Isometric,
    Front
}

public enum Platform
{
    Facebook,
    GameCenter,
    GooglePlay
}
