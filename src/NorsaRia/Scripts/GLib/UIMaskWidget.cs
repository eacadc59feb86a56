namespace NorsaRia.Scripts.GLib
{
    /// <summary>
    /// The guide's dark cover with a hole: anchored to the highlighted object, the hole lets that
    /// object show through.
    /// </summary>
    public class UIMaskWidget : UIWidget
    {
    }
}
