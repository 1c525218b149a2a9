namespace Silver.Configuration
{
  /// <summary>
  /// List of parts of the Silver Application.
  /// </summary>
  public enum ApplicationParts
  {
    /// <summary>
    /// Solution Settings
    /// </summary>
    Settings = 1,
    /// <summary>
    /// User Management
    /// </summary>
    UserManagement = 2,
    /// <summary>
    /// Domains
    /// </summary>
    Domains = 4,
    /// <summary>
    /// Solutions
    /// </summary>
    Solutions = 8,
    /// <summary>
    /// All
    /// </summary>
    All = 15
  }
}
