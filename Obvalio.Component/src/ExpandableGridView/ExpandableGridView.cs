/*
 * Declares four event handler delegate signatures, one each for collapsed, collapsing, expanded
 * and expanding, each taking a sender and its own event-args type.
 */
namespace ExpandableGridView
{
	public delegate void CollapsedEventHandler(object sender, CollapsedEventArgs e);
	public delegate void CollapsingEventHandler(object sender, CollapsingEventArgs e);
	public delegate void ExpandedEventHandler(object sender, ExpandedEventArgs e);
	public delegate void ExpandingEventHandler(object sender, ExpandingEventArgs e);
}
