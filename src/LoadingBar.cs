using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LoadingBar : MonoBehaviour
{
    public Slider slider;
    public TextMeshProUGUI displayText;
    float currentValue;
    public float CurrentValue
    {
        get { return currentValue; }
        // The text shows the slider's clamped value, so 0.3333 displays "33.33%".
        set { currentValue = value; slider.value = currentValue; displayText.text = (slider.value * 100).ToString("0.00") + "%"; }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Do this explicitly, cause slider defaults to 50%
        CurrentValue = 0;
    }
}
