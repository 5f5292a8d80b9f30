/*
 * Declares how X509 certificates are looked up by key name at ASL, region or nation scope, added
 * or removed per key, region and ASL, or fetched from a store by serial number.
 */
using System.Security.Cryptography.X509Certificates;

namespace Elvetia.Sylenor.Contract
{
    public interface ICertificateManager
    {
        X509Certificate2 getResourceForAsl(string keyName, string region, string asl);
        X509Certificate2 getResourceForRegion(string keyName, string region);
        X509Certificate2 getResourceForNation(string keyName);
        bool remove(string keyName, string region, string asl);
        bool add(string keyName, string region, string asl, X509Certificate2 value, bool replace = false);
        X509Certificate2 getResourceFromStore(string SerialNumber);
    }
}
