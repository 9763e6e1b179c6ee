using System.Text;
using UnityEngine.SceneManagement;

/// <summary>
/// The trajectory prototypes' scene.
/// </summary>
public static class PrototypeScene
{
    public const string k_Name = "trajectory";

    public static bool IsLoaded { get { return SceneManager.GetActiveScene().name == k_Name; } }

    public static void Build()
    {
    }

    public static void Show(StringBuilder i_Text)
    {
    }
}
