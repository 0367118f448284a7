/// <summary>
/// Label helpers called on the label itself: label.SetupText(text) as GUIModule.SetupText does it.
/// </summary>
public static class UILabelExtensions
{
    public static void SetupText(this UILabel label, string text)
    {
        GUIModule.SetupText(label, text);
    }
}
