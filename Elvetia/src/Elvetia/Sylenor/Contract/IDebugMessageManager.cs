/*
 * Declares debug messages tagged with an error level, a warning that asks for exit confirmation,
 * lookup of a forced exchange file per project and service, and three debugging-mode checks.
 */
using System.Runtime.CompilerServices;

namespace Elvetia.Sylenor.Contract
{
    public interface IDebugMessageManager
    {
        void MsgDbg(string functionName, string message, Utility.Tools.ErrorLevelTypes erroLevelType);
        /// <summary>
        /// When callers omit them, the caller-info attributes fill functionName, sourceFilePath and
        /// sourceLineNumber from the call site.
        /// </summary>
        void MsgDbg(string message, Utility.Tools.ErrorLevelTypes erroLevelType, [CallerMemberName]string functionName = "", [CallerFilePath]string sourceFilePath = "", [CallerLineNumber]int sourceLineNumber = 0);
        bool ShowWarningAndAskConfirmationToExit(string messageHeader, string messageBody, string title, bool isDebugMessage);
        string GetForcedExchangeFile(string projectId, string servizio, bool getResponseType = true);

        bool IsMwDebugging();

        bool IsGateDebugging();

        bool IsGateDeveloping();
    }
}
