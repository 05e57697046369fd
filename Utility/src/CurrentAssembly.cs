namespace Utility
{
    /// <summary>
    /// Holds the name of the assembly that hosts the side panel; the add-in sets it on start
    /// </summary>
    public static class CurrentAssembly
    {
        /// <summary>
        /// Name of the hosting assembly, for example "FenroDor"
        /// </summary>
        public static string AssemblyName { get; set; } = string.Empty;
    }
}
