/*
 * Runs SQL against PostgreSQL through Npgsql using one process-wide connection string.
 * SetConnectionStr fills the static connectionString field, and every other method reads that
 * field, so it must be set before any query runs. The field is shared by all callers. Each execute
 * method opens its own connection, runs one command and closes the connection in finally, so no
 * connection outlives a call. Caught failures are rethrown as a plain Exception built from the
 * message text, so the original exception type and inner exception are not kept.
 */
using System;
using System.Data;
using Npgsql;

namespace ObnoRex.RevitCommon.DBHelper.PGData
{
    /// <summary>
    /// Postgre数据库操作类
    /// </summary>
    public class PGDBHelper
    {
        /// <summary>
        /// 边界数据连接字符串
        /// </summary>
        public static string connectionString = string.Empty;

        /// <summary>
        /// 设置数据库连接字符串
        /// </summary>
        /// <param name="host">主机名或ip地址</param>
        /// <param name="port">端口号</param>
        /// <param name="dataBase">数据库名称</param>
        /// <param name="userId">用户名</param>
        /// <param name="pwd">密码</param>
        public static void SetConnectionStr(string host, string port, string dataBase, string userId, string pwd)
        {
            // Arguments are placed by format index, not by parameter order. For example,
            // SetConnectionStr("h", "5432", "gis", "u", "p") yields
            // "PORT=5432;DATABASE=gis;HOST=h;PASSWORD=p;USER ID=u;". Each call replaces the whole
            // string for every caller.
            connectionString = string.Format("PORT={0};DATABASE={1};HOST={2};PASSWORD={3};USER ID={4};",
                port, dataBase, host, pwd, userId);
        }

        /// <summary>
        /// 执行SQL语句
        /// </summary>
        /// <param name="sql">SQL语句或存储过程名称</param>
        /// <returns>执行SQL语句或存储过程类型影响的行数</returns>
        public static int ExecuteSQL(string sql)
        {
            int vResult = -1;
            using (NpgsqlConnection connection = new NpgsqlConnection(connectionString))
            {
                using (NpgsqlCommand Command = new NpgsqlCommand(sql, connection))
                {
                    try
                    {
                        connection.Open();
                        // The sql text runs with no parameters, so any values must already be
                        // written into the string.
                        vResult = Command.ExecuteNonQuery();
                    }
                    catch (NpgsqlException Exp)
                    {
                        // Only NpgsqlException is caught here; exceptions of any other type pass
                        // up unchanged.
                        throw new Exception(Exp.Message);
                    }
                    finally
                    {
                        connection.Close();
                    }
                }
                return vResult;
            }
        }

        /// <summary>
        /// 执行SQL类型
        /// </summary>
        /// <param name="sql">SQL语句或存储过程名称</param>
        /// <param name="parameters">参数，必须for key, value</param>
        /// <returns>执行SQL语句或存储过程类型影响的行数</returns>
        public static int ExecuteNonQuery(string sql, params NpgsqlParameter[] parameters)
        {
            using (NpgsqlConnection connection = new NpgsqlConnection(connectionString))
            {
                try
                {
                    connection.Open();

                    using (NpgsqlCommand cmd = connection.CreateCommand())
                    {
                        cmd.CommandText = sql;
                        // When no parameters are given, params supplies an empty array and
                        // AddRange adds nothing.
                        cmd.Parameters.AddRange(parameters);

                        // The return sits inside try, so finally still closes the connection after
                        // the value is taken.
                        return cmd.ExecuteNonQuery();
                    }
                }
                catch (Exception e)
                {
                    // Unlike ExecuteSQL, this catches every exception type and keeps only its
                    // message.
                    throw new Exception(e.Message);
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// 执行SQL类型读取一个值
        /// </summary>
        /// <param name="sql">SQL语句或存储过程名称</param>
        /// <param name="parameters">参数，必须for key, value</param>
        /// <returns>查询结果的第一行第一列</returns>
        public static object ExecuteScalar(string sql, params NpgsqlParameter[] parameters)
        {
            using (NpgsqlConnection connection = new NpgsqlConnection(connectionString))
            {
                try
                {
                    connection.Open();

                    using (NpgsqlCommand cmd = connection.CreateCommand())
                    {
                        cmd.CommandText = sql;
                        cmd.Parameters.AddRange(parameters);

                        // Following the ADO.NET convention, this returns the first column of the
                        // first row. It is null when there are no rows and DBNull.Value when that
                        // cell is SQL NULL.
                        return cmd.ExecuteScalar();
                    }
                }
                catch (Exception e)
                {
                    // This method alone appends the caught stack trace after a newline, because
                    // the new exception's own trace starts at this line.
                    throw new Exception(e.Message + "\n" + e.StackTrace);
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// 执行SQL类型读取一个表
        /// </summary>
        /// <param name="sql">SQL语句或存储过程名称</param>
        /// <param name="parameters">参数，必须for key, value</param>
        /// <returns>查询结果的第一个表</returns>
        public static DataTable ExecuteDataTable(string sql, params NpgsqlParameter[] parameters)
        {
            using (NpgsqlConnection connection = new NpgsqlConnection(connectionString))
            {
                try
                {
                    connection.Open();

                    using (NpgsqlCommand cmd = connection.CreateCommand())
                    {
                        cmd.CommandText = sql;
                        cmd.Parameters.AddRange(parameters);
                        // The adapter takes cmd as its select command. Fill uses the connection
                        // already opened above and leaves it open for finally to close.
                        NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(cmd);
                        DataSet dataSet = new DataSet();
                        adapter.Fill(dataSet);
                        // Only the first result set is returned. If sql yields no result set,
                        // Tables is empty, the index throws, and the catch rethrows it as a plain
                        // Exception.
                        return dataSet.Tables[0];
                    }
                }
                catch (Exception e)
                {
                    throw new Exception(e.Message);
                }
                finally
                {
                    connection.Close();
                }
            }
        }
    }
}
