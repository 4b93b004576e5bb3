namespace TorleTec.Helper
{
    /// <summary>
    /// The main window keeps a list of these that it only clears; no member is read.
    /// </summary>
    public class ScriptDisplay
    {
    }
}
