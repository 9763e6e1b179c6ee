using UnityEngine;

/// <summary>
/// Empty component that holds no attribution logic.
/// </summary>
public class AttributionManager : MonoBehaviour
{
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
