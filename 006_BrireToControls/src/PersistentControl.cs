using System;
using System.IO;
using System.Xml.Serialization;
using BrireTo.Installation;

namespace BrireTo.Controls
{
    /// <summary>
    /// The settings of a persistent control, written as XML under its window's guid.
    /// </summary>
    public interface IPersistentConfiguration
    {
    }

    /// <summary>
    /// Arguments a persistent window is opened with; the text is the window's key and caption.
    /// </summary>
    public abstract class PersistentArgs : EventArgs, IPersistentArgs
    {
        public abstract string Text { get; }

        /// <summary>
        /// By default the same text gives the same guid, so reopening the same args finds the
        /// same window and settings.
        /// </summary>
        public virtual Guid GetGUID()
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
                return new Guid(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(Text ?? string.Empty)));
        }

        public string GetGUIDstring()
        {
            return GetGUID().ToString();
        }
    }

    /// <summary>
    /// A framework control whose configuration T is built from the args it is opened with,
    /// saved on close and loaded again the next time its window (same guid) opens.
    /// </summary>
    public abstract class PersistentControl<T> : FrameworkControl, IPersistentControl where T : class, IPersistentConfiguration
    {
        protected T configuration;
        protected Guid guid;

        public event Action<IPersistentArgs> OnArgsChanged;

        public bool IsInitializedFromGUI { get; private set; }
        public T Configuration => configuration;

        /// <summary>
        /// The folder settings are kept in; the user's config folder by default.
        /// </summary>
        public static string SettingsFolder { get; set; }

        protected string SettingsFile => Path.Combine(SettingsFolder ?? Path.Combine(AppDataFolders.Config.FullName, "controls"), GetType().Name + "_" + guid + ".xml");

        public void SetGuid(Guid guid)
        {
            this.guid = guid;
            OnSetGuid();
        }

        /// <summary>
        /// Sets the control up from the args the user opened it with.
        /// </summary>
        public void SetArgs(IPersistentArgs args)
        {
            if (framework == null)
                Init(null, null, args);
            IsInitializedFromGUI = true;
            OnSetConfiguration(OnSetArgs(args));
        }

        public void LoadSettings()
        {
            if (framework == null)
                Init(null, null);
            if (!File.Exists(SettingsFile))
                return;
            T loaded;
            using (var stream = File.OpenRead(SettingsFile))
                loaded = (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            OnSetConfiguration(loaded);
        }

        public void SaveSettings()
        {
            if (configuration == null)
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
            using (var stream = File.Create(SettingsFile))
                new XmlSerializer(typeof(T)).Serialize(stream, configuration);
        }

        protected void ChangeArgs(IPersistentArgs args)
        {
            OnArgsChanged?.Invoke(args);
        }

        protected virtual void OnSetGuid()
        {
        }

        protected abstract T OnSetArgs(IPersistentArgs args);

        protected abstract void OnSetConfiguration(T configuration);
    }
}
