/*
 * Declares debug logging of text, XML or bytes to a relative file name, and of request and
 * response text keyed by project and service with an .xml default extension; bGetUniqueFilename
 * picks unique file naming.
 */
using System.Xml;

namespace Elvetia.Sylenor.Contract
{
    public interface IDebugLogManager
    {
        void Log(string logString, string relFileName, bool bGetUniqueFilename);
        void Log(XmlDocument logXmlDocument, string relFileName, bool bGetUniqueFilename);
        void Log(byte[] logByteArray, string relFileName, bool bGetUniqueFilename);
        void LogRequest(string logString, string project, string service, bool bGetUniqueFilename, string fileExt = ".xml");
        void LogResponse(string logString, string project, string service, bool bGetUniqueFilename, string fileExt = ".xml");
    }
}
