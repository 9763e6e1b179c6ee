using UnityEngine;

public partial class TrajectorySimulation
{
    /// <summary>
    /// Casts i_Ray; on a hit, o_Reflection leaves the hit point mirrored about the surface normal.
    /// </summary>
    bool Deflect(Ray i_Ray, out Ray o_Reflection, out RaycastHit o_Hit)
    {
        if (Physics.Raycast(i_Ray, out o_Hit))
        {
            o_Reflection = new Ray(o_Hit.point, Vector3.Reflect(i_Ray.direction, o_Hit.normal));
            return true;
        }

        o_Reflection = new Ray();
        return false;
    }
}
