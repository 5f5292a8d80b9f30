// Stand-in for the maker's shared library Beans (not available): the interfaces of namespace
// Beans.Interface the parts call.
namespace Beans.Interface
{
    /// <summary>
    /// The id of a record of the medical-record database, in its two forms.
    /// </summary>
    public interface IIdMw
    {
        /// <summary>
        /// The raw database id, e.g. "U0001".
        /// </summary>
        string IdStr { get; }

        /// <summary>
        /// The hex ("esadecimale") form of IdStr: each character as two uppercase hex digits,
        /// e.g. "5530303031".
        /// </summary>
        string IdEsa { get; }
    }

    public interface IComune
    {
        string CodiceCatastale { get; }
        string Nome { get; }
        string CodiceIstat { get; }
    }

    public interface IPaziente
    {
        string Cognome { get; }
        string Nome { get; }
        IIdMw IdMw { get; }
    }
}
