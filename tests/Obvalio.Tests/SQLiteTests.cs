/*
 * Tests the SQLite layer on database files under Service.ProgramDir\Data. Each CommunicationLog
 * test deletes and recreates its own file through StartLog, then reads it back through a separate
 * HelperSQLite connection. The HelperDB tests share one BrilerelDb.db, which FreshBrilerelDb
 * rebuilds once per process. Their ids start counting from that single reset. Log writes are read
 * back by polling with WaitFor.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Obvalio.Core;
using Obvalio.Core.DataModel;
using Obvalio.SQLite;
using Xunit;

namespace Obvalio.Tests
{
    /// <summary>
    /// The database layer on the program's own files under Service.ProgramDir\Data.
    /// HelperDB is static, so its tests start once from a missing BrilerelDb.db.
    /// </summary>
    public class SQLiteTests
    {
        /// <summary>
        /// Every HelperDB test reads Value first, so the file is deleted and the model built once,
        /// before any of them touches the static HelperDB.
        /// </summary>
        internal static readonly Lazy<bool> FreshBrilerelDb = new Lazy<bool>(() =>
        {
            File.Delete(Path.Combine(Service.ProgramDir, "Data", "BrilerelDb.db"));
            HelperDB.InitModel();
            return true;
        });

        /// <summary>
        /// The name of today's table, as the log itself names it.
        /// </summary>
        static string Today => "NL" + DateTime.Now.ToString("yyyyMMdd");

        static HelperSQLite Open(string name)
        {
            var helper = new HelperSQLite();
            // A false result from Connection fails the test here rather than at the first query.
            Assert.True(helper.Connection(Service.ProgramDir + "\\Data\\" + name));
            return helper;
        }

        static CommunicationLog StartLog(string name)
        {
            // Deleting the file makes Init build it and today's table from nothing.
            File.Delete(Path.Combine(Service.ProgramDir, "Data", name));
            var log = new CommunicationLog();
            log.Init(Service.ProgramDir + "\\Data\\" + name, Today);
            return log;
        }

        [Fact]
        public void CommunicationLogWritesTheDayTableInOneFlush()
        {
            CommunicationLog log = StartLog("NLogTest.db");
            Assert.True(log.ExistTable(Today));

            byte[] frame = { 0x55, 0x01, 0x06, 0x20, 0x01, 0xAA };
            // The frame is bound as the @Data blob parameter; the next statement carries no
            // parameters.
            log.AddSQL("insert into " + Today + " (DType,Data,Msg,User,InTime) values ('R',@Data,'','0','" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "') ", "@Data", frame);
            log.AddSQL("insert into " + Today + " (DType,Msg) values ('S','plain')");
            for (int i = 0; i < 99; i++)
                log.AddMsg("E", "it's " + i);

            HelperSQLite db = Open("NLogTest.db");
            ProtocolTests.WaitFor(() => db.GetCount(Today, null) == 101);
            Assert.Equal(frame, db.ExecuteTable("select Data from " + Today + " where DType='R'").Rows[0][0]);
            Assert.Equal(99, db.GetCount(Today, "DType='E' and User='0'"));
            // The highest Id is the last message queued, so rows keep their queue order.
            Assert.Equal("it's 98", db.GetSingle("select Msg from " + Today + " order by Id desc limit 1"));
        }

        [Fact]
        public void CommunicationLogDeleteExpireDropsOnlyOldDayTables()
        {
            CommunicationLog log = StartLog("NLogExpire.db");
            HelperSQLite db = Open("NLogExpire.db");
            // Ages 10 and 3 days, against the limit of 5 passed below.
            string old = "NL" + DateTime.Now.AddDays(-10).ToString("yyyyMMdd");
            string recent = "NL" + DateTime.Now.AddDays(-3).ToString("yyyyMMdd");
            // A table not named by day, which must survive the cleanup.
            db.ExecuteNonQuery("create table CommandNLog (Id INTEGER)");
            Assert.True(log.CreateTable(old));
            Assert.True(log.CreateTable(recent));

            // The call returns before the drop is done, so the test waits for the old table to go.
            // It then pauses 500 ms, so a late drop of the other tables would still show.
            Assert.True(log.DeleteExpire(5, false));
            ProtocolTests.WaitFor(() => !db.ExistsTable(old));
            Thread.Sleep(500);
            Assert.True(db.ExistsTable(recent));
            Assert.True(db.ExistsTable(Today));
            Assert.True(db.ExistsTable("CommandNLog"));
        }

        [Fact]
        public void CommunicationLogUpdatesMigratesAndFindsTheColumnsOfATable()
        {
            CommunicationLog log = StartLog("NLogTable.db");
            HelperSQLite db = Open("NLogTable.db");
            const string create = "create table Users (uid INTEGER PRIMARY KEY, username TEXT, userpass TEXT)";
            db.ExecuteNonQuery(create);
            db.ExecuteNonQuery("insert into Users values (2, 'a', 'b')");
            // Values go in as username, userpass, then the uid that picks the row; 1 row changes.
            Assert.Equal(1, log.Update("Users", new object[] { "it's", "pass", 2 }));
            Assert.Equal("it's", db.GetSingle("select username from Users where uid=2"));
            // Returns 1 when the column exists and 0 when it does not.
            Assert.Equal(1, log.SelectExistFiledName("Users", "userpass"));
            Assert.Equal(0, log.SelectExistFiledName("Users", "nofield"));

            File.Delete(Path.Combine(Service.ProgramDir, "Data", "NLogOld.db"));
            HelperSQLite old = Open("NLogOld.db");
            old.ExecuteNonQuery(create);
            old.ExecuteNonQuery("insert into Users values (7, 'c', 'd')");
            // Copies the Users rows of the second file into the log's database, so uid 7 appears
            // beside uid 2.
            Assert.True(log.MigrateData("Users", Service.ProgramDir + "\\Data\\NLogOld.db"));
            Assert.Equal("c", db.GetSingle("select username from Users where uid=7"));
        }

        [Fact]
        public void HelperDBLogsUsersIn()
        {
            Assert.True(FreshBrilerelDb.Value);
            // the tables come from Data\BrilerelDb.sql, the three users from InitUser
            Assert.Equal(3, HelperDB.HelperSQL.GetCount<User>());
            HelperDB.InitUser();
            Assert.Equal(3, HelperDB.HelperSQL.GetCount<User>());

            // A failed login returns no Result but still writes a Login row.
            BaseResponse wrong = HelperDB.LoginUser("Admin", "wrong");
            Assert.False(wrong.ISuccess);
            Assert.Null(wrong.Result);

            BaseResponse right = HelperDB.LoginUser("Admin", "<ADMIN_PASSWORD>");
            Assert.True(right.ISuccess);
            var admin = (User)right.Result;
            Assert.Equal(2, admin.Id);
            Assert.Equal(1, admin.Level);

            // SaveNlog takes the user name from Service.LoginUser, so it is set only around the
            // call.
            Service.LoginUser = admin;
            HelperDB.SaveNlog("Test", "it's saved");
            Service.LoginUser = null;
            var logs = HelperDB.HelperSQL.GetAll<NLog>(" DType in ('Login','Test') order by Id");
            Assert.Equal(new[] { "Admin Login in fail.", "Admin Login in success.", "it's saved" }, logs.Select(o => o.Msg));
            // Ids 1, 2, 3 hold only while no other test writes Login or Test rows after the reset.
            Assert.Equal(new[] { 1, 2, 3 }, logs.Select(o => o.Id));
            Assert.Equal("Admin", logs[2].User);
        }

        [Fact]
        public void HelperDBKeepsReports()
        {
            Assert.True(FreshBrilerelDb.Value);
            Service.LoginUser = new User { Name = "Super" };
            try
            {
                // Both parameter and results may contain an apostrophe.
                Assert.Equal(1, HelperDB.AddReport(7, new byte[] { 1, 2 }, "p'1", "r1"));
                Report report = HelperDB.AddGetReport(8, new byte[] { 3 }, "p2", "r2");
                Assert.Equal(1, report.Id);
                Assert.Equal(8, report.OrderNo);
                Assert.Equal("Super", report.UserName);

                report.Results = "r2'";
                report.Data = new byte[] { 4, 5, 6 };
                HelperDB.UpdateReport(report);

                var reports = HelperDB.GetReports();
                // Newest first: the AddGetReport row with Id 1, then the AddReport row with Id 0.
                Assert.Equal(new[] { 1, 0 }, reports.Select(o => o.Id));
                Assert.Equal("r2'", reports[0].Results);
                Assert.Equal(new byte[] { 4, 5, 6 }, reports[0].Data);
                Assert.Equal("p'1", reports[1].Parameter);
                Assert.Equal(new byte[] { 1, 2 }, reports[1].Data);
            }
            finally
            {
                Service.LoginUser = null;
            }
        }

        [Fact]
        public void HelperSQLStoresRowsOfAModel()
        {
            Assert.True(FreshBrilerelDb.Value);
            HelperSQL sql = HelperDB.HelperSQL;
            // Milliseconds are included to check that the timestamp keeps its full precision.
            var when = new DateTime(2024, 5, 6, 7, 8, 9, 123);
            for (int i = 1; i <= 3; i++)
                Assert.Equal(1, sql.Insert<MFCSetting>(new MFCSetting { Modules = "N'" + i, CANID = i, SegmentNO = 8, A = 1.5f * i, InTime = when }));
            Assert.Equal(3, sql.GetCount<MFCSetting>());
            // With three inserts into the fresh table, the highest Id is 3.
            Assert.Equal(3, sql.GetMaxID<MFCSetting>());
            Assert.Equal(1, sql.SelectExistFiledColumn("MFCSetting", "CANID"));
            Assert.Equal(0, sql.SelectExistFiledColumn("MFCSetting", "Nope"));

            MFCSetting second = sql.GetSingleByID<MFCSetting>(2);
            Assert.Equal("N'2", second.Modules);
            // A was stored as 1.5 × 2 = 3.
            Assert.Equal(3f, second.A);
            Assert.Equal(8, second.SegmentNO);
            Assert.Equal(when, second.InTime);

            second.C = 0.25f;
            second.Modules = "N3608";
            // Update matches the row by its Id.
            Assert.Equal(1, sql.Update<MFCSetting>(second));
            Assert.Equal(0.25f, sql.GetSingle<MFCSetting>(" Modules='N3608'").C);
            second.C = 0.5f;
            // This overload takes the values in GetModelPropertyInfo order.
            Assert.Equal(1, sql.Update(typeof(MFCSetting), sql.GetModelPropertyInfo(typeof(MFCSetting)).Select(p => p.GetValue(second)).ToArray()));
            Assert.Equal(0.5f, sql.GetSingle<MFCSetting>(" Modules='N3608'").C);

            Assert.Equal(1, sql.DeleteByID<MFCSetting>(2));
            Assert.Null(sql.GetSingleByID<MFCSetting>(2));
            // With rows 1 and 3 left, two rows in descending order give 3, then 1.
            Assert.Equal(new[] { 3, 1 }, sql.GetPageData<MFCSetting>(2, 0, " 1=1 order by Id desc ").Select(o => o.Id));
            // Deletes by a where clause, leaving only row 1.
            Assert.Equal(1, sql.Delete<MFCSetting>("CANID=3"));
            Assert.Equal(1, sql.GetCount<MFCSetting>());
        }
    }
}
