namespace ChartboostSDK
{
    /// <summary>
    /// The various level progression metrics. Each enum has an underlying numeric value that should be mapped internally using the old value.
    /// </summary>
    public enum CBLevelType
    {
        /// <summary>
        /// The values are explicit and start at 1, so renumbering changes what each maps to.
        /// </summary>
        HIGHEST_LEVEL_REACHED           = 1,
        CURRENT_AREA                    = 2,
        CHARACTER_LEVEL                 = 3,
        OTHER_SEQUENTIAL                = 4,
        OTHER_NONSEQUENTIAL             = 5
    }
}
