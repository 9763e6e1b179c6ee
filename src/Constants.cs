using UnityEngine;

public static class Constants
{
    /// <summary>
    /// Camera aspect (width / height) of the narrowest and the widest supported portrait screens.
    /// </summary>
    public static readonly Vector2 MinMaxAspectRatio = new Vector2(9f / 19.5f, 3f / 4f);
}
