/*
 * Declares a log set up with a path and table name, taking SQL, messages and expiry deletes.
 */
namespace Obvalio.Core.Interface
{
    public interface ICommunicationLog
    {
        void Init(string path, string tablename);
        void AddSQL(string strsql);
        void AddSQL(string strsql, string field, byte[] bytedata);
        void AddMsg(string DType, string Msg);
        bool DeleteExpire(int DeMonths, bool flag);
    }
}
