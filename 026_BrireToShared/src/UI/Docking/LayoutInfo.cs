using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking;

namespace BrireTo.Shared.UI.Docking
{
    /// <summary>
    /// The open windows of the dock manager (windows.layout.xml).
    /// </summary>
    public class LayoutInfo
    {
        public List<WindowLayoutInfo> Windows { get; set; } = new List<WindowLayoutInfo>();
    }

    public class WindowLayoutInfo
    {
        /// <summary>
        /// "Namespace.Type, Assembly" of the window.
        /// </summary>
        public string TypeName { get; set; }
        public string Key { get; set; }
        public string Text { get; set; }
        public Guid PanelId { get; set; }
        public DockingStyle DockingStyle { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }

    /// <summary>
    /// The windows' own settings by window type and key (windows.settings.xml).
    /// </summary>
    public class SettingsInfo
    {
        public List<WindowSettingsInfo> Windows { get; set; } = new List<WindowSettingsInfo>();
    }

    public class WindowSettingsInfo
    {
        public string Key { get; set; }
        public List<SettingValueInfo> Values { get; set; } = new List<SettingValueInfo>();
    }

    public class SettingValueInfo
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// Where the main form was and how big (windows.form.xml).
    /// </summary>
    public class FormStateInfo
    {
        public FormWindowState WindowState { get; set; }
        public int Left { get; set; }
        public int Top { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }

    public static class FormStateHelper
    {
        /// <summary>
        /// The form's normal bounds (those it returns to from maximized) and its state; a minimized
        /// form is saved as normal.
        /// </summary>
        public static FormStateInfo GetFormState(Form form)
        {
            Rectangle bounds = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
            return new FormStateInfo
            {
                WindowState = form.WindowState == FormWindowState.Minimized ? FormWindowState.Normal : form.WindowState,
                Left = bounds.Left,
                Top = bounds.Top,
                Width = bounds.Width,
                Height = bounds.Height,
            };
        }

        /// <summary>
        /// Puts the form back; bounds that no screen shows any more are left as they are.
        /// </summary>
        public static void SetFormState(Form form, FormStateInfo info)
        {
            var bounds = new Rectangle(info.Left, info.Top, info.Width, info.Height);
            if (bounds.Width > 0 && bounds.Height > 0 && Screen.AllScreens.Length > 0 && Array.Exists(Screen.AllScreens, p => p.WorkingArea.IntersectsWith(bounds)))
            {
                form.StartPosition = FormStartPosition.Manual;
                form.Bounds = bounds;
            }
            form.WindowState = info.WindowState;
        }
    }
}
