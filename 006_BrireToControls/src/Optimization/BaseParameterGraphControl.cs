/*
 * Builds the point lists that parameter graphs plot from a set of optimization results. SetData
 * has to run first: it stores every result and the top result and sets NeedRefresh. GetPoints then
 * keeps only the results whose other numeric parameters equal the top result's. From each kept
 * result it takes the chosen parameter values and the objective, giving 2-D or 3-D points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using BrireTo.Optimization;

namespace BrireTo.Controls.Optimization
{
    public class BaseParameterGraphControl : UserControl
    {
        protected List<OptimizationParameter> OptParams;
        protected List<OptimizationResult> AllResults;
        protected OptimizationResult TopResult;
        protected bool NeedRefresh;

        /// <summary>
        /// A parameter counts as drawable when its Value, or its LowerBound if Value is null, has a
        /// numeric type code. Boolean, Char, String, DateTime and null all return false.
        /// </summary>
        protected bool IsParamAvailableToDraw(OptimizationParameter parameter)
        {
            var value = parameter.Value ?? parameter.LowerBound;

            if (value == null)
            {
                return false;
            }

            var paramType = Type.GetTypeCode(value.GetType());

            // In the TypeCode enum, SByte through Decimal covers exactly the integer,
            // floating-point and decimal types.
            if (paramType >= TypeCode.SByte && paramType <= TypeCode.Decimal)
            {
                return true;
            }

            return false;
        }

        protected bool IsParamSetEquals(string[] ignoreParamNames, OptimizationParameterSet param1, OptimizationParameterSet param2)
        {
            if (param1.Count != param2.Count)
            {
                return false;
            }

            // Parameters are paired by position, so both sets must list them in the same order.
            // Ignored names and non-numeric values on either side are skipped, so they never make
            // the sets unequal.
            for (int i = 0; i < param1.Count; i++)
            {
                if (!ignoreParamNames.Contains(param1[i].Name) && IsParamAvailableToDraw(param1[i]) && IsParamAvailableToDraw(param2[i]) && Convert.ToDouble(param1[i].Value) != Convert.ToDouble(param2[i].Value))
                {
                    return false;
                }
            }

            return true;
        }

        protected List<Point> GetPoints(string[] paramNames)
        {
            // Plotting one parameter against itself gives no surface, so no points are returned.
            if (paramNames.Length == 2 && paramNames[0] == paramNames[1])
            {
                return new List<Point>();
            }

            // GetPoints throws if it runs before SetData has supplied TopResult and AllResults.
            var topParamSetresult = TopResult.OptimizationParameterSet;

            var points = new List<Point>();

            // For example, take a top result with a=1, b=2, c=3 and plot "a". Only results with
            // b=2 and c=3 match, and each adds the point (a, objective).
            foreach (var result in AllResults)
            {
                if (IsParamSetEquals(paramNames, result.OptimizationParameterSet, topParamSetresult))
                {
                    var point = new Point();

                    // Single throws if the named parameter is missing or appears twice. Any name
                    // count other than one or two adds no points.
                    if (paramNames.Length == 1)
                    {
                        point.X = Convert.ToDouble(result.OptimizationParameterSet.Single(n => n.Name == paramNames[0]).Value);
                        point.Y = result.OptimizationParameterSet.Objective;

                        // NaN or infinite objectives are dropped so they never reach the plot.
                        if (!double.IsNaN(point.Y) && !double.IsInfinity(point.Y))
                        {
                            points.Add(point);
                        }
                    }

                    if (paramNames.Length == 2)
                    {
                        point.X = Convert.ToDouble(result.OptimizationParameterSet.Single(n => n.Name == paramNames[0]).Value);
                        point.Y = Convert.ToDouble(result.OptimizationParameterSet.Single(n => n.Name == paramNames[1]).Value);
                        point.Z = result.OptimizationParameterSet.Objective;

                        // In the two-parameter case the objective moves to Z, and X and Y hold the
                        // two parameter values.
                        if (!double.IsNaN(point.Z) && !double.IsInfinity(point.Z))
                        {
                            points.Add(point);
                        }
                    }
                }
            }

            return points;
        }

        public void SetData(List<OptimizationResult> allResults, OptimizationResult topResult)
        {
            AllResults = allResults;
            TopResult = topResult;
            NeedRefresh = true;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.BackColor = System.Drawing.Color.Empty;
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "BaseParameterGraphControl";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Holds a plotted point: X and Y carry parameter values or the objective, and Z is set
        /// only for two-parameter graphs.
        /// </summary>
        protected class Point
        {
            public double X { get; set; }
            public double Y { get; set; }
            public double Z { get; set; }
        }
    }
}
