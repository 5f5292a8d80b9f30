// Namespaces that Sylenor.cs imports and whose types this build does not need.
namespace DAO.Sylenor.SylenorDB
{
}

namespace DAO.MillePat
{
}

namespace Elvetia.Sylenor.Services
{
}
