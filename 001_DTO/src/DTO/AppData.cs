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

        /// <summary>
        /// The feature saved in the user's config as FloifyFeature; Map Floify Branch opens the
        /// Data Sync popup for SyncUp.
        /// </summary>
        public enum Feature
        {
            SyncUp = 3
        }
    }
}
