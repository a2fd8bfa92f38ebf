/*
 * Identifies which mouse button is involved, with None for no button.
 */
namespace ChromatogramComponent
{
    internal enum EmMouseBtn
    {
        None,
        LeftBtn,
        MiddleBtn,
        RightBtn
    }
}
