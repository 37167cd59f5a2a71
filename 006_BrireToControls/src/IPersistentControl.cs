using System;

namespace BrireTo.Controls
{
    // this is a plugin-interface to a persistent control
    public interface IPersistentControl 
    {
        /// <summary>
        /// Implementations say whether they were set up from the GUI.
        /// </summary>
        bool IsInitializedFromGUI { get; }
        string Name { get; set; }
        event Action<IPersistentArgs> OnArgsChanged;
        /// <summary>
        /// Sets the identity the control uses when loading and saving its settings.
        /// </summary>
        void SetGuid(Guid guid);
        void SetArgs(IPersistentArgs args);
        void LoadSettings();
        void SaveSettings();
    }

    /// <summary>
    /// Arguments of a persistent control.
    /// </summary>
    public interface IPersistentArgs
    {
        string Text { get; }
        Guid GetGUID();
    }
}
