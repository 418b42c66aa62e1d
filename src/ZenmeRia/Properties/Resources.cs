namespace ZenmeRia.Properties
{
    /// <summary>
    /// Fixed values of the launcher. MinDiskSpaceSizeValue is in MB, the unit of
    /// MirUtil.GetDiskFreeSpace; StrMinDiskSpaceSize is the same minimum as the popup shows it.
    /// </summary>
    internal static class Resources
    {
        internal const string LauncherUpdaterName = "ZenmeRiaUpdater";

        internal const string ClientRunPath = "Client";

        internal const string MinDiskSpaceSizeValue = "10240";

        internal const string StrMinDiskSpaceSize = "10 GB";
    }
}
