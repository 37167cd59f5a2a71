/*
 * Tracks the docked Properties, Output and Error List windows through the dock manager's open and
 * close events, and offers commands to show, clear or fill them. A reference is held only while
 * its window is open, so most commands do nothing when the window is closed. When another control
 * that offers properties gets focus, its object is shown in the Properties window. An edited
 * object is saved through the framework's matching manager, and then PropertyValueChanged is
 * raised.
 */
using System;
using BrireTo.Docking.WinForms;
using System.Windows.Forms;
using BrireTo.Controls;
using System.CodeDom.Compiler;

namespace BrireTo.Shared
{
    public class ToolWindowManager : IToolWindowManager
    {
        private IDockManager manager;
        private PropertiesWindow wndProperties;
        private OutputWindow wndOutput;
        private ErrorListWindow wndErrorList;

        public event EventHandler<PropertyObjectEventArgs> PropertyValueChanged;

        public ToolWindowManager(IDockManager manager)
        {
            this.manager = manager;
            manager.OnOpenControl += Manager_OnOpenControl;
            manager.OnCloseControl += Manager_OnCloseControl;
            manager.OnFocusControl += Manager_OnFocusControl;
        }

        public void ShowProperties(IPropertyEditable control, bool focus)
        {
            // The window is opened only when focus is true; otherwise an already open Properties
            // window is updated, and nothing happens if none is open.
            if (focus == true) manager.Open(typeof(PropertiesWindow));
            if (wndProperties != null) wndProperties.SetPropertyObject(control.PropertyObject);
        }

        public void UpdateProperties()
        {
            // Passing the current object back to the window makes it show that object's values
            // again.
            if (wndProperties != null) wndProperties.SetPropertyObject(wndProperties.PropertyObject);
        }

        public void ClearOutput()
        {
            if (wndOutput != null) wndOutput.ClearOutput();
        }

        public void ShowOutput()
        {
            Global.DockManager.Open(typeof(OutputWindow));
        }

        public void ShowErrorList()
        {
            Global.DockManager.Open(typeof(ErrorListWindow));
        }

        public void ClearErrorList()
        {
            if (wndErrorList != null) wndErrorList.ClearErrors();
        }

        public void CloseErrorList()
        {
            if (wndErrorList != null) wndErrorList.Close(true);
        }

        public void SetErrors(CompilerErrorCollection errors)
        {
            // ShowErrorList opens the window through the dock manager, and the next line depends
            // on that open having set wndErrorList through Manager_OnOpenControl.
            if (wndErrorList==null) ShowErrorList();
            wndErrorList.SetErrors(errors);
        }

        private void Manager_OnOpenControl(DockControl control)
        {
            // These checks are not exclusive, so a control that matches more than one type is
            // stored in each matching field.
            if (control is PropertiesWindow)
            {
                wndProperties = (PropertiesWindow)control;
                wndProperties.PropertyValueChanged += wndProperties_PropertyValueChanged;
            }

            if (control is OutputWindow)
            {
                wndOutput = (OutputWindow)control;
            }

            if (control is ErrorListWindow)
            {
                wndErrorList = (ErrorListWindow)control;
            }
        }

        private void Manager_OnCloseControl(DockControl control)
        {
            if (control is PropertiesWindow) wndProperties = null;
            if (control is OutputWindow) wndOutput = null;
            if (control is ErrorListWindow) wndErrorList = null;
        }

        private void Manager_OnFocusControl(DockControl obj)
        {
            // The Properties window is skipped, so focusing it keeps the object it already shows.
            if (obj is PropertiesWindow) return;

            if (obj is IPropertyEditable)
            {
                ShowProperties((IPropertyEditable)obj, false);
            }
        }

        private void wndProperties_PropertyValueChanged(object sender, EventArgs e)
        {
            object obj = wndProperties.PropertyObject;

            if (obj is Instrument)
            {
                Global.Framework.InstrumentManager.Save((Instrument)obj);
                Global.Framework.InstrumentManager.Server.Flush();
            }
            if (obj is IProvider)
            {
                Global.Framework.ProviderManager.SaveSettings((IProvider)obj);
            }
            if (obj is BrireTo.Optimization.Optimizer)
            {
                Global.Framework.OptimizationManager.SaveSettings();
            }

            // This type is matched by its full name string rather than by a type check.
            if (obj.GetType().FullName == "BrireTo.PCC.CONTROLLERClient")
            {
                Global.QuantControllerManager.Save();
            }

            // Subscribers are told of the change only after the saves above have run.
            if (PropertyValueChanged != null) PropertyValueChanged(this, new PropertyObjectEventArgs(obj));
        }
    }
}
