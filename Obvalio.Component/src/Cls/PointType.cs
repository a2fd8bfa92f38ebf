/*
 * Three point kinds; an unassigned value of this type is Line, the first member, with value zero.
 */
namespace Obvalio.Component.Cls
{
	public enum PointType
	{
		Line,
		Label,
		Point
	}
}
