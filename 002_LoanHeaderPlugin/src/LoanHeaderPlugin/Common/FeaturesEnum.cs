namespace LoanHeaderPlugin.Common
{
    /// <summary>
    /// The feature saved in the user's config as FloifyFeature; Map Floify Branch opens the Data
    /// Sync popup for EncompassDataSync.
    /// </summary>
    public enum FeaturesEnum
    {
        EncompassDataSync = 3
    }
}
