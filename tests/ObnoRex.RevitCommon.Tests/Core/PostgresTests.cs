using System;
using System.Data;
using Npgsql;
using ObnoRex.RevitCommon.DBHelper.PGData;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Core
{
    /// <summary>K3: both PostgreSQL helpers against the local server that .ci/run starts.</summary>
    public class PostgresTests
    {
        private const string LocalDb = "PORT=5432;DATABASE=obnorex_test;HOST=localhost;PASSWORD=obnorex;USER ID=obnorex;";

        public PostgresTests()
        {
            Environment.SetEnvironmentVariable("OBNOREX_WARM_DB", LocalDb);
            PGDBHelper.SetConnectionStr("localhost", "5432", "obnorex_test", "obnorex", "obnorex");
        }

        [Fact]
        public void PGDBHelperWritesAndReadsRowsWithParameters()
        {
            string table = "k3_pgdb_" + Guid.NewGuid().ToString("N");
            PGDBHelper.ExecuteSQL($"CREATE TABLE {table} (name text, area double precision)");
            try
            {
                Assert.Equal(1, PGDBHelper.ExecuteNonQuery($"INSERT INTO {table} VALUES (@name, @area)",
                    new NpgsqlParameter("name", "客厅"), new NpgsqlParameter("area", 21.5)));
                PGDBHelper.ExecuteNonQuery($"INSERT INTO {table} VALUES (@name, @area)",
                    new NpgsqlParameter("name", "卧室"), new NpgsqlParameter("area", 12.0));

                Assert.Equal(2L, PGDBHelper.ExecuteScalar($"SELECT count(*) FROM {table}"));
                DataTable rows = PGDBHelper.ExecuteDataTable($"SELECT name, area FROM {table} WHERE area > @min",
                    new NpgsqlParameter("min", 20.0));
                Assert.Single(rows.Rows);
                Assert.Equal("客厅", rows.Rows[0]["name"]);

                Exception error = Assert.Throws<Exception>(() => PGDBHelper.ExecuteDataTable("SELECT * FROM k3_no_such_table"));
                Assert.Contains("k3_no_such_table", error.Message);
            }
            finally
            {
                PGDBHelper.ExecuteSQL($"DROP TABLE {table}");
            }
        }

        [Fact]
        public void PgHelperUsesTheConfiguredDatabase()
        {
            string table = "k3_pg_" + Guid.NewGuid().ToString("N");
            PgHelper.ExecuteSQL($"CREATE TABLE {table} (id int, note text)");
            try
            {
                PgHelper.ExecuteNonQuery($"INSERT INTO {table} VALUES (@id, @note)",
                    new NpgsqlParameter("id", 7), new NpgsqlParameter("note", "热表"));

                Assert.Equal("热表", PgHelper.ExecuteScalar($"SELECT note FROM {table} WHERE id = @id", new NpgsqlParameter("id", 7)));
                Assert.Equal(7, PgHelper.ExecuteDataTable($"SELECT id FROM {table}").Rows[0]["id"]);

                Exception error = Assert.Throws<Exception>(() => PgHelper.ExecuteSQL("SELEC 1"));
                Assert.Contains("syntax error", error.Message);
            }
            finally
            {
                PgHelper.ExecuteSQL($"DROP TABLE {table}");
            }
        }
    }
}
