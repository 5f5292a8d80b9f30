// Stand-in for the maker's shared library Beans (not available): the ids of database records
// (users, patients, anything else), each known by its raw form and its hex form.
using System;
using System.Text;
using Beans.Interface;

namespace Beans
{
    /// <summary>
    /// An id given in either form. A non-empty, even-length string of uppercase hex digits that
    /// decodes to printable ASCII is taken as the hex form (IdEsa) and decoded; anything else is
    /// the raw form (IdStr). So new IdMwUser("U0001") and new IdMwUser("5530303031") are the same
    /// id. A raw id that itself looks like such hex (e.g. "4142") would be read as hex.
    /// </summary>
    public abstract class IdMw : IIdMw
    {
        public string IdStr { get; private set; }
        public string IdEsa { get; private set; }

        protected IdMw(string id)
        {
            string decodificato;
            if (ProvaDecodificaEsa(id, out decodificato))
            {
                IdStr = decodificato;
                IdEsa = id;
            }
            else
            {
                IdStr = id;
                IdEsa = ConvertiInEsa(id);
            }
        }

        /// <summary>
        /// Equal when of the same kind with the same raw id.
        /// </summary>
        public override bool Equals(object obj)
        {
            IdMw altro = obj as IdMw;
            return altro != null && altro.GetType() == GetType() && string.Equals(altro.IdStr, IdStr, StringComparison.Ordinal);
        }

        public override int GetHashCode()
        {
            return IdStr == null ? 0 : IdStr.GetHashCode();
        }

        public override string ToString()
        {
            return IdStr ?? string.Empty;
        }

        /// <summary>
        /// Each character as two uppercase hex digits (more for codes above 0xFF); null gives "".
        /// </summary>
        internal static string ConvertiInEsa(string testo)
        {
            if (testo == null)
                return string.Empty;
            StringBuilder sb = new StringBuilder(testo.Length * 2);
            foreach (char c in testo)
                sb.Append(((int)c).ToString("X2"));
            return sb.ToString();
        }

        private static bool ProvaDecodificaEsa(string id, out string decodificato)
        {
            decodificato = null;
            if (string.IsNullOrEmpty(id) || id.Length % 2 != 0)
                return false;
            const string cifre = "0123456789ABCDEF";
            StringBuilder sb = new StringBuilder(id.Length / 2);
            for (int i = 0; i < id.Length; i += 2)
            {
                int alto = cifre.IndexOf(id[i]);
                int basso = cifre.IndexOf(id[i + 1]);
                if (alto < 0 || basso < 0)
                    return false;
                int codice = alto * 16 + basso;
                if (codice < 0x20 || codice > 0x7E)
                    return false;
                sb.Append((char)codice);
            }
            decodificato = sb.ToString();
            return true;
        }
    }

    /// <summary>
    /// The id of a user; a null or empty id throws ArgumentException.
    /// </summary>
    public class IdMwUser : IdMw
    {
        public IdMwUser(string id)
            : base(Verifica(id))
        {
        }

        public static IdMwUser GetIdMw(string id)
        {
            return new IdMwUser(id);
        }

        private static string Verifica(string id)
        {
            if (string.IsNullOrEmpty(id))
                throw new ArgumentException("Id utente vuoto", "id");
            return id;
        }
    }

    /// <summary>
    /// The id of a patient; a null or empty id throws ArgumentException.
    /// </summary>
    public class IdMwPatient : IdMw
    {
        public IdMwPatient(string id)
            : base(Verifica(id))
        {
        }

        private static string Verifica(string id)
        {
            if (string.IsNullOrEmpty(id))
                throw new ArgumentException("Id paziente vuoto", "id");
            return id;
        }
    }

    /// <summary>
    /// Any other id; accepts anything, null included (IdStr null, IdEsa "").
    /// </summary>
    public class IdMwGeneric : IdMw
    {
        public IdMwGeneric(string id)
            : base(id)
        {
        }
    }
}
