using System;
using System.CodeDom.Compiler;
using System.IO;

namespace BrireTo.Shared
{
    /// <summary>
    /// The properties, output and error-list panes of the shell (see ToolWindowManager).
    /// </summary>
    public interface IToolWindowManager
    {
        event EventHandler<PropertyObjectEventArgs> PropertyValueChanged;

        void ShowProperties(IPropertyEditable control, bool focus);
        void UpdateProperties();
        void ClearOutput();
        void ShowOutput();
        void ShowErrorList();
        void ClearErrorList();
        void CloseErrorList();
        void SetErrors(CompilerErrorCollection errors);
    }

    /// <summary>
    /// A window the timer manager refreshes while it is open.
    /// </summary>
    public interface IUpdatableToolWindow
    {
        void Update();
    }

    /// <summary>
    /// A window whose selected object the properties pane shows.
    /// </summary>
    public interface IPropertyEditable
    {
        object PropertyObject { get; }
    }

    /// <summary>
    /// The code editors of the program: save all open files, reload one changed on disk.
    /// </summary>
    public interface IEditorManager
    {
        void SaveAll();
        void Reload(FileInfo file);
    }
}
