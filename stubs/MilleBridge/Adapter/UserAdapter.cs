// Stand-in for the maker's bridge to the medical-record database (not available): users.
using System;
using System.Collections.Generic;
using System.Data;
using Beans;
using MilleBridge.Adapter.Interface;

namespace MilleBridge.Adapter
{
    public class UserAdapter : AdapterBase, IUserAdapter<IUser>
    {
        private const string SELECT = "SELECT u.id, u.username, u.password, u.password_criptata, u.password_provvisoria, u.tipo, u.contratto, " +
            "u.cognome, u.nome, u.codice_fiscale, u.partita_iva, u.codice_regione FROM utenti u ";

        public UserAdapter(Utility.DBConnectionParams backEnd) : base(backEnd) { }

        /// <summary>
        /// The user who signs in with that name, in any case; null when there is none.
        /// </summary>
        public IUser GetUserFromUsername(string username)
        {
            return Primo(_db.Select(SELECT + "WHERE upper(u.username) = upper(@username)", "username", username), Crea);
        }

        public IUser GetUserFromCF(string codiceFiscale)
        {
            return Primo(_db.Select(SELECT + "WHERE upper(u.codice_fiscale) = upper(@cf) ORDER BY u.id", "cf", codiceFiscale), Crea);
        }

        public IUser GetUserFromId(string idStr)
        {
            return Primo(_db.Select(SELECT + "WHERE u.id = @id", "id", idStr), Crea);
        }

        public List<IUser> GetTitolariACuiSonoAssociato(IdMwUser id)
        {
            return Database.Lista(_db.Select(SELECT + "JOIN associazioni a ON a.id_titolare = u.id WHERE a.id_utente = @id ORDER BY u.id",
                "id", id.IdStr), Crea);
        }

        public List<IUser> GetList(TipoUtente tipo)
        {
            // The kinds have two names each (Titolare is PLSTitolare), so they are compared as values.
            return Database.Lista(_db.Select(SELECT + "ORDER BY u.id"), Crea).FindAll(u => u.Tipo == tipo);
        }

        private static IUser Crea(DataRow r)
        {
            User u = new User();
            u.IdMw = new IdMwUser(Database.Stringa(r, "id"));
            u.Username = Database.Stringa(r, "username");
            u.Password = Database.Stringa(r, "password");
            u.PasswordCriptata = Database.Booleano(r, "password_criptata");
            u.PasswordProvvisoria = Database.Booleano(r, "password_provvisoria");
            u.Tipo = (TipoUtente)Enum.Parse(typeof(TipoUtente), Database.Stringa(r, "tipo"));
            u.Contratto = (TipoContratto)Enum.Parse(typeof(TipoContratto), Database.Stringa(r, "contratto"));
            u.Cognome = Database.Stringa(r, "cognome");
            u.Nome = Database.Stringa(r, "nome");
            u.CodiceFiscale = Database.Stringa(r, "codice_fiscale");
            u.PartitaIva = Database.Stringa(r, "partita_iva");
            u.CodiceRegione = Database.Stringa(r, "codice_regione");
            return u;
        }
    }
}
