// Stand-in for the maker's database library cz.belletix.db (not served): one connection to the
// MariaDB stand-in for the Oracle server, through the NuGet package MySqlConnector.
using System;
using System.Data;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace cz.belletix.db
{
    public class DBLib
    {
        // Every table takes its keys from this one sequence, because OBJECT_NAME, OBJECT_STATE and
        // the log find an object by ID0 alone.
        private const string KeySequence = "SEQ_ID";

        // Oracle's "FROM t START WITH s CONNECT BY PRIOR a = b AND c", which MariaDB lacks; c ends
        // before ")" or ORDER BY.
        private static readonly Regex ConnectBy = new Regex(
            @"FROM\s+(?<t>\w+)\s+START\s+WITH\s+(?<s>.+?)\s+CONNECT\s+BY\s+PRIOR\s+(?<a>\w+)\s*=\s*(?<b>\w+)\s+AND\s+(?<c>.+?)(?=\s*\)|\s+ORDER\s+BY\b|\s*$)",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);

        private readonly MySqlConnection mConnection;
        private MySqlTransaction mTransaction;

        public DBLib(string connectionString)
        {
            mConnection = new MySqlConnection(connectionString);
        }

        public bool IsTransactionOpen
        {
            get { return mTransaction != null; }
        }

        public void BeginTransaction()
        {
            mTransaction = Connection.BeginTransaction();
        }

        public void CommitTransaction()
        {
            if (mTransaction == null) return;
            mTransaction.Commit();
            mTransaction = null;
        }

        public void RollbackTransaction()
        {
            if (mTransaction == null) return;
            mTransaction.Rollback();
            mTransaction = null;
        }

        public void FillDataTable(DataTable table, string sql, ParameterCollection pc)
        {
            using (MySqlDataAdapter adapter = new MySqlDataAdapter(CreateCommand(sql, pc)))
                adapter.Fill(table);
        }

        public int ExecuteNonQuery(string sql, ParameterCollection pc)
        {
            using (MySqlCommand cmd = CreateCommand(sql, pc))
                return cmd.ExecuteNonQuery();
        }

        /// <summary> The first value of the result as a string; "" where there is none. </summary>
        public string GetResult(string sql, ParameterCollection pc)
        {
            using (MySqlCommand cmd = CreateCommand(sql, pc))
                return Convert.ToString(cmd.ExecuteScalar());
        }

        /// <summary> id &lt;= 0 inserts a row with a new key and returns it; else updates row id and returns id. </summary>
        public long InsertOrUpdateRecord(string table, string sequence, string keyColumn, long id, ParameterCollection pc)
        {
            string sql;
            if (id <= 0)
            {
                id = Convert.ToInt64(GetResult("SELECT " + KeySequence + ".NEXTVAL FROM DUAL", null));
                pc.AddLong(keyColumn, id);
                sql = "INSERT INTO " + table + " (" + string.Join(", ", pc.Names) + ") VALUES (@" + string.Join(", @", pc.Names) + ")";
            }
            else
            {
                string[] sets = Array.ConvertAll(pc.Names, n => n + " = @" + n);
                pc.AddLong(keyColumn, id);
                sql = "UPDATE " + table + " SET " + string.Join(", ", sets) + " WHERE " + keyColumn + " = @" + keyColumn;
            }
            ExecuteNonQuery(sql, pc);
            return id;
        }

        private MySqlConnection Connection
        {
            get
            {
                if (mConnection.State != ConnectionState.Open) mConnection.Open();
                return mConnection;
            }
        }

        private MySqlCommand CreateCommand(string sql, ParameterCollection pc)
        {
            // The walk goes from the rows of START WITH to the child rows that meet c, as in Oracle.
            sql = ConnectBy.Replace(sql, m =>
                "FROM (WITH RECURSIVE H AS (SELECT T.*, 1 AS \"LEVEL\" FROM " + m.Groups["t"] + " T WHERE " + m.Groups["s"] +
                " UNION ALL SELECT T.*, H.\"LEVEL\" + 1 FROM (SELECT * FROM " + m.Groups["t"] + " WHERE " + m.Groups["c"] +
                ") T JOIN H ON T." + m.Groups["b"] + " = H." + m.Groups["a"] + ") SELECT * FROM H) " + m.Groups["t"]);
            MySqlCommand cmd = new MySqlCommand(sql, Connection, mTransaction);
            if (pc != null) cmd.Parameters.AddRange(pc.Parameters);
            return cmd;
        }
    }
}
