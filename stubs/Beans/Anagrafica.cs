// Stand-in for the maker's shared library Beans (not available): patients and municipalities, with
// only the members the parts use.
using System;
using Beans.Interface;

namespace Beans
{
    /// <summary>
    /// A patient of the medical-record database.
    /// </summary>
    public class Paziente : IPaziente
    {
        public IIdMw IdMw { get; set; }
        public string Cognome { get; set; }
        public string Nome { get; set; }
        public string CodiceFiscale { get; set; }
        public DateTime? DataNascita { get; set; }

        /// <summary>
        /// The holder (doctor) the patient is registered with.
        /// </summary>
        public IdMwUser IDTitolare { get; set; }
    }

    public class Comune : IComune
    {
        public string Nome { get; set; }
        public string CodiceIstat { get; set; }
        public string CodiceCatastale { get; set; }
        public string Cap { get; set; }
        public string Provincia { get; set; }
    }
}
