/*
 * Dock window that forwards file, folder, compiler-parameter and reload settings, plus backup,
 * restore and update calls, to a ScenarioEditor taken from the first child of its framework
 * control. It also passes tool-window property changes on to that editor.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using BrireTo.Controls;

namespace BrireTo.Shared
{
	public partial class ScenarioEditorWindow : DockWindow, IUpdatableToolWindow
	{
		public ScenarioEditorWindow()
		{
		  InitializeComponent();

		  Global.ToolWindowManager.PropertyValueChanged += ToolWindowManager_PropertyValueChanged;
		}

    /// <summary>
    /// Yields null when the first child is not a ScenarioEditor. With no children the indexer
    /// throws, which is why the change handler checks Count first.
    /// </summary>
    private ScenarioEditor scenarioEditor
    {
	    get { return scenarioEditorFrameworkControl.Controls[0] as ScenarioEditor; }
    }

		public string ScenarioFile
		{
			set
			{
				this.scenarioEditor.ScenarioFile = value;
			}
		}

		public string DesignerFile
		{
			set
			{
				this.scenarioEditor.DesignerFile = value;
			}
		}

		public string Folder
		{
			set
			{
				this.scenarioEditor.Folder = value;
			}
		}

		public CompilerParameters Parameters
		{
			set
			{
				this.scenarioEditor.Parameters = value;
			}
		}

		public void Backup()
		{
			this.scenarioEditor.Backup();
		}

		public void Restore_()
		{
			this.scenarioEditor.Restore();
		}

		public void UpdateObject()
		{
			this.scenarioEditor.UpdateObject();
		}

		public Action<FileInfo> ReloadDesignerFile
		{
			set
			{
				this.scenarioEditor.ReloadDesignerFile = value;
			}
		}

    private void ToolWindowManager_PropertyValueChanged(object sender, PropertyObjectEventArgs e)
    {
      if (scenarioEditorFrameworkControl.Controls.Count > 0)
	    {
        scenarioEditor.OnPropertyValueChanged(e.PropertyObject);
	    }
    }

    /// <summary>
    /// Explicit interface member that delegates to the base class Update.
    /// </summary>
    void IUpdatableToolWindow.Update()
    {
      base.Update();
    }
	}
}
