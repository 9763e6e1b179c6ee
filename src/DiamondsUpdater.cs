/*
 * Shows the diamond count in a label and keeps it current through DataManager's change event,
 * which it subscribes to on enable and leaves on disable. Jumps other than plus one are counted
 * through with a tween lasting Duration.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class DiamondsUpdater : MonoBehaviour
{
    public Text Text;

    public float Duration = 1f;

    private void OnEnable()
    {
        DataManager.Instance.OnDiamondsValueChanged += onDiamondsValueChanged;
        Text.text = DataManager.Instance.Diamonds.ToString();
    }

    private void OnDisable()
    {
        // The null check lets disabling run when the manager instance is already gone.
        if(DataManager.Instance != null)
        {
            DataManager.Instance.OnDiamondsValueChanged -= onDiamondsValueChanged;
        }
    }

    private void onDiamondsValueChanged(int i_Value)
    {
        // A count still running stops where it is, and the new one starts from there.
        DOTween.Kill(this);
        int lastValue = 0;
        // The previous value is read back from the label, and it stays 0 if the text does not
        // parse.
        int.TryParse(Text.text, out lastValue);
        int currentValue = Mathf.Clamp(i_Value, 0, i_Value);

        // A step of exactly one is set directly, for example 41 to 42, while 41 to 45 is counted.
        if (currentValue - lastValue == 1)
        {
            Text.text = currentValue.ToString();
        }
        else
        {
            
            // The id is this, so the Kill above can find the tween.
            DOTween.To(x => Text.text = ((int)x).ToString(), lastValue, currentValue, Duration).SetId(this);
        }

    }
}
