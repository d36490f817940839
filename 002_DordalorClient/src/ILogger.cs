/*
 * Declares log reset and header access, plus string helpers for preparing URLs and email addresses
 * for log output.
 */
using System.Security.Cryptography.X509Certificates;

namespace Dordalor.Client {
    public interface ILogger {
        void Reset();
        string Header { get; }
        string RemoveSensitiveDataFromUrlForLogging(string url, string paramName);
        string ObfuscateEmail(string email);
    }
}
