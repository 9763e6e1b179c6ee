using UnityEngine;

/// <summary>
/// Holds no behaviour; the object acts only as a marker.
/// </summary>
public class PinPosition : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
