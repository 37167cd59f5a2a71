/*
 * Hosts a scenario editor that fills the whole control and exposes whatever is selected in it as
 * an object for a property view. Each time the selection changes, the control asks for its
 * properties to be shown without taking focus. The property object is picked by the kind of node
 * selected: data simulator settings, execution simulator settings, strategy settings for one
 * instrument, or the project's default instrument settings. The framework is handed to the editor
 * during OnInit.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BrireTo.Controls
{
    public class ScenarioEditorFrameworkControl : FrameworkControl
    {
        private System.ComponentModel.IContainer components;
        private ScenarioEditor scenarioEditor;
        
        public ScenarioEditorFrameworkControl()
        {
            InitializeComponent();

            // Subscribed after InitializeComponent, because scenarioEditor is only created there.
            scenarioEditor.AfterSelect += scenarioEditor_AfterSelect;
        }

        public override object PropertyObject
        {
            get
            {
                // The branches are checked in order, and the first matching node type decides
                // which settings wrapper is returned.
                if (scenarioEditor.SelectedNode is DataSimulatorNode)
                {
                   return new DataSimulatorSettingsTypeDescriptor((scenarioEditor.SelectedNode as DataSimulatorNode).DataSimulatorSettings);
                }
                else if (scenarioEditor.SelectedNode is ExecutionSimulatorNode)
                {
                    return new ExecutionSimulatorSettingsTypeDescriptor((scenarioEditor.SelectedNode as ExecutionSimulatorNode).ExecutionSimulatorSettings);
                }
                else if (scenarioEditor.SelectedNode is InstrumentNode && scenarioEditor.SelectedNode.ParentNode is InstrumentsNode &&
                    scenarioEditor.SelectedNode.ParentNode.ParentNode is ProjectNode)
                {
                    var instrumentNode = scenarioEditor.SelectedNode as InstrumentNode;
                    // Settings are found by the instrument's symbol in the parent node's table;
                    // when none are found the code falls through to return null.
                    var insSettings = (scenarioEditor.SelectedNode.ParentNode as InstrumentsNode).InsSettings[instrumentNode.Instrument.Symbol];
                    if (insSettings != null)
                        return new InstrumentStrategySettingsTypeDescriptor(insSettings);
                }
                else if (scenarioEditor.SelectedNode is ProjectNode)
                {
                    // Selecting the project shows the default instrument settings held by its
                    // instruments node.
                    var insSettings = (scenarioEditor.SelectedNode as ProjectNode).InstrumentsNode.InsSettingsDefault;
                    if (insSettings != null)
                        return new InstrumentStrategySettingsTypeDescriptor(insSettings);
                }
                // No recognised selection means the property view gets no object.
                return null;
            }
        }

        protected override void OnInit()
        {
            // The inherited framework is passed on once it is initialised, so the editor works
            // against the same framework as this control.
            scenarioEditor.Framework = framework;
        }

        private void scenarioEditor_AfterSelect(object sender, EventArgs e)
        {
            // Passes false so the selection change refreshes the properties without requesting
            // focus.
            OnShowProperties(false);
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.scenarioEditor = new BrireTo.Controls.ScenarioEditor();
            this.SuspendLayout();
            // 
            // scenarioEditor
            // 
            this.scenarioEditor.DesignerFile = null;
            this.scenarioEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scenarioEditor.Folder = null;
            this.scenarioEditor.Location = new System.Drawing.Point(0, 0);
            this.scenarioEditor.Name = "scenarioEditor";
            this.scenarioEditor.Parameters = null;
            this.scenarioEditor.ReloadDesignerFile = null;
            this.scenarioEditor.ScenarioFile = null;
            this.scenarioEditor.Size = new System.Drawing.Size(312, 363);
            this.scenarioEditor.TabIndex = 0;
            // 
            // ScenarioEditorFrameworkControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.scenarioEditor);
            this.Name = "ScenarioEditorFrameworkControl";
            this.Size = new System.Drawing.Size(312, 363);
            this.ResumeLayout(false);

        }
        #endregion
    }

    public class ShowPropertiesEventArgs : EventArgs
    {
        internal ShowPropertiesEventArgs(bool focus)
        {
            Focus = focus;
        }
        /// <summary>
        /// Tells the receiver whether the property view should take focus when it is shown.
        /// </summary>
        public bool Focus { get; private set; }
    }
}
