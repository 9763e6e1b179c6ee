/*
 * Asset describing an item: its sprite, cost, name, lane trajectory colour and the eDataTypeString
 * key it is stored under.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Create Item")]
public class Item : ScriptableObject
{
    #region Inspector Fields
    public Sprite Sprite;
    public int Cost;
    public string ObjectName;
    [Tooltip("Only used on Lanes to make sure the Dots are visible")]
    public Color TrajectoryColor;
    public eDataTypeString DataType;
    #endregion
}
