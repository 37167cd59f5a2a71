using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking;
using BrireTo.Controls;
using BrireTo.Shared.UI.Docking;

namespace BrireTo.Docking.WinForms
{
    /// <summary>
    /// Opens, tracks and closes the dock windows of the main form, and gives their layout and
    /// settings to be saved and restored.
    /// </summary>
    public interface IDockManager
    {
        event Action<DockControl> OnOpenControl;
        event Action<DockControl> OnCloseControl;
        event Action<DockControl> OnFocusControl;

        DockControl Open(Type type);
        DockControl Open(Type type, object key);
        void CloseAll(bool removeSettings);
        DockControl[] GetDockControls();
        DockControl[] GetDockControls(DockingStyle dockingStyle);
        LayoutInfo GetLayout();
        void SetLayout(LayoutInfo layout);
        SettingsInfo GetSettings();
        void SetSettings(SettingsInfo settings);
    }

    /// <summary>
    /// Each window sits in a dock panel of its own inside the root control: docked to a side, or
    /// filling the document area (the window brought to the front is the one shown). A window of a
    /// type is opened once per key: opening it again shows the open one.
    /// </summary>
    public class DockManager : IDockManager
    {
        private readonly Control root;
        private readonly List<DockControl> controls = new List<DockControl>();

        /// <summary>
        /// The settings of windows by type and key, kept for windows that are closed or not yet
        /// open.
        /// </summary>
        private readonly Dictionary<string, ControlSettings> settings = new Dictionary<string, ControlSettings>();

        public DockManager(Control root)
        {
            this.root = root;
        }

        public event Action<DockControl> OnOpenControl;
        public event Action<DockControl> OnCloseControl;
        public event Action<DockControl> OnFocusControl;

        public DockControl Open(Type type)
        {
            return Open(type, null);
        }

        public DockControl Open(Type type, object key)
        {
            DockControl control = Find(type, key);
            if (control != null)
            {
                control.Show();
                return control;
            }

            control = (DockControl)Activator.CreateInstance(type);
            if (control.UseGuidAsKey && key == null)
                key = Guid.NewGuid().ToString();
            control.Key = key;
            control.Manager = this;

            var panel = new DockPanel();
            panel.Text = control.Text;
            panel.ImageOptions.SvgImage = control.ImageOptions.SvgImage;
            if (control.UseGuidAsKey && Guid.TryParse(key as string, out Guid guid))
                panel.ID = guid;
            control.Panel = panel;
            // a floating window the user closes closes the window it holds, once its event is over
            panel.ClosingPanel += (sender, e) =>
            {
                e.Cancel = true;
                control.BeginInvoke((Action)(() => Close(control, true)));
            };
            control.Dock = DockStyle.Fill;
            panel.ControlContainer.Controls.Add(control);
            root.Controls.Add(panel);
            panel.Dock = control.InitialDockLocation;
            if (control.InitialDockLocation == DockingStyle.Left || control.InitialDockLocation == DockingStyle.Right)
                panel.Width = Math.Max(control.Width, 200);
            else if (control.InitialDockLocation == DockingStyle.Top || control.InitialDockLocation == DockingStyle.Bottom)
                panel.Height = Math.Max(control.Height, 150);
            panel.BringToFront();

            string settingsKey = GetSettingsKey(control);
            if (settingsKey != null && settings.TryGetValue(settingsKey, out ControlSettings saved))
                control.Settings = Copy(saved);

            controls.Add(control);
            control.Enter += (sender, e) => OnFocusControl?.Invoke((DockControl)sender);
            control.Init();
            panel.Text = control.Text;

            OnOpenControl?.Invoke(control);
            return control;
        }

        internal void Close(DockControl control, bool removeSettings)
        {
            if (!controls.Contains(control))
                return;

            control.Closing();

            string settingsKey = GetSettingsKey(control);
            if (removeSettings && settingsKey != null)
                settings.Remove(settingsKey);
            else if (settingsKey != null)
                settings[settingsKey] = Copy(control.Settings);

            controls.Remove(control);
            DockPanel panel = control.Panel;
            panel?.ControlContainer.Controls.Remove(control);
            if (panel != null)
            {
                root.Controls.Remove(panel);
                panel.Dispose();
            }
            control.Manager = null;
            control.Dispose();

            OnCloseControl?.Invoke(control);
        }

        public void CloseAll(bool removeSettings)
        {
            foreach (DockControl control in controls.ToArray())
                Close(control, removeSettings);
        }

        public DockControl[] GetDockControls()
        {
            return controls.ToArray();
        }

        public DockControl[] GetDockControls(DockingStyle dockingStyle)
        {
            return controls.Where(p => p.Panel != null && p.Panel.Dock == dockingStyle).ToArray();
        }

        /// <summary>
        /// The open windows that persist their state, keyed by nothing or by a string (other keys
        /// cannot be written to a file), in the order they were opened.
        /// </summary>
        public LayoutInfo GetLayout()
        {
            var layout = new LayoutInfo();
            foreach (DockControl control in controls)
            {
                if (!control.PersistState || (control.Key != null && !(control.Key is string)))
                    continue;
                layout.Windows.Add(new WindowLayoutInfo
                {
                    TypeName = GetTypeName(control.GetType()),
                    Key = (string)control.Key,
                    Text = control.Text,
                    PanelId = control.Panel.ID,
                    DockingStyle = control.Panel.Dock,
                    Width = control.Panel.Width,
                    Height = control.Panel.Height,
                });
            }
            return layout;
        }

        /// <summary>
        /// Opens the windows of a saved layout where they were docked, each told afterwards by
        /// AfterApplyWorkspace; windows whose type no longer loads are skipped.
        /// </summary>
        public void SetLayout(LayoutInfo layout)
        {
            foreach (WindowLayoutInfo info in layout.Windows)
            {
                Type type = Type.GetType(info.TypeName, false);
                if (type == null || !typeof(DockControl).IsAssignableFrom(type))
                    continue;

                DockControl control = Open(type, info.Key);
                DockPanel panel = control.Panel;
                if (info.PanelId != Guid.Empty)
                    panel.ID = info.PanelId;
                if (!string.IsNullOrEmpty(info.Text))
                    control.Text = info.Text;
                panel.Dock = info.DockingStyle;
                if (info.DockingStyle == DockingStyle.Left || info.DockingStyle == DockingStyle.Right)
                    panel.Width = info.Width;
                else if (info.DockingStyle == DockingStyle.Top || info.DockingStyle == DockingStyle.Bottom)
                    panel.Height = info.Height;
                control.AfterApplyWorkspace();
            }
        }

        /// <summary>
        /// The settings of the open windows and those kept for closed ones.
        /// </summary>
        public SettingsInfo GetSettings()
        {
            foreach (DockControl control in controls)
            {
                string settingsKey = GetSettingsKey(control);
                if (settingsKey != null)
                    settings[settingsKey] = Copy(control.Settings);
            }

            var info = new SettingsInfo();
            foreach (KeyValuePair<string, ControlSettings> pair in settings.OrderBy(p => p.Key))
            {
                var window = new WindowSettingsInfo { Key = pair.Key };
                foreach (KeyValuePair<string, string> value in pair.Value)
                    window.Values.Add(new SettingValueInfo { Name = value.Key, Value = value.Value });
                info.Windows.Add(window);
            }
            return info;
        }

        /// <summary>
        /// Takes saved settings: open windows get theirs now, the others when they open.
        /// </summary>
        public void SetSettings(SettingsInfo info)
        {
            foreach (WindowSettingsInfo window in info.Windows)
            {
                var values = new ControlSettings();
                foreach (SettingValueInfo value in window.Values)
                    values[value.Name] = value.Value;
                settings[window.Key] = values;
            }
            foreach (DockControl control in controls)
            {
                string settingsKey = GetSettingsKey(control);
                if (settingsKey != null && settings.TryGetValue(settingsKey, out ControlSettings saved))
                    control.Settings = Copy(saved);
            }
        }

        private DockControl Find(Type type, object key)
        {
            return controls.FirstOrDefault(p => p.GetType() == type && Equals(p.Key, key));
        }

        /// <summary>
        /// "Type, Assembly" and the key, when the key is a string or nothing; null otherwise.
        /// </summary>
        private static string GetSettingsKey(DockControl control)
        {
            if (control.Key != null && !(control.Key is string))
                return null;
            return GetTypeName(control.GetType()) + "|" + (string)control.Key;
        }

        private static string GetTypeName(Type type)
        {
            return type.FullName + ", " + type.Assembly.GetName().Name;
        }

        private static ControlSettings Copy(ControlSettings source)
        {
            var copy = new ControlSettings();
            foreach (KeyValuePair<string, string> pair in source)
                copy[pair.Key] = pair.Value;
            return copy;
        }
    }
}
