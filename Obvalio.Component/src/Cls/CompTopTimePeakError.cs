/*
 * Four named options with underlying values zero through three in declaration order, so
 * HalfPeakWidth is the default.
 */
namespace Obvalio.Component.Cls
{
	public enum CompTopTimePeakError
	{
		HalfPeakWidth,
		PeakWidth,
		PeakBottom,
		FixdValue
	}
}
