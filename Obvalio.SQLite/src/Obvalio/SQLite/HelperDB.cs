/*
 * Keeps one SQLite database file under the program directory and wraps the Report, User and NLog
 * data stored in it. Two lazily created static helpers open the same path: HelperSQL for typed
 * model operations and Work for a HelperSQLite connection. The first read of HelperSQL also runs
 * InitModel and InitUser, which register the model types and create or reset the built-in
 * accounts. Report methods build SQL text with single quotes doubled and bind the byte payload as
 * @Data. LoginUser compares an MD5 hex digest with stored users, and LoginUser and SaveNlog append
 * NLog rows.
 */
using Obvalio.Core;
using Obvalio.Core.DataModel;
using System.Data.SQLite;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Obvalio.SQLite
{
    /// <summary>
    /// 数据库帮助
    /// </summary>
    public class HelperDB
    {
        /// <summary>
        /// Both helpers open this one file, so HelperSQL and Work work against the same database.
        /// </summary>
        static string dppath = Service.ProgramDir + "\\Data\\BrilerelDb.db";
        /// <summary>
        /// 桌面程序的帮助程序
        /// </summary>
        private static HelperSQL _HelperSQL;
        public static HelperSQL HelperSQL
        {
            get
            {
                if (_HelperSQL == null)
                {
                    // The field is set before InitModel and InitUser run. Both of them read
                    // HelperSQL again, and finding it already set is what stops that read from
                    // re-entering this initialiser.
                    _HelperSQL = new HelperSQL(dppath);
                    InitModel();
                    InitUser();
                }
                return _HelperSQL;
            }
        }
        static HelperSQLite helper = null;

        public static HelperSQLite Work
        {
            get
            {
                if (helper == null)
                {
                    helper = new HelperSQLite();
                    helper.Connection(dppath);
                }
                return helper;
            }
        }
        static object Insertobj = new object();
        /// <summary>
        /// 初始化数据库模型
        /// </summary>
        public static void InitModel()
        {
            // Each model type is passed with "Id" as its key property name, and this happens
            // before InitUser touches any User rows.
            HelperSQL.InitModel(typeof(User), "Id");
            HelperSQL.InitModel(typeof(CommandNLog), "Id");
            HelperSQL.InitModel(typeof(Report), "Id");
            HelperSQL.InitModel(typeof(NLog), "Id");
            HelperSQL.InitModel(typeof(CANSetting), "Id");
            HelperSQL.InitModel(typeof(MFCTest), "Id");
            HelperSQL.InitModel(typeof(MFCSetting), "Id");
        }
        /// <summary>
        /// 初始化用户信息
        /// </summary>
        public static void InitUser()
        {
            string[] Names = new string[] { "User", "Admin", "Super" };
            // Names and Passs are paired by index, and entry i gets Level i and Id i + 1. So User
            // is level 0 with id 1, Admin is level 1 with id 2, and Super is level 2 with id 3.
            string[] Passs = new string[] { "<USER_PASSWORD>", "<ADMIN_PASSWORD>", "<SUPER_PASSWORD>" };
            System.Security.Cryptography.MD5 md5 = MD5.Create();
            for (var i = 0; i < 3; i++)
            {
                var name = Names[i];
                var count = Work.GetCount("User", " Name =='" + name + "'");
                if (count <= 0)
                {
                    var user = new User() { Id = i + 1, Name = name, Level = i };
                    // The stored value is the MD5 of the text in Encoding.Default, written as
                    // uppercase hex with BitConverter's dashes removed. LoginUser hashes its input
                    // the same way, so the two must change together.
                    user.Password = System.BitConverter.ToString(md5.ComputeHash(System.Text.Encoding.Default.GetBytes(Passs[i]))).Replace("-", "");
                    HelperSQL.Insert<User>(user);
                }
                else
                {
                    // An existing account has its password reset to the configured text on every
                    // first read of HelperSQL. The call passes i + 1, the same value used as Id on
                    // insert.
                    HelperSQL.UpdateField<User>("Password", System.BitConverter.ToString(md5.ComputeHash(System.Text.Encoding.Default.GetBytes(Passs[i]))).Replace("-", ""), $"{i + 1}");
                }
            }
        }

        #region Report操作
        /// <summary>
        /// 添加报告记录
        /// </summary>
        /// <param name="orderno"></param>
        /// <param name="data"></param>
        /// <param name="parameter"></param>
        /// <param name="results"></param>
        /// <returns></returns>
        public static int AddReport(int orderno, byte[] data, string parameter, string results)
        {
            // The new ID is the current maximum plus one, so -1 from GetMaxID gives 0, the same
            // result AddGetReport reaches.
            var maxid = HelperSQL.GetMaxID<Report>();
            // Each ' in a text value is doubled so the value stays inside its quoted literal, and
            // a null becomes an empty literal. Service.LoginUser must be a User here or the Name
            // lookup throws.
            var Sql = string.Format("insert into Report (ID,Parameter,Results,UserName,Data,OrderNo) values('{0}','{1}','{2}','{3}',@Data,'{4}')", maxid + 1, parameter?.Replace("'", "''"), results?.Replace("'", "''"), (Service.LoginUser as User).Name?.Replace("'", "''"), orderno);
            // The bytes are bound as a binary parameter rather than formatted into the SQL text.
            SQLiteParameter parameter1 = new SQLiteParameter("@Data", System.Data.DbType.Binary)
            {
                Value = data
            };
            SQLiteParameter[] pars = { parameter1 };
            return HelperSQL.SQLite.ExecuteSql(Sql, pars);
        }
        /// <summary>
        /// 添加并获取报告记录
        /// </summary>
        /// <param name="orderno"></param>
        /// <param name="data"></param>
        /// <param name="parameter"></param>
        /// <param name="results"></param>
        public static Report AddGetReport(int orderno, byte[] data, string parameter, string results)
        {

            var maxid = HelperSQL.GetMaxID<Report>();
            if (maxid == -1) maxid = 0;
            else
                maxid = maxid + 1;
            var Sql = string.Format("insert into Report (ID,Parameter,Results,UserName,Data,OrderNo) values('{0}','{1}','{2}','{3}',@Data,'{4}')", maxid, parameter?.Replace("'", "''"), results?.Replace("'", "''"), (Service.LoginUser as User).Name?.Replace("'", "''"), orderno);
            SQLiteParameter parameter1 = new SQLiteParameter("@Data", System.Data.DbType.Binary)
            {
                Value = data
            };
            SQLiteParameter[] pars = { parameter1 };
            HelperSQL.SQLite.ExecuteSql(Sql, pars);
            // The row is read back by the ID just written, so the caller gets the Report as it was
            // stored.
            var report = HelperSQL.GetSingle<Report>($" ID ='{maxid}'");
            return report;
        }
        /// <summary>
        /// 更新报告记录
        /// </summary>
        /// <param name="report"></param>
        public static void UpdateReport(Report report)
        {
            // Only Parameter, Results and Data change; UserName and OrderNo keep their inserted
            // values.
            var Sql = string.Format("update  Report set Parameter='{0}',Results='{1}',Data=@Data where ID='{2}' ;", report.Parameter?.Replace("'", "''"), report.Results?.Replace("'", "''"), report.Id);
            SQLiteParameter parameter1 = new SQLiteParameter("@Data", System.Data.DbType.Binary)
            {
                Value = report.Data
            };
            SQLiteParameter[] pars = { parameter1 };
            HelperSQL.SQLite.ExecuteSql(Sql, pars);
        }
        /// <summary>
        /// 环境报告的数据
        /// </summary>
        public static System.Collections.Generic.List<Report> GetReports()
        {
            System.Collections.Generic.List<Report> Reports = null;
            // The condition sorts by ID descending, and IDs are handed out as maximum plus one, so
            // the newest reports come first; 10 and 0 are the other arguments.
            Reports = HelperSQL.GetPageData<Report>(10, 0, " 1=1 order by ID desc ");
            if (Work != null)
            {
            }
            return Reports;
        }
        #endregion
        /// <summary>
        /// 登陆用户
        /// </summary>
        /// <param name="name"></param>
        /// <param name="pass"></param>
        /// <returns></returns>
        public static BaseResponse LoginUser(string name, string pass)
        {
            var baseResponse = new BaseResponse();
            try
            {
                System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
                // The hash uses the same encoding and hex form as InitUser, so a password typed at
                // login matches the row seeded from the same text.
                var res = System.BitConverter.ToString(md5.ComputeHash(System.Text.Encoding.Default.GetBytes(pass))).Replace("-", "");
                var user = HelperSQL.GetSingle<User>("Name ='" + name?.Replace("'", "''") + "' And Password = '" + res + "'");
                if (user != null)
                {
                    baseResponse.Result = user;
                    baseResponse.ISuccess = true;
                    // The log's User field comes from Service.LoginUser, which this method does
                    // not set, so the entry records whoever was logged in before this call.
                    SaveNlog("Login", name + " Login in success.");
                }
                else
                {
                    // On a failed match ISuccess is not set here; only Message is filled.
                    baseResponse.Message = name + " Login in fail.";
                    SaveNlog("Login", name + " Login in fail.");
                }
            }
            catch(System.Exception ex)
            {
                baseResponse.ISuccess = false;
                baseResponse.Message = ex.Message;
                SaveNlog("Login", name + " Login error " + ex.Message + ".");
            }
            return baseResponse;
        }
        /// <summary>
        /// 保存记录
        /// </summary>
        public static void SaveNlog(string datatype, string msg)
        {
            try
            {
                User user = Service.LoginUser as User;
                NLog nLog = new NLog() { DType = datatype,User=user?.Name,Msg=msg,InTime=System.DateTime.Now};
                // Unlike the Report methods, the ID falls back to 1 whenever the maximum is not
                // positive: 41 gives 42, while 0 or -1 gives 1.
                var maxid = HelperSQL.GetMaxID<NLog>();
                if (maxid > 0) maxid = maxid + 1;
                else maxid = 1;
                nLog.Id = maxid;
                HelperSQL.Insert<NLog>(nLog);
            }
            catch (System.Exception ex)
            {
                // A failure is shown through DisplayException instead of thrown, so a logging
                // error does not reach LoginUser or any other caller.
                DuiHelpers.DuiHelperMessage.DisplayException(ex);
            }
        }
    }
}
