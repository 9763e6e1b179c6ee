/*
 * Fills the icon and cost label of every child item view from the item data it points to, and runs
 * from an inspector button.
 */
using UnityEngine;
using UnityEngine.UI;
using EasyEditor;
using DG.Tweening;

public class BallsPinsFlagsInfoUpdater : MonoBehaviour
{
    [Inspector(group = "Buttons")]
    public void SetImagesAndCost()
    {
        // Inactive children are skipped, because no includeInactive flag is passed.
        ItemBehaviour[] l_ItemBehaviours = GetComponentsInChildren<ItemBehaviour>();
        foreach(var l_ItemBehaviour in l_ItemBehaviours)
        {
            l_ItemBehaviour.Icon.sprite = l_ItemBehaviour.Item.Sprite;
            l_ItemBehaviour.CostText.text = l_ItemBehaviour.Item.Cost.ToString();
        }
    }
}
