/*
 * Read-only SMTP settings: server address and port, domain, username and password, an
 * authentication-required flag, and SSL switch.
 */
namespace Silver.Configuration
{
    public interface ISMTPSettings
    {
        string SmtpServerAddress { get; }
        int SmtpServerPort { get; }
        string SmtpServerUserDomain { get; }
        string SmtpServerUsername { get; }
        string SmtpServerPassword { get; }
        bool SmtpServerRequiresAuthentication { get; }
          bool EnableSSL { get; }
    }
}
