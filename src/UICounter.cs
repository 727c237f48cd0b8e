/*
 * Integer counter label bounded by the minimum and maximum from Setup. Every change goes through
 * UpdateView, which raises valueChangedEvent and then refreshes the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICounter: MonoBehaviour
{

    [SerializeField]
    private Text counterLabel;

    private int minValue;
    private int maxValue;

    private int counterValue;

    public event System.Action<int> valueChangedEvent;

    private void OnAdd()
    {
        // At a bound the value stays put, but UpdateView still runs, so listeners are told the
        // unchanged value.
        if (counterValue < maxValue)
        {
            counterValue++;
        }
        UpdateView();
        AudioController.Play("Open");
    }

    public void SetValue(int val)
    {
        // Clamps into range, so 12 with range 0 to 10 becomes 10; before Setup both bounds are 0
        // and every value clamps to 0.
        counterValue = Mathf.Clamp(val, minValue, maxValue);
        UpdateView();
    }

    public void Setup(int min, int max)
    {
        minValue = min;
        maxValue = max;
    }

    public void Reset()
    {
        counterValue = minValue;
        UpdateView();
    }

    private void OnRemove()
    {
        if (counterValue > minValue)
        {
            counterValue--;
        }

        AudioController.Play("Open");
        UpdateView();
    }

    private void UpdateView()
    {
        if (valueChangedEvent != null)
        {
            valueChangedEvent(counterValue);
        }
        counterLabel.text = counterValue.ToString();
    }
}
