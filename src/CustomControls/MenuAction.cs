namespace CustomControls
{
    /// <summary>
    /// Action reported for a picked button menu entry
    /// </summary>
    public enum MenuAction
    {
        Select,
        Edit,
        Delete
    }
}
