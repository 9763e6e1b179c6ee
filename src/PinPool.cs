/*
 * Owns the pins of a lane and switches which child model each pin shows. On Start, a saved
 * CurrPinsSelected name is applied through ChoosePin. ChoosePin enables only the child with that
 * exact name under every pin and disables all the others.
 */
using UnityEngine;

public class PinPool : MonoBehaviour
{
    public Pin[] Pins;

    private void Start()
    {
        if (Singleton<DataManager>.Instance.GetString(eDataTypeString.CurrPinsSelected, string.Empty) != string.Empty)
        {
            ChoosePin(Singleton<DataManager>.Instance.GetString(eDataTypeString.CurrPinsSelected, string.Empty));
        }
    }

    [EasyEditor.Inspector(group = "Buttons")]
    public void SetNames()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            // Pins must have at least as many entries as this object has children.
            Pins[i].name = string.Format("Pin-{0}", i + 1);
        }
    }

    public void ChoosePin(string i_ObjectName)
    {
        foreach (var pin in Pins)
        {
            for (int i = 0; i < pin.transform.childCount; i++)
            {
                if (pin.transform.GetChild(i).name == i_ObjectName)
                {
                    pin.transform.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    // A name that matches no child leaves every model under that pin disabled.
                    pin.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
    }

    public void HideAll()
    {
        foreach (var pin in Pins)
        {
            // Null entries are skipped.
            if (pin != null)
            {
                pin.gameObject.SetActive(false);
            }
        }
    }
}
