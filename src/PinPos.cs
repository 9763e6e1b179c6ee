/*
 * Stores references to two other PinPos objects and an integer axis value.
 */
using UnityEngine;

public class PinPos : MonoBehaviour
{
    public PinPos MoveDest;
    public PinPos RotatePivot;
    public int RotateAxis = 1;
}
