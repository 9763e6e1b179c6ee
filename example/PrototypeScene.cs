/*
 * Builds and reports the trajectory prototypes' test scene. Build lays down a floor and a wall on
 * the environment layer, then places four rigid spheres of radius 0.5 in a row at x -3, -1, 1 and
 * 3. Each sphere carries one TrajectorySimulation variant, and the last three also carry a
 * LineRenderer. The third also gets a ghost sphere at its own spot, on a layer that ignores layer
 * 0. Show, called from Host.Show while this scene is active, prints each body's position and the
 * points of its line.
 */
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Builder;

/// <summary>
/// The trajectory prototypes' scene: on a floor before a wall at z 6, one body for each of
/// TrajectorySimulation 1 to 4 (the third with its ghost body), each with its line.
/// </summary>
public static class PrototypeScene
{
    public const string k_Name = "trajectory";
    public const int k_GhostLayer = 11;
    public const int k_EnvironmentLayer = 12;

    /// <summary>
    /// Compares the active scene with the name Host registers Build under.
    /// </summary>
    public static bool IsLoaded { get { return SceneManager.GetActiveScene().name == k_Name; } }

    private static GameObject body(string i_Name, float i_X, int i_Layer = 0)
    {
        // The centre is at y 0.5 and the radius is 0.5, so each sphere's lowest point lies at y 0.
        GameObject go = Make(i_Name, null, new Vector3(i_X, 0.5f, 0f));
        go.layer = i_Layer;
        go.Add<Rigidbody>();
        go.Add<SphereCollider>().radius = 0.5f;
        return go;
    }

    public static void Build()
    {
        // The ghost layer ignores layer 0, where the other bodies sit. This lets the ghost overlap
        // Simulation3, which starts at the same position, without the two pushing each other
        // apart.
        Physics.IgnoreLayerCollision(k_GhostLayer, 0);

        GameObject floor = Make("Floor", null, new Vector3(0f, -0.5f, 3f));
        floor.layer = k_EnvironmentLayer;
        Box(floor, new Vector3(12f, 1f, 14f), false);
        GameObject wall = Make("Wall", null, new Vector3(0f, 1f, 6f));
        wall.layer = k_EnvironmentLayer;
        Box(wall, new Vector3(12f, 2f, 0.5f), false);

        body("Simulation1", -3f).Add<TrajectorySimulation>();
        GameObject second = body("Simulation2", -1f);
        second.Add<LineRenderer>();
        second.Add<TrajectorySimulation2>();
        GameObject third = body("Simulation3", 1f);
        third.Add<LineRenderer>();
        Rigidbody ghost = body("Simulation3Ghost", 1f, k_GhostLayer).GetComponent<Rigidbody>();
        ghost.drag = 1f;
        third.Add<TrajectorySimulation3>().PlayerGhost = ghost;
        GameObject fourth = body("Simulation4", 3f);
        fourth.Add<LineRenderer>();
        fourth.Add<TrajectorySimulation4>();
    }

    public static void Show(StringBuilder i_Text)
    {
        // These names must match the ones Build gives, since GameObject.Find looks objects up by
        // name.
        foreach (string name in new[] { "Simulation1", "Simulation2", "Simulation3", "Simulation3Ghost", "Simulation4" })
        {
            GameObject go = GameObject.Find(name);
            i_Text.AppendFormat("{0} at {1}", name, go.transform.position).AppendLine();
            LineRenderer line = go.GetComponent<LineRenderer>();
            if (line != null)
            {
                // Points left at the origin are dropped and at most 20 are printed, while the
                // count still reports the full positionCount.
                string points = string.Join(" ", Enumerable.Range(0, line.positionCount).Select(i => line.GetPosition(i)).Where(p => p != Vector3.zero).Take(20));
                i_Text.AppendFormat(CultureInfo.InvariantCulture, "  line: {0} points {1}", line.positionCount, points).AppendLine();
            }
        }
        i_Text.AppendLine("Debug lines: " + string.Join(", ", Debug.Lines));
    }
}
