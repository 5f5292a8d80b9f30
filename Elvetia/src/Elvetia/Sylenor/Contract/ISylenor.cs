using System.Collections.Generic;

using Beans;

namespace Elvetia.Sylenor.Contract
{
    /// <summary>
    /// The medical-record database as the programs see it: sign-in, the signed-in user, options
    /// and the patient list.
    /// </summary>
    public interface ISylenor
    {
        /// <summary>
        /// Signs in the user for the calling program; throws when the sign-in fails.
        /// </summary>
        void Connetti(string swChiamante, string idApplicazione, string username, string password, string url);

        /// <summary>
        /// The signed-in user, null before Connetti.
        /// </summary>
        User User { get; }

        void Disconnetti();

        string GetOpzione(TipoOpzione tipo, string chiave);

        void SetOpzione(TipoOpzione tipo, string chiave, string valore);

        List<Paziente> GetListaPazienti(string cognome, string nome, bool includiRevocati, bool includiDeceduti, int maxRows);
    }
}
