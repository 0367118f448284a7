/// <summary>
/// Placement of a message window's buttons, passed where MessageWindow.OpenByResources takes its
/// error number: Center is the plain window with no error code (-1), buttons centred.
/// </summary>
public static class WindowsButtonLocationEnum
{
    public const int Center = -1;
}
