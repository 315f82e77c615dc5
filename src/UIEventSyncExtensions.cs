/*
 * Sets a slider, toggle or input field without calling its listeners, by swapping in a shared
 * empty event while the value is written and then putting the original event back.
 */
using UnityEngine.UI;

public static class UIEventSyncExtensions
{
    private static Slider.SliderEvent emptySliderEvent = new Slider.SliderEvent();

    public static void SetValue(this Slider instance, float value)
    {
        var oldMethod = instance.onValueChanged;
        // Because the original event object is restored, its listeners remain; a volume slider set
        // to 0.5 this way moves without running its handler.
        instance.onValueChanged = emptySliderEvent;
        instance.value = value;
        instance.onValueChanged = oldMethod;
    }

    private static Toggle.ToggleEvent emptyToggleEvent = new Toggle.ToggleEvent();

    public static void SetValue(this Toggle instance, bool value)
    {
        var oldMethod = instance.onValueChanged;
        instance.onValueChanged = emptyToggleEvent;
        instance.isOn = value;
        instance.onValueChanged = oldMethod;
    }

    private static InputField.OnChangeEvent emptyInputFieldEvent = new InputField.OnChangeEvent();

    public static void SetValue(this InputField instance, string value)
    {
        var oldMethod = instance.onValueChanged;
        instance.onValueChanged = emptyInputFieldEvent;
        instance.text = value;
        instance.onValueChanged = oldMethod;
    }
}
