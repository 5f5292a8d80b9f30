// Stand-in for the maker's shared library Beans (not available): namespace Beans.Exceptions, which
// the parts import; nothing from it is called.
using System;

namespace Beans.Exceptions
{
    /// <summary>
    /// A failure reported by the medical-record database.
    /// </summary>
    public class MwException : Exception
    {
        public MwException(string message)
            : base(message)
        {
        }
    }
}
