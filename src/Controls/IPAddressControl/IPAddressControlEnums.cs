namespace LorriRel.Controls.IPAddressControl
{
    /// <summary>
    /// The control action for moving between the fields of the IP address control.
    /// </summary>
    internal enum Action
    {
        None,
        Trim,
        Home,
        End
    }

    internal enum Direction
    {
        Forward,
        Reverse
    }

    internal enum Selection
    {
        None,
        All
    }
}
