/*
 * Groups the Level objects that apply to one Min to Max range, with editor buttons to collect,
 * name and shuffle them.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelConfig : MonoBehaviour
{
    public int Min;
    public int Max;

    public List<Level> Levels = new List<Level>();

    [EasyEditor.Inspector(group = "Editor Button")]
    public void RebuildLevels()
    {
        Levels.Clear();
        // Includes inactive Level components anywhere below this object. SetLevelsNames, by
        // contrast, reads direct children only.
        Levels.AddRange(GetComponentsInChildren<Level>(true));
    }

    [EasyEditor.Inspector(group = "Editor Button")]
    public void ShuffleLevel()
    {
        Shuffle();
    }

    [EasyEditor.Inspector(group = "Buttons")]
    public void SetLevelsNames()
    {
        Levels.Clear();

        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).GetComponent<Level>() != null)
            {
                Levels.Add(transform.GetChild(i).GetComponent<Level>());
                // Numbers follow child order among Level children, so the third Level found
                // becomes Level-3.
                Levels[Levels.Count - 1].name = string.Format("Level-{0}",Levels.Count);
            }
        }
    }

    public void Shuffle()
    {
        List<Level> shuffleList = new List<Level>();

        // Each pass draws a random remaining level, so every order is equally likely. Levels is
        // emptied and then replaced by the new list.
        while (Levels.Count > 0)
        {
            var randomIndex = Random.Range(0, Levels.Count);
            shuffleList.Add(Levels[randomIndex]);
            Levels.RemoveAt(randomIndex);
        }

        Levels = shuffleList;
    }

    public bool IsBetween(int i_Value)
    {
        // Both bounds are inclusive: with Min 3 and Max 5, the values 3 to 5 return true.
        return Min <= i_Value && i_Value <= Max;
    }
}
