// Stand-in for the maker's shared library Beans (not available): namespace Beans.MillePat, which
// the parts import; nothing from it is called.
namespace Beans.MillePat
{
    public static class MillePatConstants
    {
        /// <summary>
        /// The executable of the host program whose automation object the DAO drives.
        /// </summary>
        public const string NomeProgrammaOspite = "millepat.exe";
    }
}
