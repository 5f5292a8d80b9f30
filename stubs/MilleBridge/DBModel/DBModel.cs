// Stand-in for the maker's bridge to the medical-record database (not available): table rows.
using System;

namespace MilleBridge.DBModel
{
    /// <summary>
    /// A row of user_opzioni: one option of one user.
    /// </summary>
    public class user_opzioni
    {
        public string userid { get; set; }
        public string opzione { get; set; }
        public string valore { get; set; }
        public DateTime data_upd { get; set; }
    }

    /// <summary>
    /// A row of elenco_tabelle: a value of a table-driven option.
    /// </summary>
    public class elenco_tabelle
    {
        public string tabella { get; set; }
        public string chiave1 { get; set; }
    }
}
