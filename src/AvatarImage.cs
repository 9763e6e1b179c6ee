/*
 * Holds one sprite as an asset, saves that sprite's name through the data manager whenever it is
 * set, and then raises OnImageChanged for listeners.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Create AvatarImage")]
public class AvatarImage : ScriptableObject
{
    [EasyEditor.ReadOnly]
    public Sprite Sprite;

    // Events
    public Action OnImageChanged;

    // Functions
    public void SetSprite(Sprite i_Sprite) 
	{
        Sprite = i_Sprite;
        // Requires a non-null sprite, because its name is read here before the change event is
        // raised.
        Singleton<DataManager>.Instance.SaveString (eDataTypeString.AvatarName, Sprite.name);

        OnImageChanged.InvokeSafe();
    }

    public Sprite GetImage ()
    {
        return Sprite;
    }

    public Sprite GetSprite()
    {
        Sprite result = null;

        // UnityEngine.Object equality operator checks its null or has 'destroyed' flag raised
        if(Sprite != null)
        {
            result = Sprite;
        }

        return result;
    }
}
