// Stand-in for the HSV colour picker (HSVPicker, HSVSliderEvent): assigning its colour fires onValueChanged with it,
// as the picker does; sliderR is a slider the scene gives it. It draws nothing.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[Serializable]
public class HSVSliderEvent : UnityEvent<Color> { }

public class HSVPicker : MonoBehaviour
{
    public HSVSliderEvent onValueChanged = new HSVSliderEvent();
    public Slider sliderR;
    Color color = Color.white;

    public Color currentColor
    {
        get => color;
        set
        {
            color = value;
            onValueChanged.Invoke(value);
        }
    }
}
