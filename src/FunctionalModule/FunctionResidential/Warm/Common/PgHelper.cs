/*
 * Static helpers over Npgsql for a PostgreSQL database. Each call opens its own connection from
 * conStr, runs one command and returns the result, and the connection is disposed before the
 * method returns. ExecuteDataReader is the exception: it leaves the connection open and ties
 * closing it to the returned reader. The connection string comes from the OBNOREX_WARM_DB
 * environment variable when it is set, otherwise from the built-in default, and is read once when
 * the class is first used.
 */
using Npgsql;

using System.Data;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common


{
    /// <summary>
    /// 数据库访问底层方法
    /// </summary>
    public class PgHelper
    {
        /// <summary>
        /// 数据库连接字符串  新生产环境数据（环境变量 OBNOREX_WARM_DB 可改为其他数据库）
        /// </summary>
        public static readonly string conStr = System.Environment.GetEnvironmentVariable("OBNOREX_WARM_DB") ?? "PORT=5432;DATABASE=rvt_warmdb;HOST=db.example;PASSWORD=<password>;USER ID=<user>;";
        /// <summary>
        /// 执行SQL语句，返回影响的记录数
        /// </summary>
        /// <param name="sql">SQL语句</param>
        /// <returns>影响的记录数</returns>
        public static int ExecuteSQL(string sql)
        {
            // Overwritten by the affected-row count from ExecuteNonQuery; if opening or executing
            // fails, an exception leaves the method instead.
            int num = -1;
            using (NpgsqlConnection npgsqlConnection = new NpgsqlConnection(conStr))
            {
                using (NpgsqlCommand npgsqlCommand = new NpgsqlCommand(sql, npgsqlConnection))
                {
                    // Unlike the other helpers, this one takes raw SQL with no parameters.
                    try
                    {
                        npgsqlConnection.Open();
                        num = npgsqlCommand.ExecuteNonQuery();
                    }
                    catch (NpgsqlException e)
                    {
                        // The Npgsql exception is replaced by a plain Exception carrying only its
                        // message, so callers cannot catch NpgsqlException from this method.
                        throw new System.Exception(e.Message);
                    }
                    finally
                    {
                        // The explicit Close runs even after a rethrow, and the using blocks then
                        // dispose the command and connection.
                        npgsqlConnection.Close();
                    }
                }
            }
            return num;
        }

        /// <summary>
        /// 执行增，删，改的SQL语句,返回受影响的行数,如果insert语句带有序列，可以通过ExecuteScalar获得新增的序列值
        /// </summary>
        /// <param name="sql">传递的sql语句</param>
        /// <param name="parameters">NpgsqlCommand参数数组</param>
        /// <returns></returns>
        public static int ExecuteNonQuery(string sql, params NpgsqlParameter[] parameters)
        {
            using (NpgsqlConnection connection = new NpgsqlConnection(conStr))
            {
                connection.Open();

                using (NpgsqlCommand cmd = connection.CreateCommand())
                {
                    cmd.CommandText = sql;
                    cmd.Parameters.AddRange(parameters);

                    // For INSERT, UPDATE and DELETE this returns the count of affected rows.
                    return cmd.ExecuteNonQuery();
                }
            }
        }
        /// <summary>
        /// 执行SQL语句,返回结果集中的第一行，第一列
        /// </summary>
        /// <param name="sql">传递的sql语句</param>
        /// <param name="parameters">NpgsqlCommand参数数组</param>
        /// <returns></returns>
        public static object ExecuteScalar(string sql, params NpgsqlParameter[] parameters)
        {
            using (NpgsqlConnection connection = new NpgsqlConnection(conStr))
            {
                connection.Open();
                using (NpgsqlCommand cmd = connection.CreateCommand())
                {
                    cmd.CommandText = sql;
                    cmd.Parameters.AddRange(parameters);

                    // Returns the first column of the first row, or null when the query returns no
                    // rows.
                    return cmd.ExecuteScalar();
                }
            }
        }

        /// <summary>
        /// 执行SQL语句，返回一个DataTable
        /// </summary>
        /// <param name="sql">传递的sql语句</param>
        /// <param name="parameters">NpgsqlCommand参数数组</param>
        /// <returns></returns>
        public static DataTable ExecuteDataTable(string sql, params NpgsqlParameter[] parameters)
        {


            using (NpgsqlConnection connection = new NpgsqlConnection(conStr))
            {
                connection.Open();
                using (NpgsqlCommand cmd = connection.CreateCommand())
                {
                    cmd.CommandText = sql;
                    cmd.Parameters.AddRange(parameters);

                    // The adapter reads the whole result into memory, so the connection can close
                    // when the method returns.
                    NpgsqlDataAdapter ado = new NpgsqlDataAdapter(cmd);

                    DataSet ds = new DataSet();

                    ado.Fill(ds);

                    // Only the first result set is returned when the SQL produces several.
                    return ds.Tables[0];
                }
            }
        }

        /// <summary>
        /// 执行SQL语句，返回一个NpgsqlDataReader
        /// </summary>
        /// <param name="sql">传递的sql语句,new NpgsqlParameter("@name", "value")</param>
        /// <param name="parameters">NpgsqlCommand参数数组</param>
        /// <returns></returns>
        public static NpgsqlDataReader ExecuteDataReader(string sql, params NpgsqlParameter[] parameters)
        {
            // The connection is not in a using block because its ownership passes to the returned
            // reader.
            NpgsqlConnection conn = new NpgsqlConnection(conStr);
            conn.Open();

            using (NpgsqlCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = sql;
                if (parameters != null)
                {
                    cmd.Parameters.AddRange(parameters);
                }
                // With CloseConnection, closing or disposing the reader also closes the
                // connection, so callers must dispose the reader to release it.
                NpgsqlDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);

                return dr;
            }
        }
    }
}
