/*
 * On Awake, sets a uniform local scale between MinMaxValueByAspectRatio.x and .y, chosen by where
 * the camera aspect falls within Constants.MinMaxAspectRatio, clamped at both ends.
 */
using UnityEngine;

public class ScaleByAspectRatio : MonoBehaviour
{
    public Vector2 MinMaxValueByAspectRatio;

    void Awake()
    {
        float aspectRatioLerpFactor = Mathf.InverseLerp(Constants.MinMaxAspectRatio.x, Constants.MinMaxAspectRatio.y, Singleton<CameraManager>.Instance.Camera.aspect);

        float scaleMultiplier = Mathf.Lerp(this.MinMaxValueByAspectRatio.x, this.MinMaxValueByAspectRatio.y, aspectRatioLerpFactor);
        this.transform.localScale = Vector3.one * scaleMultiplier;
    }
}
