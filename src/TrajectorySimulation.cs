/*
 * Each frame casts a ray forward from this object. When Deflect reports a hit, it draws debug
 * lines to the hit point and along a three-unit reflected ray.
 */
using UnityEngine;

public partial class TrajectorySimulation : MonoBehaviour
{
    void Update()
    {
        Ray ray = new Ray(transform.position, Vector3.forward);
        Ray reflectionRay;
        RaycastHit hit;

        if (Deflect(ray, out reflectionRay, out hit))
        {
            Debug.DrawLine(ray.origin, hit.point);
            Debug.DrawLine(reflectionRay.origin, reflectionRay.origin + 3.0f * reflectionRay.direction);
        }
    }
}
