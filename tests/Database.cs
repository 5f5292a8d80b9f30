using System.Configuration;
using Utility;

namespace Tests
{
    /// <summary>
    /// The host database stand-in that scripts/test.sh starts from the seed, as the tests' configuration names it.
    /// </summary>
    public static class Database
    {
        public static DBConnectionParams BackEnd
        {
            get
            {
                ConnectionStringSettings cs = ConfigurationManager.ConnectionStrings["Sylenor"];
                return new DBConnectionParams(cs.ConnectionString, cs.ProviderName);
            }
        }
    }
}
