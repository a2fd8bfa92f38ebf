/*
 * Three send states in the order Unsent, Sending, SendSucess, so an unset value reads as Unsent.
 */
namespace Obvalio.Component.UploadData
{
	public enum SendModleEnum
	{
		Unsent,
		Sending,
		SendSucess
	}
}
