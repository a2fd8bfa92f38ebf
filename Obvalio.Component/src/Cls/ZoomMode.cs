/*
 * Two zoom choices; an unset field of this type reads as EqualScale.
 */
namespace Obvalio.Component.Cls
{
	public enum ZoomMode
	{
		EqualScale,
		ExtendedScale
	}
}
