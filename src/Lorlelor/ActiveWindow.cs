namespace Lorlelor
{
    /// <summary>
    /// The editor open in the main window's document area. None is 0, the value of an
    /// unassigned field and the reset value after a panel closes.
    /// </summary>
    public enum ActiveWindow
    {
        None,
        Scene,
        Customer,
        House,
        Rule,
        DataBlock,
        PrintTemplate,
        Show,
        Music,
        Sound,
        Window,
        RollSpeed,
        Column,
        Pipeline,
        Winner
    }
}
