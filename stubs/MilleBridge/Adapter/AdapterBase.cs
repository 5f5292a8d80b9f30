// Stand-in for the maker's bridge to the medical-record database (not available): what every adapter shares,
// the database and the helpers of its queries.
using System;
using System.Data;

namespace MilleBridge.Adapter
{
    public abstract class AdapterBase
    {
        protected readonly Database _db;

        protected AdapterBase(Utility.DBConnectionParams backEnd)
        {
            _db = new Database(backEnd);
        }

        /// <summary>
        /// The first row made into an object; null when there is none.
        /// </summary>
        protected static T Primo<T>(DataTable dt, Func<DataRow, T> crea) where T : class
        {
            return dt.Rows.Count == 0 ? null : crea(dt.Rows[0]);
        }

        /// <summary>
        /// The value of an optional filter: the queries read '' as "any".
        /// </summary>
        protected static string Qualsiasi(string valore)
        {
            return valore ?? string.Empty;
        }

        /// <summary>
        /// Newest first by the given date column when the parameter @perData is true, then by id.
        /// </summary>
        protected static string OrdinePerData(string colonnaData, string colonnaId)
        {
            return " ORDER BY CASE WHEN @perData THEN " + colonnaData + " END DESC NULLS LAST, " + colonnaId;
        }
    }
}
