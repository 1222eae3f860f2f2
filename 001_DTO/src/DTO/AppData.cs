namespace DTO
{
    /// <summary>
    /// Process-wide state shared through static properties, so every form and service reads the
    /// same configuration and token; both stay null until something assigns them.
    /// </summary>
    public class AppData
    {
        public static Config.CDOConfig CdoConfig { get; set; }
        public static AuthResponse AuthResponse { get; set; } 
    }
}
