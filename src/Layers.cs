/// <summary>
/// Holds layer names as string constants, so code that looks a layer up by name can use these
/// instead of literals.
/// </summary>
public class Layers
{
    public const string Default = "Default";
    public const string TransparentFX = "TransparentFX";
    public const string Ignore_Raycast = "Ignore Raycast";
    public const string Water = "Water";
    public const string UI = "UI";
    public const string _2D_UI = "2D UI";
    public const string _3D_UI = "3D UI";
    public const string SubCamera = "SubCamera";
    public const string CameraEffectOnly = "CameraEffectOnly";
}
