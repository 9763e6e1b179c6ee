/*
 * Places this object at one of two fixed poses, one for each camera type, when SwitchTransform is
 * called.
 */
using UnityEngine;

public class StrikesParticlesController : MonoBehaviour
{
    #region PublicMethods

    private void SwitchTransform(eCameraType i_CameraType)
    {
        // Other camera values fall through the switch and leave position and rotation unchanged.
        switch (i_CameraType)
        {
            case eCameraType.Isometric:
                transform.position = Vector3.right * 1.3f + Vector3.up * 2.415f + Vector3.forward * 1.59f;
                transform.rotation = Quaternion.Euler(-248.627f, 1.8739f, 0.965f);
                break;

            case eCameraType.Front:
                transform.position = Vector3.up * 1.86f + Vector3.forward * 1.87f;
                transform.rotation = Quaternion.Euler(74, 180, 178);
                break;
        }
    }

    #endregion
}
