namespace TorleTor.Projects
{
    /// <summary>
    /// Unknown covers output kinds not matched as Exe or Library.
    /// </summary>
    internal enum ProjectOutputType
    {
        Exe,
        Library,
        Unknown
    }

    /// <summary>
    /// These are all the project types that are used
    /// </summary>
    internal enum ProjectType
    {
        /// <summary>
        /// Solution folders are listed beside real projects.
        /// </summary>
        SolutionFolder,
        CSharp,
        Python,
        Unknown
    }
}
