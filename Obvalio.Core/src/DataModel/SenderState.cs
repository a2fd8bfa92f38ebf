/*
 * Defines five named states with implicit integer values zero through four, in declared order.
 */
namespace Obvalio.Core.DataModel
{
    public enum SenderState
    {
        /// <summary>
        /// Value zero, so it is the enum's default.
        /// </summary>
        未发送,
        已发送,
        已成功,
        已超时,
        发送失败,
    }
}
