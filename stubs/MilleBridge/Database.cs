// Stand-in for the maker's bridge to the medical-record database (not available): every adapter reads
// the PostgreSQL stand-in through Npgsql, with values as parameters.
using System;
using System.Collections.Generic;
using System.Data;
using Npgsql;

namespace MilleBridge
{
    /// <summary>
    /// Runs a query on the database that a DBConnectionParams names and hands back the rows.
    /// </summary>
    public class Database
    {
        private readonly Utility.DBConnectionParams _backEnd;

        public Database(Utility.DBConnectionParams backEnd)
        {
            if (backEnd == null || string.IsNullOrEmpty(backEnd.ConnectionString))
                throw new ArgumentException("Parametri di connessione al database mancanti");
            _backEnd = backEnd;
        }

        /// <summary>
        /// The rows of a query; parameters are given in pairs, name then value.
        /// </summary>
        public DataTable Select(string sql, params object[] parametri)
        {
            using (NpgsqlConnection conn = new NpgsqlConnection(_backEnd.ConnectionString))
            using (NpgsqlCommand cmd = Comando(conn, sql, parametri))
            {
                conn.Open();
                DataTable dt = new DataTable();
                using (NpgsqlDataReader reader = cmd.ExecuteReader())
                {
                    dt.Load(reader);
                }
                return dt;
            }
        }

        /// <summary>
        /// Runs a statement and returns the rows it touched.
        /// </summary>
        public int Execute(string sql, params object[] parametri)
        {
            using (NpgsqlConnection conn = new NpgsqlConnection(_backEnd.ConnectionString))
            using (NpgsqlCommand cmd = Comando(conn, sql, parametri))
            {
                conn.Open();
                return cmd.ExecuteNonQuery();
            }
        }

        private static NpgsqlCommand Comando(NpgsqlConnection conn, string sql, object[] parametri)
        {
            NpgsqlCommand cmd = new NpgsqlCommand(sql, conn);
            for (int i = 0; i + 1 < parametri.Length; i += 2)
            {
                cmd.Parameters.AddWithValue((string)parametri[i], parametri[i + 1] ?? DBNull.Value);
            }
            return cmd;
        }

        public static string Stringa(DataRow r, string colonna)
        {
            return r.IsNull(colonna) ? null : Convert.ToString(r[colonna]);
        }

        public static bool Booleano(DataRow r, string colonna)
        {
            return !r.IsNull(colonna) && (bool)r[colonna];
        }

        public static DateTime? Data(DataRow r, string colonna)
        {
            return r.IsNull(colonna) ? (DateTime?)null : (DateTime)r[colonna];
        }

        public static List<T> Lista<T>(DataTable dt, Func<DataRow, T> crea)
        {
            List<T> lista = new List<T>();
            foreach (DataRow r in dt.Rows)
                lista.Add(crea(r));
            return lista;
        }
    }
}
