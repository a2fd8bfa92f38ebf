/*
 * Buffers SQL statements for a SQLite log database in memory and writes them in batches from a
 * background loop, keeping one log table per day named NL plus the date in yyyyMMdd form. Init
 * connects the helper, creates the first table, drops expired tables and starts the loop. AddSQL
 * and AddMsg only append to a shared queue under a lock, so nothing reaches the database until the
 * loop flushes it. Once a second the loop checks whether the day has changed; if so it backs up
 * the database, creates that day's table and prunes old ones, then it flushes the queue through
 * one ExecuteSqlTran call once enough time has passed or enough statements are waiting. The other
 * methods run directly against the connection to check tables, update rows and copy rows from
 * another database file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Obvalio.Core;
using Obvalio.Core.Interface;
using System.Data.SQLite;
using System.IO;
using DuiHelpers;

namespace Obvalio.SQLite
{
    /// <summary>
    /// Most members use helperSQLite, which stays null until Init runs with a non-empty path;
    /// DeleteExpire checks for this and returns false.
    /// </summary>
    public class CommunicationLog : ICommunicationLog
    {
        /// <summary>
        /// Guards Allsql: producers append and the flush loop swaps the list while holding it, so
        /// no statement lands in a list that is being written out.
        /// </summary>
        object objlock = new object();
        /// <summary>
        /// 数据源
        /// </summary>
        List<Tuple<string, string, byte[]>> Allsql = new List<Tuple<string, string, byte[]>>();
        /// <summary>
        /// Passes since the last flush; the loop adds one per pass and sets it to zero after a
        /// flush, so a small queue waits about 31 passes.
        /// </summary>
        int count = 0;
        /// <summary>
        /// 数据库路径
        /// </summary>
        string dbpath = null;
        /// <summary>
        /// 是否初始化
        /// </summary>
        bool IsInited = false;
        /// <summary>
        /// SQlite操作助手
        /// </summary>
        HelperSQLite helperSQLite = null;
        /// <summary>
        /// 初始化日志相关 指定表名 数据库目录 / 数据名称
        /// </summary>
        public void Init(string path,string tablename)
        {
            dbpath = path;
            if (!string.IsNullOrEmpty(path))
            {
                // Only the first Init with a non-empty path connects and starts the loop; later
                // calls only replace dbpath.
                if (!IsInited)
                {
                    helperSQLite = new HelperSQLite();
                    helperSQLite.Connection(dbpath);
                    //检查是否存在表 不存在进行创建
                    if (CreateTable(tablename))
                    {
                       // Prunes tables older than day days before the loop starts; the pruning
                       // itself runs on its own task.
                       DeleteExpire(day,false);
                        CurrentDateTableName = tablename;
                        //每1秒写入整理数据的队列
                        Task.Factory.StartNew(() =>
                        {
                            while (true)
                            {
                                // The name is rebuilt from the clock on every pass, so the first
                                // pass after midnight differs from CurrentDateTableName and
                                // triggers the rollover.
                                string chktable =  "NL"+ DateTime.Now.ToString("yyyyMMdd");
                                if (!chktable.Equals(CurrentDateTableName))
                                {
                                    // The backup is taken before the new day's table is created
                                    // and old tables are dropped.
                                    backupDataBase();
                                    CreateTable(chktable);
                                    CurrentDateTableName = chktable;
                                    DeleteExpire(day,false);
                                }
                                // && binds tighter than ||, so a flush happens when more than 30
                                // passes have gone by and something is queued, or when more than
                                // 100 statements are waiting. Example: 5 queued statements are
                                // written on the pass where count reaches 31, while 101 are
                                // written on the next pass whatever count is.
                                if (count > 30 && Allsql.Count > 0 || this.Allsql.Count > 100)
                                {
                                    List<Tuple<string, string, byte[]>> tAllsql = null;
                                    lock (objlock)
                                    {
                                        // Swapping in a new list keeps the lock short: the write
                                        // below works on the taken list while callers append to
                                        // the fresh one.
                                        tAllsql = this.Allsql;
                                        this.Allsql = new List<Tuple<string, string, byte[]>>();
                                    }
                                    int length = tAllsql.Count;
                                    List<string> lites = new List<string>();
                                    List<SQLiteParameter[]> pass = new List<SQLiteParameter[]>();
                                    for (var i = 0; i < length; i++)
                                    {
                                        var tuple = tAllsql[i];
                                        // Item2 is the parameter name used in the SQL text, and
                                        // Item3 is bound under it as Binary; otherwise a null
                                        // entry keeps lites and pass aligned by index.
                                        if (!string.IsNullOrEmpty(tuple.Item2))
                                        {
                                            SQLiteParameter parameter = new SQLiteParameter(tuple.Item2, System.Data.DbType.Binary)
                                            {
                                                Value = tuple.Item3
                                            };
                                            lites.Add(tuple.Item1);
                                            pass.Add(new[] { parameter });
                                        }
                                        else
                                        {
                                            lites.Add(tuple.Item1);
                                            pass.Add(null);
                                        }
                                    }
                                    // Entry i of pass holds the parameters for statement i of
                                    // lites.
                                    helperSQLite.ExecuteSqlTran(lites, pass);
                                    // Reset before the increment below, so the next pass starts
                                    // counting at 1.
                                    count = 0;
                                }
                                count++;
                                System.Threading.Thread.Sleep(1000);
                            }
                        });
                    }
                    // Set even when CreateTable failed, so a failed first Init is not retried by
                    // later calls.
                    IsInited = true;
                }
            }
        }
        /// <summary>
        /// 备份数据库
        /// </summary>
        private void backupDataBase()
        {
            // Backups go to a Backup folder under the program directory, created on first use.
            string Backupdbpath = Path.Combine(Service.ProgramDir, "Backup");
            if (!Directory.Exists(Backupdbpath)) { Directory.CreateDirectory(Backupdbpath); }
            string path = "Data Source =" + Backupdbpath + "\\";
            this.helperSQLite.BackupDB("Nlog.db", path);
        }
        /// <summary>
        /// 添加Sql数据
        /// </summary>
        /// <param name="strsql"></param>
        public  void AddSQL(string strsql) {
            lock (objlock)
            {
                // A null field marks the entry as having no binary parameter when the loop
                // flushes.
                this.Allsql.Add(new Tuple<string, string, byte[]>(strsql, null, null));
            }
        }
        /// <summary>
        /// 添加Sql数据带byte
        /// </summary>
        /// <param name="strsql"></param>
        public void AddSQL(string strsql, string field, byte[] bytedata)
        {
            lock (objlock)
            {
                // field must match the parameter name written in strsql, because the flush loop
                // binds bytedata under that exact name.
                this.Allsql.Add(new Tuple<string, string, byte[]>(strsql, field, bytedata));
            }
        }
        /// <summary>
        /// 添加记录信息
        /// </summary>
        public void AddMsg(string DType, string Msg)
        {
            lock (objlock)
            {
                // Values are embedded as literals with each single quote doubled, SQLite's escape,
                // and a null DType or Msg becomes an empty string. The table name comes from the
                // clock at enqueue time, User is always '0', and InTime carries milliseconds
                // instead of the column default.
                string Addsql = "insert into NL" + DateTime.Now.ToString("yyyyMMdd") + " (DType,Msg,User,InTime) values ('"+ DType?.Replace("'", "''") + "','"+ Msg?.Replace("'", "''") + "','0','" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "') ";
                this.Allsql.Add(new Tuple<string, string, byte[]>(Addsql, null, null));
            }
        }
        /// <summary>
        /// 创建表
        /// </summary>
        public bool CreateTable(string tablename)
        {
            try
            {
                DuiHelperFile.CheckAndCreatePath(dbpath);
                if (!File.Exists(dbpath))
                {
                    // File.Create returns an open stream, and disposing it at once leaves an empty
                    // file for SQLite to open.
                    File.Create(dbpath).Dispose();
                }
                
                // IF NOT EXISTS makes repeated calls for the same name harmless, as the daily
                // rollover needs; InTime defaults to local time.
                string chktablestr = "CREATE TABLE IF NOT EXISTS '"+ tablename + "'( 'Id' INTEGER NOT NULL CONSTRAINT PK_" + tablename + " PRIMARY KEY AUTOINCREMENT, 'DType' NVARCHAR(100), 'Data' BLOB, 'User' NVARCHAR(100),  'InTime' DATETIME NOT NULL DEFAULT (datetime('now', 'localtime')), 'Msg' TEXT );";
                int rus = helperSQLite.ExecuteNonQuery(chktablestr);
                if (rus < 0)
                    DuiHelperLog.WriteLog("表已经存在", LogType.Info);
                else
                    DuiHelperLog.WriteLog("表创建成功", LogType.Info);
                return true;
            }
            catch (Exception e)
            {
                // Any exception is logged and turned into false, which keeps Init from starting
                // the loop.
                DuiHelperLog.WriteLog("表创建失败", LogType.Info);
                DuiHelperLog.WriteErrorLog(e, LogType.Error);
                return false;
            }
        }
        string CurrentDateTableName = null;
        /// <summary>
        /// Retention used by Init and the rollover; both pass false, so it counts days.
        /// </summary>
        int day = 7;
        /// <summary>
        ///  删除指定日期之前的数据
        /// </summary>
        /// <param name="num">天数或月数</param>
        /// <param name="flag">true按月计算，false按天计算</param>
        public bool DeleteExpire(int num,bool flag)
        {
            try
            {
                DateTime date = DateTime.Now;
                // Example: num = 7 with flag false moves the cutoff seven days back, while flag
                // true with num = 1 moves it one month back.
                if (flag) date = date.AddMonths(-num);
                else date = date.AddDays(-num);
                if (helperSQLite != null)
                {
                    Task.Factory.StartNew(() =>
                    {
                        
                        // Names compare as text, which follows date order because yyyyMMdd is
                        // fixed width and zero padded, and <= also drops the cutoff day's table.
                        // With num = 7, today's table and the six before it are kept.
                        string sq = string.Format("Select name FROM sqlite_master Where NAME like 'NL%' and NAME <= 'NL{0:yyyyMMdd}'", date);
                        var dtable =helperSQLite.ExecuteReaderToList(sq, "name");
                        foreach (var item in dtable)
                        {
                            string sqldel = " drop table " + item;
                            helperSQLite.ExecuteNonQuery(sqldel);
                        }
                        helperSQLite.ExecuteZip();
                    }).ContinueWith((t) =>
                    {
                        // ContinueWith without options runs whether the task completed or faulted,
                        // so this message is logged either way.
                        DuiHelperLog.WriteLog(string.Format("已删除{0}之前的数据", date), LogType.Info);
                    });
                    // true means the deletion was scheduled, not that it finished; exceptions
                    // inside the task are not caught by this try.
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                DuiHelperLog.WriteErrorLog(e, LogType.Error);
                return false;
            }
        }
        #region 通用的方法
        /// <summary>
        /// 存在表
        /// </summary>
        /// <param name="tablename"></param>
        public bool ExistTable(string tablename)
        {
            try
            {
                // The name is embedded in the SQL text, so its single quotes are doubled.
                string sqlStr = "SELECT COUNT(1) FROM sqlite_master where type='table' and name='" + tablename?.Replace("'", "''") + "';";
                object obj = helperSQLite.ExecuteScalar(sqlStr);
                int count;
                // A null result, a non-numeric result or a count of zero all give false, as does
                // any exception.
                if (obj != null)
                {
                    if (int.TryParse(obj.ToString(), out count))
                    {
                        if (count > 0)
                            return true;
                    }
                }
                return false;
            }
            catch (Exception e)
            {
                DuiHelperLog.WriteErrorLog(e, LogType.Error);
                return false;
            }
            
        }
        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="tablename"></param>
        public void Insert(string tablename, Object[] ArrayObj)
        {
            var sqlStr = string.Format(string.Format("insert into {0} (Id,Data,uid,DataType,InTime,Msg,OrderNo,User) values ({1},{2},{3},{4},{5},{6},{7},{8});", tablename, 0, 1, 2, 3, 4, 5, 6, 7), ArrayObj);
        }
        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="tablename"></param>
        public int Update(string tablename, Object[] ArrayObj)
        {
            // Table names cannot be bound as parameters, so tablename goes in as text while the
            // values are bound.
            var sqlStr = string.Format("update {0} set username=@username,userpass=@userpass where uid=@uid", tablename);
           // ArrayObj needs at least three items in the order username, password, uid.
           return helperSQLite.ExecuteSql(sqlStr, new[] { new SQLiteParameter("@username", ArrayObj[0]), new SQLiteParameter("@userpass", ArrayObj[1]), new SQLiteParameter("@uid", ArrayObj[2]) });
        }
        /// <summary>
        /// 迁移数据
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="oldDataPath">旧数据库路径</param>
        /// <returns></returns>
        public bool MigrateData(string tableName, string oldDataPath)
        {
            string sqlStr = $"SELECT * FROM {tableName};";
            // A separate helper reads the old file, while rows are written through this instance's
            // connection, so Init must have run.
            var oldDb = new HelperSQLite();
            oldDb.Connection(oldDataPath);
            var objren = oldDb.Query(sqlStr);
            for (var i = 0; i < objren.Tables[0].Rows.Count; i++)
            {
                StringBuilder insertBuilder = new StringBuilder();
                insertBuilder.Append($"INSERT INTO {tableName}(");

                StringBuilder tableColumnNames = new StringBuilder();
                StringBuilder tableColumnValues = new StringBuilder();
                var dt = objren.Tables[0];
                for (var j = 0; j < dt.Columns.Count; j++)
                {
                    // Values that print as empty, DBNull included, are left out of the insert, so
                    // the target table's defaults fill those columns.
                    if (!string.IsNullOrEmpty(dt.Rows[i][j].ToString()))
                    {
                        tableColumnNames.Append(dt.Columns[j].ColumnName).Append(",");
                        string dataValue = "";
                        // Integer and double values are written bare, and every other type is
                        // quoted with its single quotes doubled.
                        switch (dt.Columns[j].DataType.ToString())
                        {
                            case "System.Int64":
                            case "System.Int32":
                            case "System.Double":
                                dataValue = dt.Rows[i][j].ToString();
                                break;
                            case "System.DateTime":
                            case "System.String":
                                dataValue = "'" + dt.Rows[i][j].ToString().Replace("'", "''") + "'";
                                break;
                            default:
                                dataValue = "'" + dt.Rows[i][j].ToString().Replace("'", "''") + "'";
                                break;
                        }
                        tableColumnValues.Append(dataValue).Append(",");
                    }
                }
                // Drops the trailing comma left by the column loop.
                tableColumnNames.Remove(tableColumnNames.Length - 1, 1);
                tableColumnValues.Remove(tableColumnValues.Length - 1, 1);

                insertBuilder.Append(tableColumnNames.ToString()).Append(") VALUES ( ");
                insertBuilder.Append(tableColumnValues.ToString()).Append(")");
                string insertSql = insertBuilder.ToString();
                // Each row gets its own ExecuteNonQuery, and with no try here an exception ends
                // the copy partway and reaches the caller.
                helperSQLite.ExecuteNonQuery(insertSql);
            }
            return true;
        }
        /// <summary>
        /// 取表是否有指定列名
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="filedcolumn"></param>
        /// <returns></returns>
        public int SelectExistFiledName(string tableName, string filedcolumn)
        {
            // The column test is a substring match on the table's CREATE statement text, and
            // SQLite's LIKE ignores ASCII case by default.
            string sqlStr = " select count(1) from sqlite_master where name = @name and sql like @filed;";
            // Returns the matching row count, not a bool.
            return Convert.ToInt32(helperSQLite.ExecuteScalar(sqlStr, new[] { new SQLiteParameter("@name", tableName), new SQLiteParameter("@filed", "%" + filedcolumn + "%") }));
        }
        #endregion
    }
}
