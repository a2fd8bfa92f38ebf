/*
 * Two form size states; the default value is NORMAL, which is zero, and MAX is one.
 */
namespace Obvalio.Component.Frm
{
	public enum FormSize
	{
		NORMAL,
		MAX
	}
}
