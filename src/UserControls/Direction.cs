namespace MefBasic.UserControls
{
    /// <summary>
    /// The direction in which a CollapsibleContainer expands.
    /// </summary>
    public enum Direction
    {
        LeftToRight,
        RightToLeft,
        TopToBottom,
        BottomToTop
    }
}
