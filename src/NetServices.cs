using LorriRel.Shared;


namespace LorriRel
{
    /// <summary>
    /// Event handling delegate
    /// </summary>
    public delegate void LogEventHandler(object sender, LogEventArgs e);

    /// <summary>
    /// Event handling delegate
    /// </summary>
    public delegate void OpEventHandler(object sender, OpEventArgs e);
}
