/*
 * Two drawing choices: DrawAll has underlying value zero and Increment has one.
 */
namespace Obvalio.Component.Cls
{
	public enum DrawType
	{
		DrawAll,
		Increment
	}
}
