using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using DuiHelpers;

namespace Obvalio.SQLite
{
    /// <summary>
    /// SQLite操作助手: one open connection to one database file, under every database call.
    /// A failed call is logged (LogType.SQL) and gives -1, null or false.
    /// </summary>
    public class HelperSQLite
    {
        private readonly object objlock = new object();
        private SQLiteConnection connection = null;

        /// <summary>
        /// 连接数据库. A file that does not exist yet is created; when a .sql file of the same
        /// name lies beside it (Data\BrilerelDb.sql), its tables are created from it.
        /// </summary>
        public bool Connection(string dbPath)
        {
            try
            {
                string path = LocalPath(dbPath);
                string schema = Path.ChangeExtension(path, ".sql");
                bool isNew = !File.Exists(path);
                lock (objlock)
                {
                    connection?.Dispose();
                    connection = new SQLiteConnection(DataSource(path));
                    connection.Open();
                }
                if (isNew && File.Exists(schema))
                    return ExecuteNonQuery(File.ReadAllText(schema)) >= 0;
                return true;
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.SQL);
                return false;
            }
        }

        /// <summary>
        /// The code names paths with '\'; SQLite opens them as they are, so turn them into this system's.
        /// </summary>
        private static string LocalPath(string path)
        {
            return path.Replace('\\', Path.DirectorySeparatorChar);
        }

        private static string DataSource(string path)
        {
            return new SQLiteConnectionStringBuilder { DataSource = path }.ConnectionString;
        }

        private SQLiteCommand Command(string sql, SQLiteParameter[] parameters = null)
        {
            if (connection.State != ConnectionState.Open)
                connection.Open();
            var cmd = new SQLiteCommand(sql, connection);
            if (parameters != null)
                cmd.Parameters.AddRange(parameters);
            return cmd;
        }

        public int ExecuteNonQuery(string sql)
        {
            return ExecuteSql(sql, null);
        }

        public int ExecuteSql(string sql, SQLiteParameter[] parameters)
        {
            try
            {
                lock (objlock)
                {
                    using (var cmd = Command(sql, parameters))
                        return cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(new Exception(sql, ex), LogType.SQL);
                return -1;
            }
        }

        /// <summary>
        /// 事务执行: all or none; gives the rows changed, or -1 after a rollback.
        /// </summary>
        public int ExecuteSqlTran(List<string> sqls)
        {
            return ExecuteSqlTran(sqls, null);
        }

        /// <summary>
        /// 事务执行, the i-th statement with the i-th parameters (null for none).
        /// </summary>
        public int ExecuteSqlTran(List<string> sqls, List<SQLiteParameter[]> parameters)
        {
            lock (objlock)
            {
                string sql = null;
                SQLiteTransaction tran = null;
                try
                {
                    if (connection.State != ConnectionState.Open)
                        connection.Open();
                    tran = connection.BeginTransaction();
                    int re = 0;
                    for (int i = 0; i < sqls.Count; i++)
                    {
                        sql = sqls[i];
                        using (var cmd = Command(sql, parameters?[i]))
                            re += cmd.ExecuteNonQuery();
                    }
                    tran.Commit();
                    return re;
                }
                catch (Exception ex)
                {
                    tran?.Rollback();
                    DuiHelperLog.WriteErrorLog(new Exception(sql, ex), LogType.SQL);
                    return -1;
                }
                finally
                {
                    tran?.Dispose();
                }
            }
        }

        /// <summary>
        /// The reader stays open on this connection until it is read to its end or dropped.
        /// </summary>
        public SQLiteDataReader ExecuteReader(string sql)
        {
            try
            {
                lock (objlock)
                    return Command(sql).ExecuteReader();
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(new Exception(sql, ex), LogType.SQL);
                return null;
            }
        }

        public List<string> ExecuteReaderToList(string sql, string column)
        {
            var re = new List<string>();
            try
            {
                lock (objlock)
                {
                    using (var cmd = Command(sql))
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                            re.Add(Convert.ToString(reader[column]));
                    }
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(new Exception(sql, ex), LogType.SQL);
            }
            return re;
        }

        public DataSet Query(string sql)
        {
            try
            {
                var ds = new DataSet();
                lock (objlock)
                {
                    using (var cmd = Command(sql))
                    using (var adapter = new SQLiteDataAdapter(cmd))
                        adapter.Fill(ds);
                }
                return ds;
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(new Exception(sql, ex), LogType.SQL);
                return null;
            }
        }

        public DataTable ExecuteTable(string sql)
        {
            DataSet ds = Query(sql);
            return ds != null && ds.Tables.Count > 0 ? ds.Tables[0] : null;
        }

        public object ExecuteScalar(string sql, SQLiteParameter[] parameters = null)
        {
            try
            {
                lock (objlock)
                {
                    using (var cmd = Command(sql, parameters))
                        return cmd.ExecuteScalar();
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(new Exception(sql, ex), LogType.SQL);
                return null;
            }
        }

        /// <summary>
        /// 第一行第一列, null when there is none or it is NULL.
        /// </summary>
        public object GetSingle(string sql, SQLiteParameter[] parameters = null)
        {
            object obj = ExecuteScalar(sql, parameters);
            return obj == DBNull.Value ? null : obj;
        }

        private static string Where(string wheresql)
        {
            return string.IsNullOrEmpty(wheresql) ? "" : " where " + wheresql;
        }

        /// <summary>
        /// 最大值 of the field, -1 when the table has no rows.
        /// </summary>
        public int GetMaxID(string field, string table, string wheresql)
        {
            object obj = GetSingle("select max(" + field + ") from " + table + Where(wheresql));
            return obj == null ? -1 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 总行数, -1 when the table cannot be read.
        /// </summary>
        public int GetCount(string table, string wheresql)
        {
            object obj = GetSingle("select count(1) from " + table + Where(wheresql));
            return obj == null ? -1 : Convert.ToInt32(obj);
        }

        public bool ExistsTable(string table)
        {
            try
            {
                lock (objlock)
                {
                    using (var cmd = Command("select count(1) from sqlite_master where type='table' and name=@name",
                        new[] { new SQLiteParameter("@name", table) }))
                        return Convert.ToInt32(cmd.ExecuteScalar()) > 0;
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.SQL);
                return false;
            }
        }

        /// <summary>
        /// 压缩数据库 (VACUUM): gives the room of dropped tables back.
        /// </summary>
        public void ExecuteZip()
        {
            ExecuteNonQuery("VACUUM");
        }

        /// <summary>
        /// 备份数据库: copies the whole database into dbFileName under the folder that the
        /// connection text names ("Data Source =<folder>\").
        /// </summary>
        public void BackupDB(string dbFileName, string dataSource)
        {
            try
            {
                string path = LocalPath(dataSource.Substring(dataSource.IndexOf('=') + 1).Trim() + dbFileName);
                lock (objlock)
                {
                    using (var target = new SQLiteConnection(DataSource(path)))
                    {
                        target.Open();
                        connection.BackupDatabase(target, "main", "main", -1, null, 0);
                    }
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.SQL);
            }
        }
    }
}
