/*
 * Keeps one active lane object for each of the current, next and gift games, picked by child name
 * under each lane parent, and passes the matching dots color to TrajectoryDesigner. Start restores
 * the saved lane name and color from DataManager.
 */
using UnityEngine;

public class LanesManager : Singleton<LanesManager>
{
    public Transform CurrGameLanesParent;
    public Transform CurrGameActiveLane;

    public Transform NextGameLanesParent;
    public Transform NextGameActiveLane;

    public Transform GiftGameLanesParent;
    public Transform GiftGameActiveLane;

    private Color m_DummyColor;

    void Start()
    {
        // Restores only when a lane name was saved; the color is stored without its leading '#'.
        if (Singleton<DataManager>.Instance.GetString(eDataTypeString.CurrLanesSelected, string.Empty) != string.Empty)
        {
            ColorUtility.TryParseHtmlString("#" + Singleton<DataManager>.Instance.GetString(eDataTypeString.CurrDotsColor, string.Empty), out m_DummyColor);
            ChooseLane(Singleton<DataManager>.Instance.GetString(eDataTypeString.CurrLanesSelected, string.Empty), m_DummyColor);
        }
    }

    public void ChooseLane(string i_ObjectName, Color i_Color)
    {
        // Old lanes are turned off first. If a name matches no child, the previous lane stays
        // selected and is turned back on below.
        CurrGameActiveLane.gameObject.SetActive(false);
        NextGameActiveLane.gameObject.SetActive(false);
        GiftGameActiveLane.gameObject.SetActive(false);

        for (int i = 0; i < CurrGameLanesParent.childCount; i++)
        {
            // The first child whose name matches exactly, case included, becomes the active lane.
            if (CurrGameLanesParent.GetChild(i).name == i_ObjectName)
            {
                CurrGameActiveLane = CurrGameLanesParent.GetChild(i);
                break;
            }
        }
        for (int i = 0; i < NextGameLanesParent.childCount; i++)
        {
            if (NextGameLanesParent.GetChild(i).name == i_ObjectName)
            {
                NextGameActiveLane = NextGameLanesParent.GetChild(i);
                break;
            }
        }
        for (int i = 0; i < GiftGameLanesParent.childCount; i++)
        {
            if (GiftGameLanesParent.GetChild(i).name == i_ObjectName)
            {
                GiftGameActiveLane = GiftGameLanesParent.GetChild(i);
                break;
            }
        }


        CurrGameActiveLane.gameObject.SetActive(true);
        NextGameActiveLane.gameObject.SetActive(true);
        GiftGameActiveLane.gameObject.SetActive(true);

        Singleton<TrajectoryDesigner>.Instance.SetDotsColor(i_Color);
    }
    
    /// <summary>
    /// i_Lane is passed by value, so choosing a new lane here does not change the caller's field.
    /// </summary>
    public void ChooseLane(Transform i_Lane, Transform i_LaneParent, string i_ObjectName, Color i_Color)
    {
        i_Lane.gameObject.SetActive(false);

        // Matches by name among CurrGameLanesParent's children but takes the child at the same
        // index from i_LaneParent. Each non-matching child is turned off, and with no break the
        // last match wins.
        for (int i = 0; i < CurrGameLanesParent.childCount; i++)
        {
            if (CurrGameLanesParent.GetChild(i).name == i_ObjectName)
            {
                i_Lane = i_LaneParent.GetChild(i);
            }
            else
            {
                i_LaneParent.GetChild(i).gameObject.SetActive(false);
            }
        }

        // If no name matched, the original i_Lane is turned back on.
        i_Lane.gameObject.SetActive(true);

        Singleton<TrajectoryDesigner>.Instance.SetDotsColor(i_Color);
    }
}
