namespace BrireTo.Shared.Python
{
    /// <summary>
    /// Which Python runs a packaged solution's main file.
    /// </summary>
    public enum PythonType
    {
        IronPython,
        CPython
    }
}
