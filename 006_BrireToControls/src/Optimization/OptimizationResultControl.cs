using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

using BrireTo.Optimization;

namespace BrireTo.Controls.Optimization
{
    /// <summary>
    /// The results of the last optimisation, best objective first: one column per parameter,
    /// then the objective. Shown again whenever the optimisation manager's results change.
    /// </summary>
    public class OptimizationResultControl : FrameworkControl
    {
        public const string ObjectiveFieldName = "Objective";

        private readonly GridControl gcResults = new GridControl { Name = "gcResults", Dock = DockStyle.Fill };
        private readonly GridView gvResults = new GridView();
        private BaseDataTable<OptimizationResultViewItem> dsResults = new BaseDataTable<OptimizationResultViewItem>();

        public OptimizationResultControl()
        {
            gcResults.MainView = gvResults;
            gcResults.DataSource = dsResults;
            Controls.Add(gcResults);
        }

        public override object PropertyObject
        {
            get
            {
                int row = gvResults.FocusedRowHandle;
                return row >= 0 && row < dsResults.Rows.Count ? dsResults[row].OptimizationResult?.OptimizationParameterSet : null;
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (!IsInitialized && Framework.Current != null && !DesignMode)
                Init(null, null);
        }

        protected override void OnInit()
        {
            framework.OptimizationManager.ResultsChanged += OptimizationManager_ResultsChanged;
            ShowResults();
        }

        protected override void OnClosing(CancelEventArgs args)
        {
            framework.OptimizationManager.ResultsChanged -= OptimizationManager_ResultsChanged;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && framework != null)
                framework.OptimizationManager.ResultsChanged -= OptimizationManager_ResultsChanged;
            base.Dispose(disposing);
        }

        private void OptimizationManager_ResultsChanged(object sender, EventArgs e)
        {
            InvokeAction(ShowResults);
        }

        /// <summary>
        /// Builds the table anew: the parameters' names come from the results themselves.
        /// </summary>
        private void ShowResults()
        {
            var results = framework.OptimizationManager.Results;
            var table = new BaseDataTable<OptimizationResultViewItem>();
            foreach (var name in results.SelectMany(p => p.OptimizationParameterSet).Select(p => p.Name).Distinct())
                table.Columns.Add(name, typeof(string));
            table.Columns.Add(ObjectiveFieldName, typeof(double));
            foreach (var result in results.OrderByDescending(p => double.IsNaN(p.Objective) ? double.MinValue : p.Objective))
            {
                var row = table.NewRow();
                row.OptimizationResult = result;
                foreach (var parameter in result.OptimizationParameterSet)
                    row[parameter.Name] = Convert.ToString(parameter.Value);
                row[ObjectiveFieldName] = result.Objective;
                table.Rows.Add(row);
            }
            dsResults = table;
            gcResults.DataSource = table;
            gvResults.PopulateColumns();
        }
    }
}
