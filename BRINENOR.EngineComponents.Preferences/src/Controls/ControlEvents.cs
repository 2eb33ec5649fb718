/*
 * Declares the handler signatures for the preference controls' change events, one per control
 * kind, each taking the sender and its matching event-arguments type.
 */
using BRINENOR.EngineComponents.Preferences.Arguments;

namespace BRINENOR.EngineComponents.Preferences.Controls
{
    public delegate void ColorChangedHandler(object sender, ColorPickerOptionEventArgs eventArgs);
    public delegate void NumberChangedHandler(object sender, NumberPickerOptionEventArgs eventArgs);
    public delegate void SelectedValueChangedHandler(object sender, ComboBoxOptionEventArgs eventArgs);
    public delegate void ValueChangedHandler(object sender, CheckOptionEventArgs eventArgs);
}
