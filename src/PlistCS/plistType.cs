namespace PlistCS
{
    /// <summary>
    /// Plist Type
    /// </summary>
    public enum plistType
    {
        /// <summary>
        /// Automatic: only supported in ReadFromFile as it checks the first few bytes to check the type.
        /// </summary>
        Auto = 0,
        /// <summary>
        /// Binary Plist e.g. from Mac OS x
        /// </summary>
        Binary,
        /// <summary>
        /// XML Plist
        /// </summary>
        Xml
    }
}
