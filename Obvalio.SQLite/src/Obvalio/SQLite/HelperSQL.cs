/*
 * Maps model classes onto SQLite tables by reflection and runs text SQL through a HelperSQLite
 * that connects on first use. InitModel has to run for a type before most other calls: it caches
 * the type's public properties in DicPro and builds format templates in DicSQL, keyed by the type
 * name plus a suffix. Insert, Update and the select and page helpers fill those templates with
 * string.Format. Slot 0 holds the table name and slots 1..n hold property values in cached
 * property order. Rows read back are turned into new model instances by one of three
 * near-identical reader-mapping loops.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Data.SQLite;
using Obvalio.Core;
using System.Data;
using DuiHelpers;
using Brilerel.Base;

namespace Obvalio.SQLite
{
    public class HelperSQL
    {
        /// <summary>
        /// Default path under the program directory; the only constructor overwrites it with its
        /// argument, so this value holds only until the constructor body runs.
        /// </summary>
        private string dbPath = Obvalio.Core.Service.ProgramDir + @"\Data\BrilerelDb.db";
        private HelperSQLite _SQLite = new HelperSQLite();
        /// <summary>
        /// SQL templates per model, keyed by type name plus a suffix such as _S, _I, _U, _P, _Count
        /// or _EC; methods that index it without first checking DicPro throw KeyNotFoundException
        /// for a type InitModel never saw.
        /// </summary>
        private Dictionary<string, string> DicSQL = new Dictionary<string, string>();
        /// <summary>
        /// Type and its public instance properties per simple type name; the order of this array
        /// fixes the {1}..{n} placeholder numbering in the templates and the order callers must
        /// supply values in.
        /// </summary>
        private Dictionary<string, Tuple<Type, PropertyInfo[]>> DicPro = new Dictionary<string, Tuple<Type, PropertyInfo[]>>();
        private bool IsConnection = false;
        public HelperSQLite SQLite
        {
            get {
                // Connects lazily on first access; if Connection returns false the flag stays
                // false and the next access tries to connect again.
                if (!IsConnection)
                    IsConnection = _SQLite.Connection(dbPath);
                return _SQLite;
            }
        }

        public HelperSQL(string path)
        {
            dbPath = path;
        }
        #region 模型的
        /// <summary>
        /// Builds all templates for one model type. For a class with Id, Name and Age and no
        /// attributes, it produces insert "insert into {0} (Id,Name,Age) values ((select ... from
        /// {0}),'{2}','{3}');" and update "update {0} set Name='{2}',Age='{3}' where Id='{1}'". Any
        /// exception is logged and swallowed, so a failure can leave only part of the entries
        /// registered.
        /// </summary>
        public void InitModel(Type type, string PrimaryKey = "Id")
        {
            try
            {
                string cn = type.Name;
                string primarykeystr = null;
                string COUNTsql = "select count(1) from " + cn + " ";
                // Paging template with the table name baked in: {0} is the limit, {1} the offset
                // and {2} the where clause.
                string SELected = "Select * FROM " + cn + " where {2} limit {0} offset {1};";
                DicSQL[cn + "_P"] = SELected;
                DicSQL[cn + "_EC"] = "select 1 from pragma_table_info('" + cn + "') where name=@name";
                PropertyInfo[] pros = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);
                DicPro[cn] = new Tuple<Type, PropertyInfo[]>(type, pros);
                if (pros != null)
                {
                    int pcount = pros.Length;
                    string fileds = "";
                    string onlyfileds = "";
                    string onlyfiledsIns = "";
                    string onlyfiledsUPD = "";
                    int noWhereCount = 0;
                    for (int i = 0; i < pcount; i++)
                    {
                        PropertyInfo p = pros[i];
                        // A property carrying SQLHelpAttribute is left out of the insert, update
                        // and plain column lists; only an IsNotSqlField bool still appears in the
                        // select, as a constant.
                        SQLHelpAttribute att = p.GetCustomAttribute<SQLHelpAttribute>();
                        if(att!=null)
                        {                         
                            if(att.IsNotSqlField)
                            {
                                if(p.PropertyType==typeof(bool))
                                {
                                    // Selects a constant false under the property's name so the
                                    // reader yields a column with that name for the Boolean
                                    // mapping branch.
                                    onlyfileds = onlyfileds +" false as "+ p.Name+",";  
                                }
                                noWhereCount++;
                            } 
                        }
                        else
                        {
                            fileds = fileds + p.Name + ",";
                            onlyfileds = onlyfileds + p.Name + ",";
                            if (p.Name.Equals(PrimaryKey, StringComparison.OrdinalIgnoreCase))
                            {
                                // Placeholder number is the property's index in the full array
                                // plus one, because slot 0 is the table name; skipped properties
                                // still use up a number. Id at index 0 gives "Id='{1}'".
                                primarykeystr = $"{p.Name}='{{{i + 1}}}'";
                                // The insert ignores the key value passed in and computes the next
                                // ID from the target table {0}: an empty table gives 1, a max ID
                                // of 7 gives 8. The column used here is ID whatever PrimaryKey is.
                                onlyfiledsIns += "(select case when max(ID) is null then 1 else max(ID)+1 end from {0}),";
                            }
                            else
                            {
                                onlyfiledsIns += $"'{{{i + 1}}}',";
                                // The key column is kept out of the SET list and appears only in
                                // the WHERE clause.
                                onlyfiledsUPD += $"{p.Name}='{{{i + 1}}}',";
                            }
                        }                      
                    }
                    // Each builder appends a comma after every item, so the trailing one is
                    // removed before assembly.
                    if (!string.IsNullOrEmpty(fileds))
                        fileds = fileds.TrimEnd(',');
                    if (!string.IsNullOrEmpty(onlyfileds))
                        onlyfileds = onlyfileds.TrimEnd(',');
                    if (!string.IsNullOrEmpty(onlyfiledsIns))
                        onlyfiledsIns = onlyfiledsIns.TrimEnd(',');
                    if (!string.IsNullOrEmpty(onlyfiledsUPD))
                        onlyfiledsUPD = onlyfiledsUPD.TrimEnd(',');
                    string insertsql = "insert into {0} (" + fileds + ") values (" + onlyfiledsIns + ");";
                    string updatesql = "update {0} set " + onlyfiledsUPD + " where " + primarykeystr;
                    DicSQL[cn + "_U"] = updatesql;
                    DicSQL[cn + "_I"] = insertsql;
                    DicSQL[cn + "_Count"] = COUNTsql;
                    // Generic select template: {0} is the table and {1} the where clause, while
                    // the column list is fixed to this type's mapped properties.
                    DicSQL[cn + "_S"] = "select " + onlyfileds + " from {0} where {1} ";
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.SQL);
            }
        }
        public PropertyInfo[] GetModelPropertyInfo(string tablename)
        {
            PropertyInfo[] re = null;
            // Returns null when the name was never registered; the key is the simple type name,
            // without namespace.
            if (DicPro.ContainsKey(tablename))
            {
                re = DicPro[tablename].Item2;
            }
            return re;
        }
        public PropertyInfo[] GetModelPropertyInfo(Type type)
        {
            string cn = type.Name;
            PropertyInfo[] re = null;
            if (DicPro.ContainsKey(cn))
            {
                re = DicPro[cn].Item2;
            }
            return re;
        }
        #endregion
        #region DataBase删除
        /// <summary>
        /// 删除数据返回影响行数
        /// </summary>
        /// <returns></returns>
        public int Delete<T>(string wheresql)
        {
            Type type = typeof(T);
            // A blank condition returns -1 without running anything, so this method never issues
            // an unconditional delete.
            if (!string.IsNullOrEmpty(wheresql))
            {
                string deleteSQL = "delete from " + type.Name + " where " + wheresql + ";";
                return SQLite.ExecuteNonQuery(deleteSQL);
            }
            return -1;
        }

        public int ExecuteSql(string sql)
        {
            // Empty SQL returns -1 without touching the connection.
            if (!string.IsNullOrEmpty(sql))
            {
                return SQLite.ExecuteNonQuery(sql);
            }
            return -1;
        }

        /// <summary>
        /// 用ID删除数据返回影响行数
        /// </summary>
        public int DeleteByID<T>(int id)
        {
            Type type = typeof(T);
            // The id is embedded as a quoted literal against a column named ID.
            string deleteSQL = string.Format("delete from {0} where ID='{1}';", type.Name, id);
            return SQLite.ExecuteNonQuery(deleteSQL);
        }
        #endregion
        #region Database编辑
        /// <param name="t">类型默认</param>
        /// <param name="objs">值，按属性顺序每个属性一个</param>
        /// <param name="newTableName">表名</param>
        public int Update(Type t, object[] objs, string newTableName = null)
        {
            // Expects exactly one value per cached property, in cached order; an unregistered type
            // or a length mismatch returns -1 and runs no SQL. With three properties, objs
            // {5,"a",3} become args {table,5,"a",3}.
            int re = -1;
            if (DicPro.ContainsKey(t.Name))
            {
                if (DicPro[t.Name].Item2.Length == objs.Length)
                {
                    string link = t.Name + "_U";
                    string execsql = DicSQL[link];
                    object[] args = new object[objs.Length + 1];
                    // Slot 0 carries the table name for {0}; the optional override lets one
                    // model's template target another table.
                    args[0] = newTableName ?? t.Name;
                    Array.Copy(objs, 0, args, 1, objs.Length);
                    // Apostrophes in value slots are doubled before formatting; slot 0, the table
                    // name, is passed as is.
                    execsql = string.Format(execsql, EscapeLiterals(args));
                    re = SQLite.ExecuteNonQuery(execsql);
                }
            }
            return re;
        }
        public int Update<T>(object o, string newTableName = null)
        {
            int re = -1;
            Type t = typeof(T);
            if (DicPro.ContainsKey(t.Name))
            {
                // The converted array must be one longer than the property count; slot 0 is then
                // overwritten with the table name.
                object[] pro = ConvertObj.ModelCvObjArr<object>(o);
                if (DicPro[t.Name].Item2.Length + 1 == pro.Length)
                {
                    string link = t.Name + "_U";
                    string execsql = DicSQL[link];
                    if (newTableName == null)
                        newTableName = t.Name;
                    pro[0] = newTableName;
                    execsql = string.Format(execsql, EscapeLiterals(pro));
                    re = SQLite.ExecuteNonQuery(execsql);
                }
            }
            return re;
        }
        public int UpdateField<T>(string filed, object obj, int id, DbType dbType)
        {
            int re = -1;
            // Ids of zero or below return -1 with no SQL run.
            if (id > 0)
            {
                Type t = typeof(T);
                // The field name serves as both the column and the parameter name, while the value
                // is bound as a typed parameter.
                var sql = string.Format(" update {0} set {1}=@{2} where Id='{3}'", t.Name, filed, filed, id);
                SQLiteParameter param = new SQLiteParameter("@" + filed, dbType);
                param.Value = obj;
                SQLiteParameter[] param2 = new SQLiteParameter[] { param };
                re = SQLite.ExecuteSql(sql, param2);
            }
            return re;
        }
        public int UpdateField<T>(string filed, string val, string id)
        {
            int re = -1;
            if (!string.IsNullOrEmpty(id))
            {
                Type t = typeof(T);
                var sql = " update " + t.Name + " set " + filed + "=@val where Id=@id";
                // A null value is stored as an empty string; both the value and the id are bound
                // as parameters.
                SQLiteParameter[] param2 = new SQLiteParameter[] { new SQLiteParameter("@val", val ?? ""), new SQLiteParameter("@id", id) };
                re = SQLite.ExecuteSql(sql, param2);
            }
            return re;
        }
        public int UpdateFields<T>(string filedAndValPair, int id)
        {
            int re = -1;
            if (id > 0)
            {
                Type t = typeof(T);
                // The pair string is spliced in verbatim as the SET clause, for example
                // "Name='a',Age=3".
                var sql = string.Format(" update {0} set {1}  where Id='{2}'", t.Name, filedAndValPair, id);
                re = SQLite.ExecuteNonQuery(sql);
            }
            return re;
        }
        public int UpdateFields<T>(List<string[]> filedAndValPair, string id)
        {
            int re = -1;
            if (!string.IsNullOrEmpty(id))
            {
                Type t = typeof(T);
                var wh = "";
                var ps = new List<SQLiteParameter>();
                foreach (var a in filedAndValPair)
                {
                    // Each parameter name is taken from ps.Count before the Add, so pairs are
                    // numbered @p0, @p1, and so on. Two pairs give " Name=@p0, Age=@p1".
                    wh = wh + " " + a[0] + "=@p" + ps.Count + ",";
                    ps.Add(new SQLiteParameter("@p" + ps.Count, a[1] ?? ""));
                }
                wh = wh.TrimEnd(',');
                // @id is added after the loop so it doesn't shift the @p numbering.
                ps.Add(new SQLiteParameter("@id", id));
                var sql = " update " + t.Name + " set " + wh + "  where Id=@id";
                re = SQLite.ExecuteSql(sql, ps.ToArray());
            }
            return re;
        }
        #endregion
        #region Database新增
        /// <summary>
        /// Returns -1 for an unregistered type or a length mismatch. Without an override, slot 0
        /// keeps whatever the converter put there, which then fills {0}.
        /// </summary>
        public int Insert<T>(object o, string newTableName = null)
        {
            int re = -1;
            Type t = typeof(T);
            if (DicPro.ContainsKey(t.Name))
            {
                object[] pro = ConvertObj.ModelCvObjArr<object>(o);
                if (DicPro[t.Name].Item2.Length + 1 == pro.Length)
                {
                    string link = t.Name + "_I";
                    string execsql = DicSQL[link];
                    if (newTableName != null)
                        pro[0] = newTableName;
                    execsql = string.Format(execsql, EscapeLiterals(pro));
                    re = SQLite.ExecuteNonQuery(execsql);
                }
            }
            return re;
        }
        /// <summary>
        /// Formats exactly as Insert does but returns the statement text without running it; null
        /// in the cases where Insert would return -1.
        /// </summary>
        public string GetSQL<T>(object o, string newTableName = null)
        {
            string re = null;
            Type t = typeof(T);
            if (DicPro.ContainsKey(t.Name))
            {
                object[] pro = ConvertObj.ModelCvObjArr<object>(o);
                if (DicPro[t.Name].Item2.Length + 1 == pro.Length)
                {
                    string link = t.Name + "_I";
                    string sql = DicSQL[link];
                    if (newTableName != null)
                        pro[0] = newTableName;
                    re = string.Format(sql, EscapeLiterals(pro));
                }
            }
            return re;
        }
        public bool Add<T>(object o, string newTableName = null)
        {
            int re = Insert<T>(o, newTableName);
            // True only when the insert reports a positive affected-row count, so -1 and 0 both
            // give false.
            return re > 0 ? true : false;
        }
        public int AddList<T>(List<T> ts, string newTableName = null)
        {
            int re = -1;
            Type t = typeof(T);
            // An unregistered type returns -1 before any row is converted.
            if (DicPro.ContainsKey(t.Name))
            {
                string link = t.Name + "_I";
                string sql = DicSQL[link];
                List<string> sqls = new List<string>();
                foreach (T o in ts)
                {
                    object[] pro = ConvertObj.ModelCvObjArr<T>(o);
                    // Items whose converted length doesn't match the cached property count are
                    // silently dropped, not reported.
                    if (DicPro[t.Name].Item2.Length + 1 == pro.Length)
                    {
                        if (newTableName != null)
                            pro[0] = newTableName;
                        string er = string.Format(sql, EscapeLiterals(pro));
                        sqls.Add(er);
                    }
                }
                // The collected statements are handed over together to ExecuteSqlTran, and its
                // result is returned.
                re = SQLite.ExecuteSqlTran(sqls);
            }
            return re;
        }
        #endregion
        #region Database查询
        public int GetMaxID<T>(string wheresql = null, string newTableName = null)
        {
            Type t = typeof(T);
            // The max is always taken over a column named ID, in T's table or the override.
            string filedname = "ID";
            string name = t.Name;
            if (newTableName != null)
                name = newTableName;
            return SQLite.GetMaxID(filedname, name, wheresql);
        }
        /// <summary>
        /// 总行
        /// </summary>
        /// <returns></returns>
        public int GetCount<T>(string wheresql = null, string newTableName = null)
        {
            Type t = typeof(T);
            string name = t.Name;
            if (newTableName != null)
                name = newTableName;
            // Counts rows in T's table or the override, passing the optional condition through to
            // GetCount.
            return SQLite.GetCount(name, wheresql);
        }

        /// <summary>
        /// 获取所有
        /// </summary>
        /// <returns></returns>
        public List<T> GetAll<T>(string wheresql = null, string newTableName = null)
        {
            Type t = typeof(T);
            string sql = null;
            if (newTableName == null)
                newTableName = t.Name;
            if (!string.IsNullOrEmpty(wheresql))
            {
                // The template is picked by T's name while the table can be the override, so the
                // selected columns are always T's mapped properties.
                sql = string.Format(DicSQL[t.Name + "_S"], newTableName, wheresql);
            }
            else
            {
                // A missing condition becomes " 1=1 " so the template's WHERE stays valid and
                // matches every row.
                sql = string.Format(DicSQL[t.Name + "_S"], newTableName, " 1=1 ");
            }
            return ConvertToListor<T>(sql);
        }
        public DataTable GetAllData<T>(string wheresql = null, string newTableName = null)
        {
            Type t = typeof(T);
            string sql = null;
            if (newTableName == null)
                newTableName = t.Name;
            if (!string.IsNullOrEmpty(wheresql))
            {
                sql = string.Format(DicSQL[t.Name + "_S"], newTableName, wheresql);
            }
            else
            {
                sql = string.Format(DicSQL[t.Name + "_S"], newTableName, " 1=1 ");
            }
            return SQLite.ExecuteTable(sql);
        }

        /// <summary>
        /// 获取单个
        /// </summary>
        /// <returns></returns>
        public T GetSingle<T>(string wheresql = null, string newTableName = null)
        {
            Type t = typeof(T);
            string sql = null;
            if (newTableName == null)
                newTableName = t.Name;
            if (!string.IsNullOrEmpty(wheresql))
            {
                sql = string.Format(DicSQL[t.Name + "_S"], newTableName, wheresql);
            }
            else
            {
                sql = string.Format(DicSQL[t.Name + "_S"], newTableName, " 1=1 ");
            }
            // Only the first row of the result is mapped; the rest are ignored.
            return GetFirstReaderData<T>(SQLite.ExecuteReader(sql));
        }
        public T GetSingleByID<T>(object id, string newTableName = null, string primarykey = "ID")
        {
            Type t = typeof(T);
            string sql = null;
            if (newTableName == null)
                newTableName = t.Name;
            // The id is escaped and quoted, so 5 gives " ID='5' ".
            sql = string.Format(DicSQL[t.Name + "_S"], newTableName, string.Format(" {0}='{1}' ", primarykey, EscapeLiteral(id)));
            List<T> re = GetReaderData<T>(SQLite.ExecuteReader(sql));
            // No matching row returns default(T), which is null for reference types.
            if (re.Count > 0)
                return re[0];
            else
                return default(T);
        }
        public object SelectGetSingleObject(string tablename, string wheresql)
        {
            string sql = null;
            if (!string.IsNullOrEmpty(wheresql))
            {
                // tablename both picks the template and fills {0}, so it must be a name registered
                // by InitModel.
                sql = string.Format(DicSQL[tablename + "_S"], tablename, wheresql);
            }
            else
            {
                sql = string.Format(DicSQL[tablename + "_S"], tablename, " 1=1 ");
            }
            return SQLite.ExecuteScalar(sql);
        }


        /// <summary>
        /// 获取分页数据
        /// </summary>
        /// <typeparam name="T">合并实体</typeparam>
        /// <param name="selsql">查询自定义</param>
        /// <returns></returns>
        public List<T> GetPageData<T>(string selsql, int pageCount, int pageNo, string wheresql)
        {
            Type t = typeof(T);
            string name = t.Name;
            // Wraps the caller's select in a subquery aliased tt so the condition applies to its
            // output columns. pageNo goes straight into OFFSET as a row count: pageCount 20 with
            // pageNo 40 gives "limit 20 offset 40".
            string sql = @"Select * FROM (" + selsql + ") as tt where {2} limit {0} offset {1};";
            if (!string.IsNullOrEmpty(wheresql))
            {
                sql = string.Format(sql, pageCount, pageNo, wheresql);
            }
            else
            {
                sql = string.Format(sql, pageCount, pageNo, " 1=1 ");
            }
            return ConvertToListor<T>(sql);
        }
        public List<T> GetPageData<T>(int pageCount, int pageNo, string wheresql)
        {
            Type t = typeof(T);
            string name = t.Name;
            string sql = null;
            if (!string.IsNullOrEmpty(wheresql))
            {
                // The _P template already names T's table, so no table override is possible here.
                sql = string.Format(DicSQL[name + "_P"], pageCount, pageNo, wheresql);
            }
            else
            {
                sql = string.Format(DicSQL[name + "_P"], pageCount, pageNo, " 1=1 ");
            }
            return ConvertToListor<T>(sql);
        }

        public DataTable GetPageTable<T>(string selsql, int pageCount, int pageNo, string wheresql)
        {
            Type t = typeof(T);
            string name = t.Name;
            // Same subquery wrapping as GetPageData, returned as a DataTable with the reader's own
            // column types.
            string sql = @"Select * FROM (" + selsql + ") as tt where {2} limit {0} offset {1};";
            if (!string.IsNullOrEmpty(wheresql))
            {
                sql = string.Format(sql, pageCount, pageNo, wheresql);
            }
            else
            {
                sql = string.Format(sql, pageCount, pageNo, " 1=1 ");
            }
            return SQLite.ExecuteTable(sql);
        }

        public DataTable GetPageTable<T>(int pageCount, int pageNo, string wheresql)
        {
            Type t = typeof(T);
            string name = t.Name;
            string sql = null;
            if (!string.IsNullOrEmpty(wheresql))
            {
                // Uses T's paging template; offset semantics match GetPageData, with pageNo as a
                // row offset.
                sql = string.Format(DicSQL[name + "_P"], pageCount, pageNo, wheresql);
            }
            else
            {
                sql = string.Format(DicSQL[name + "_P"], pageCount, pageNo, " 1=1 ");
            }
            return SQLite.ExecuteTable(sql);
        }

        public BindingCollection<object> GetPageDataCollection<T>(int pageCount, int pageNo, string wheresql)
        {
            Type t = typeof(T);
            string name = t.Name;
            string sql = null;
            if (!string.IsNullOrEmpty(wheresql))
            {
                // Builds the same paged SQL as GetPageData but maps the rows into a
                // BindingCollection.
                sql = string.Format(DicSQL[name + "_P"], pageCount, pageNo, wheresql);
            }
            else
            {
                sql = string.Format(DicSQL[name + "_P"], pageCount, pageNo, " 1=1 ");
            }
            return ConvertToBindingCollection<T>(sql);
        }
        public BindingCollection<object> GetPageDataCollection<T>(string sql)
        {
            Type t = typeof(T);
            string name = t.Name;
            // Empty SQL returns null rather than an empty collection.
            if (string.IsNullOrEmpty(sql))
                return null;
            return ConvertToBindingCollection<T>(sql);
        }
        /// <summary>
        /// Maps rows to instances of the registered type using only its cached properties. Unlike
        /// GetReaderData it requires InitModel, converts DateTime with Convert, and has no Byte[]
        /// branch.
        /// </summary>
        private BindingCollection<object> ConvertToBindingCollection<T>(string sql)
        {
            Type t = typeof(T);
            string name = t.Name;
            SQLiteDataReader info = SQLite.ExecuteReader(sql);
            if (info != null)
            {
                BindingCollection<object> re = new BindingCollection<object>();
                try
                {
                    if (info != null)
                    {
                        // For an unregistered T this indexer throws; the outer catch logs the
                        // error and the method returns null.
                        PropertyInfo[] pros = DicPro[name].Item2;
                        int pcount = pros.Length;
                        while (info.Read())
                        {
                            try
                            {
                                object d = Activator.CreateInstance(DicPro[name].Item1);
                                // GetValues gives the current row as strings keyed by column name;
                                // a property without a matching column reads null.
                                var vs = info.GetValues();
                                for (int i = 0; i < pcount; i++)
                                {
                                    string typename = pros[i].PropertyType.Name;
                                    switch (typename)
                                    {
                                        case "Boolean":
                                            string val = vs[pros[i].Name];
                                            // Null, empty or "0" map to false and "1" to true; any
                                            // other text leaves the property at its default.
                                            if (string.IsNullOrEmpty(val) || val == "0")
                                            {
                                                pros[i].SetValue(d, false);
                                            }
                                            else if (val == "1")
                                                pros[i].SetValue(d, true);
                                            break;
                                        case "Int64":
                                        case "Int32":
                                            // Convert.ToInt32 of a null string yields 0, so
                                            // missing or NULL columns become 0.
                                            pros[i].SetValue(d, Convert.ToInt32(vs[pros[i].Name]));
                                            break;
                                        case "DateTime":
                                            pros[i].SetValue(d, Convert.ToDateTime(vs[pros[i].Name]));
                                            break;
                                        case "Single":
                                            pros[i].SetValue(d, Convert.ToSingle(vs[pros[i].Name]));
                                            break;
                                        case "Double":
                                            pros[i].SetValue(d, Convert.ToDouble(vs[pros[i].Name]));
                                            break;
                                        case "String":
                                            pros[i].SetValue(d, Convert.ToString(vs[pros[i].Name]));
                                            break;
                                    }
                                }
                                re.Add((T)d);
                            }
                            catch (Exception ex)
                            {
                                // A row that fails to map is logged and skipped, and reading
                                // continues with the next row.
                                DuiHelperLog.WriteErrorLog(ex, LogType.SQL);
                                continue;
                            }
                        }
                        return re;
                    }
                }
                catch (Exception ex)
                {
                    DuiHelperLog.WriteErrorLog(ex, LogType.SQL);
                }
            }
            // A null reader or an outer failure gives null, where GetReaderData would give an
            // empty list.
            return null;
        }

        /// <summary>
        /// 查询列表
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public List<T> ConvertToListor<T>(string sql)
        {
            // Runs the query and hands the open reader to GetReaderData for mapping.
            SQLiteDataReader info = SQLite.ExecuteReader(sql);
            return GetReaderData<T>(info);
        }
        /// <summary>
        /// 转换成一般实体模型的列表
        /// </summary>
        /// <returns></returns>
        public List<T> GetReaderData<T>(SQLiteDataReader reader)
        {
            // Returns a list on every path, never null: an empty list for a null reader, and
            // whatever rows mapped before an outer error.
            Type t = typeof(T);
            List<T> re = new List<T>();
            try
            {
                string name = t.Name;
                if (reader != null)
                {
                    PropertyInfo[] pros = null;
                    if (DicPro.ContainsKey(name))
                    {
                        pros = DicPro[name].Item2;
                    }
                    else
                    {
                        // Unregistered types fall back to reflection, so ad hoc result classes can
                        // be mapped by property name without InitModel.
                        pros = typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public);
                    }
                    int pcount = pros.Length;
                    while (reader.Read())
                    {
                        try
                        {
                            object d = Activator.CreateInstance(t);
                            var vs = reader.GetValues();
                            for (int i = 0; i < pcount; i++)
                            {
                                string typename = pros[i].PropertyType.Name;
                                switch (typename)
                                {
                                    case "Boolean":
                                        // Same Boolean rule as the collection mapper: null, empty
                                        // or "0" give false, "1" gives true, anything else leaves
                                        // the default.
                                        string val = vs[pros[i].Name];
                                        if (string.IsNullOrEmpty(val) || val == "0")
                                        {
                                            pros[i].SetValue(d, false);
                                        }
                                        else if (val == "1")
                                            pros[i].SetValue(d, true);
                                        break;
                                    case "Int64":
                                    case "Int32":
                                        pros[i].SetValue(d, Convert.ToInt32(vs[pros[i].Name]));
                                        break;
                                    case "DateTime":
                                        pros[i].SetValue(d, DuiHelperConvert.ConvertToDateTime(vs[pros[i].Name]));
                                        break;
                                    case "Single":
                                        pros[i].SetValue(d, Convert.ToSingle(vs[pros[i].Name]));
                                        break;
                                    case "Double":
                                        pros[i].SetValue(d, Convert.ToDouble(vs[pros[i].Name]));
                                        break;
                                    case "String":
                                        pros[i].SetValue(d, Convert.ToString(vs[pros[i].Name]));
                                        break;
                                    case "Byte[]":
                                        // Byte arrays are read from the reader's indexer because
                                        // the string collection from GetValues can't carry binary
                                        // data.
                                        pros[i].SetValue(d, reader[pros[i].Name]);
                                        break;
                                }
                            }
                            re.Add((T)d);
                        }
                        catch (Exception ex)
                        {
                            DuiHelperLog.WriteErrorLog(ex, LogType.SQL);
                            // A failing row is logged and skipped, and the loop keeps reading.
                            continue;
                        }
                    }
                    return re;
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.SQL);
            }
            return re;
        }
        public T GetFirstReaderData<T>(SQLiteDataReader reader)
        {
            // Maps only the first row with the same per-type rules as GetReaderData; no row, a
            // null reader or any mapping error gives default(T).
            Type t = typeof(T);
            try
            {
                string name = t.Name;
                if (reader != null)
                {
                    PropertyInfo[] pros = null;
                    if (DicPro.ContainsKey(name))
                    {
                        pros = DicPro[name].Item2;
                    }
                    else
                    {
                        pros = typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public);
                    }
                    int pcount = pros.Length;
                    // Read is called only once, so any later rows are never consumed.
                    if (reader.Read())
                    {
                        try
                        {
                            object d = Activator.CreateInstance(t);
                            var vs = reader.GetValues();
                            for (int i = 0; i < pcount; i++)
                            {
                                string typename = pros[i].PropertyType.Name;
                                switch (typename)
                                {
                                    case "Boolean":
                                        string val = vs[pros[i].Name];
                                        if (string.IsNullOrEmpty(val) || val == "0")
                                        {
                                            pros[i].SetValue(d, false);
                                        }
                                        else if (val == "1")
                                            pros[i].SetValue(d, true);
                                        break;
                                    case "Int64":
                                    case "Int32":
                                        pros[i].SetValue(d, Convert.ToInt32(vs[pros[i].Name]));
                                        break;
                                    case "DateTime":
                                        pros[i].SetValue(d, DuiHelperConvert.ConvertToDateTime(vs[pros[i].Name]));
                                        break;
                                    case "Single":
                                        pros[i].SetValue(d, Convert.ToSingle(vs[pros[i].Name]));
                                        break;
                                    case "Double":
                                        pros[i].SetValue(d, Convert.ToDouble(vs[pros[i].Name]));
                                        break;
                                    case "String":
                                        pros[i].SetValue(d, Convert.ToString(vs[pros[i].Name]));
                                        break;
                                    case "Byte[]":
                                        pros[i].SetValue(d, reader[pros[i].Name]);
                                        break;
                                }
                            }
                            return (T)d;
                        }
                        catch (Exception ex)
                        {
                            // A mapping failure is logged and control falls through to return
                            // default(T).
                            DuiHelperLog.WriteErrorLog(ex, LogType.SQL);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.SQL);
            }
            return default(T);
        }

        private static object EscapeLiteral(object value)
        {
            // Null stays null, which string.Format renders as an empty string.
            if (value == null)
                return null;
            string s = value as string ?? Convert.ToString(value);
            // Only values containing an apostrophe come back as a doubled string, e.g. it's
            // becomes it''s; otherwise the original object is returned unchanged, keeping its type
            // for formatting.
            return s.IndexOf('\'') >= 0 ? s.Replace("'", "''") : value;
        }

        private static object[] EscapeLiterals(object[] values)
        {
            // Works on a clone so the caller's array is left unchanged; index 0 is skipped because
            // it holds the table name.
            object[] re = (object[])values.Clone();
            for (int i = 1; i < re.Length; i++)
                re[i] = EscapeLiteral(re[i]);
            return re;
        }

        public int SelectExistFiledColumn(string tablename, string filedname)
        {
            // The _EC query has the table name baked in by InitModel, so tablename must be a
            // registered type name; the result is 1 when the column exists and 0 otherwise.
            string link = tablename + "_EC";
            string sql = DicSQL[link];
            if (SQLite.GetSingle(sql, new[] { new SQLiteParameter("@name", filedname) }) != null)
                return 1;
            else
                return 0;
        }
        #endregion
    }

}
