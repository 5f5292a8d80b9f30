using Beans;
using Elvetia.Sylenor.Contract;

namespace DAO
{
    /// <summary>
    /// The signed-in user's Sistema TS credentials, kept among the user's options.
    /// </summary>
    public class CredenzialiManager
    {
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(CredenzialiManager));

        private readonly ISylenor sylenor;

        public CredenzialiManager(ISylenor sylenor)
        {
            this.sylenor = sylenor;
        }

        /// <summary>
        /// The credentials as stored (sogei_uid, sogei_pwd, sogei_pin, sogei_usesmartcard); missing ones are empty.
        /// </summary>
        public Credenziali GetCredenzialiLight(ISylenor sylenor)
        {
            Credenziali credenziali = new Credenziali();
            credenziali.Username = sylenor.GetOpzione(TipoOpzione.Utente, "sogei_uid");
            credenziali.Password = sylenor.GetOpzione(TipoOpzione.Utente, "sogei_pwd");
            credenziali.Pincode = sylenor.GetOpzione(TipoOpzione.Utente, "sogei_pin");
            credenziali.UseSmartCard = Elvetia.Sylenor.Contract.Utils.StrToYesNo(sylenor.GetOpzione(TipoOpzione.Utente, "sogei_usesmartcard"), false);
            logger.Debug("Credenziali lette per " + credenziali.Username);
            return credenziali;
        }
    }
}
