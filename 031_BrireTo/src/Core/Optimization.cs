using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace BrireTo.Optimization
{
    /// <summary>
    /// A parameter of an optimisation: its value in a set, or the range the optimiser goes
    /// through (LowerBound to UpperBound by Step).
    /// </summary>
    public class OptimizationParameter
    {
        public OptimizationParameter()
        {
        }

        public OptimizationParameter(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public OptimizationParameter(string name, double? lowerBound, double? upperBound, double? step)
        {
            Name = name;
            LowerBound = lowerBound;
            UpperBound = upperBound;
            Step = step;
        }

        public string Name { get; set; }
        public object Value { get; set; }
        // the range is typed as a number in the properties pane, which refuses what is not one
        [TypeConverter(typeof(DoubleConverter))]
        public double? LowerBound { get; set; }
        [TypeConverter(typeof(DoubleConverter))]
        public double? UpperBound { get; set; }
        [TypeConverter(typeof(DoubleConverter))]
        public double? Step { get; set; }

        /// <summary>
        /// The values of the range, from the lower bound up to the upper bound; a parameter
        /// without a range (or a step) has its value alone.
        /// </summary>
        public IEnumerable<object> GetValues()
        {
            if (LowerBound == null || UpperBound == null || Step == null || Convert.ToDouble(Step) <= 0)
            {
                yield return Value ?? LowerBound;
                yield break;
            }
            double lower = Convert.ToDouble(LowerBound), upper = Convert.ToDouble(UpperBound), step = Convert.ToDouble(Step);
            var type = LowerBound.GetType();
            // counted in steps, so rounding never adds or drops the last value
            long count = (long)Math.Floor((upper - lower) / step + 1e-9);
            for (long i = 0; i <= count; i++)
                yield return Convert.ChangeType(lower + i * step, type);
        }

        public override string ToString() => Name + "=" + Value;
    }

    /// <summary>
    /// One combination of parameter values, with the objective it reached.
    /// </summary>
    public class OptimizationParameterSet : List<OptimizationParameter>
    {
        public OptimizationParameterSet()
        {
        }

        public OptimizationParameterSet(IEnumerable<OptimizationParameter> parameters) : base(parameters)
        {
        }

        public double Objective { get; set; } = double.NaN;

        public object this[string name] => Find(p => p.Name == name)?.Value;

        public override string ToString() => string.Join(" ", this) + " Objective=" + Objective;
    }

    public class OptimizationResult
    {
        public OptimizationResult(OptimizationParameterSet parameterSet)
        {
            OptimizationParameterSet = parameterSet;
        }

        public OptimizationParameterSet OptimizationParameterSet { get; private set; }
        public double Objective => OptimizationParameterSet.Objective;
    }

    /// <summary>
    /// Goes through every combination of its parameters' values (brute force), computing the
    /// objective of each; the results go to the optimisation manager.
    /// </summary>
    public class Optimizer
    {
        public string Name { get; set; } = "Brute Force";

        /// <summary>
        /// An array, so the properties pane's collection editor gives a new one back and the change
        /// is seen (and saved).
        /// </summary>
        public OptimizationParameter[] Parameters { get; set; } = new OptimizationParameter[0];

        /// <summary>
        /// The results from the best objective down.
        /// </summary>
        public List<OptimizationResult> Optimize(Func<OptimizationParameterSet, double> objective)
        {
            var sets = new List<OptimizationParameterSet> { new OptimizationParameterSet() };
            foreach (var parameter in Parameters)
                sets = sets.SelectMany(set => parameter.GetValues().Select(value => new OptimizationParameterSet(set) { new OptimizationParameter(parameter.Name, value) })).ToList();
            var results = new List<OptimizationResult>();
            foreach (var set in sets)
            {
                set.Objective = objective(set);
                results.Add(new OptimizationResult(set));
            }
            return results.OrderByDescending(p => double.IsNaN(p.Objective) ? double.MinValue : p.Objective).ToList();
        }

        public override string ToString() => Name;
    }

    /// <summary>
    /// The optimisers (kept in the user's config folder) and the results of the last runs.
    /// </summary>
    public class OptimizationManager
    {
        private readonly List<OptimizationResult> results = new List<OptimizationResult>();

        public OptimizationManager()
        {
            LoadSettings();
            if (Optimizers.Count == 0)
                Optimizers.Add(new Optimizer());
        }

        public List<Optimizer> Optimizers { get; private set; } = new List<Optimizer>();

        /// <summary>
        /// The settings file; the user's config folder by default.
        /// </summary>
        public static string SettingsFile { get; set; }

        private static string File_ => SettingsFile ?? Path.Combine(BrireTo.Installation.AppDataFolders.Config.FullName, "optimizers.xml");

        public List<OptimizationResult> Results
        {
            get { lock (results) return results.ToList(); }
        }

        public event EventHandler ResultsChanged;

        /// <summary>
        /// Runs the optimiser over the objective and keeps its results in place of the last ones.
        /// </summary>
        public List<OptimizationResult> Optimize(Optimizer optimizer, Func<OptimizationParameterSet, double> objective)
        {
            var list = optimizer.Optimize(objective);
            lock (results)
            {
                results.Clear();
                results.AddRange(list);
            }
            ResultsChanged?.Invoke(this, EventArgs.Empty);
            return list;
        }

        public void ClearResults()
        {
            lock (results) results.Clear();
            ResultsChanged?.Invoke(this, EventArgs.Empty);
        }

        public void SaveSettings()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(File_));
            // converted before the file is opened, so a value that fails leaves the file as it was
            var settings = Optimizers.Select(p => new OptimizerSettings { Name = p.Name, Parameters = p.Parameters.Select(q => new ParameterSettings(q)).ToList() }).ToList();
            using (var stream = File.Create(File_))
                Serializer.Serialize(stream, settings);
        }

        private void LoadSettings()
        {
            if (!File.Exists(File_))
                return;
            try
            {
                using (var stream = File.OpenRead(File_))
                    foreach (var settings in (List<OptimizerSettings>)Serializer.Deserialize(stream))
                        Optimizers.Add(new Optimizer { Name = settings.Name, Parameters = settings.Parameters.Select(p => p.ToParameter()).ToArray() });
            }
            catch (InvalidOperationException ex)
            {
                Console.WriteLine("OptimizationManager: " + File_ + ": " + ex.Message);
            }
        }

        private static XmlSerializer Serializer => new XmlSerializer(typeof(List<OptimizerSettings>), new XmlRootAttribute("Optimizers"));

        public class OptimizerSettings
        {
            public string Name { get; set; }
            public List<ParameterSettings> Parameters { get; set; } = new List<ParameterSettings>();
        }

        /// <summary>
        /// A parameter's range as numbers (the values' types are not kept).
        /// </summary>
        public class ParameterSettings
        {
            public ParameterSettings()
            {
            }

            public ParameterSettings(OptimizationParameter parameter)
            {
                Name = parameter.Name;
                LowerBound = Convert.ToDouble(parameter.LowerBound ?? parameter.Value ?? 0);
                UpperBound = Convert.ToDouble(parameter.UpperBound ?? parameter.Value ?? 0);
                Step = Convert.ToDouble(parameter.Step ?? 0);
            }

            public string Name { get; set; }
            public double LowerBound { get; set; }
            public double UpperBound { get; set; }
            public double Step { get; set; }

            public OptimizationParameter ToParameter() => new OptimizationParameter(Name, LowerBound, UpperBound, Step) { Value = LowerBound };
        }
    }
}

namespace BrireTo
{
    public partial class Framework
    {
        private BrireTo.Optimization.OptimizationManager optimizationManager;

        public BrireTo.Optimization.OptimizationManager OptimizationManager => optimizationManager ?? (optimizationManager = new BrireTo.Optimization.OptimizationManager());
    }
}
