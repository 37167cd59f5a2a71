/*
 * Lets a user edit a trading scenario through a tree. UpdateObject compiles the scenario file
 * together with its designer file, creates and runs the first compiled type that derives directly
 * from Scenario, and turns its strategy hierarchy, bar factory items and data and execution
 * simulators into root nodes. Edits made through the context menus, the Delete key or
 * OnPropertyValueChanged rewrite the whole designer file from the current nodes and pass it to
 * ReloadDesignerFile. Strategy parameters are written after a LoadStrategies(true) call inside the
 * generated Initialize body, and GetCodes parses those lines back into loadedParameters so that
 * GetProjectNode can reapply them on the next load. Backup and Restore keep the designer text in
 * memory, and Backup strips that parameter block from the file.
 */
using BrireTo.Controls.Instruments;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;

namespace BrireTo.Controls
{
    public partial class ScenarioEditor : UserControl
    {
        #region Fields
        /// <summary>
        /// Full designer file text captured by Backup; Restore writes it back unchanged.
        /// </summary>
        private string backup;
        /// <summary>
        /// Instance created and run by UpdateObject; its Strategy, BarFactory and simulators supply
        /// the tree's content.
        /// </summary>
        private Scenario scenario;       
        /// <summary>
        /// One tuple per parsed parameter line: strategy name, instrument symbol, property name and
        /// value text. GetCodes clears and refills it on every compile, and GetProjectNode reads
        /// it.
        /// </summary>
        private List<Tuple<string, string, string, string>> loadedParameters;
        #endregion

        #region Properties
        /// <summary>
        /// Passed to the compiled scenario's constructor and used as the instrument source for the
        /// instrument selector dialog.
        /// </summary>
        public Framework Framework { get; set; }

        /// <summary>
        /// Only its text up to the first line mentioning Initialize() is compiled; see GetCodes.
        /// </summary>
        public string ScenarioFile { get; set; }

        /// <summary>
        /// Read to compile and to recover parameters, and overwritten in full after every tree
        /// edit.
        /// </summary>
        public string DesignerFile { get; set; }

        /// <summary>
        /// Output folder for compiled assemblies; GetUniqueFileName also checks it for existing
        /// .dll and .pdb names.
        /// </summary>
        public string Folder { get; set; }

        /// <summary>
        /// Shared compiler settings; GetAssembly overwrites OutputAssembly on each compile, so the
        /// object must be set before UpdateObject runs.
        /// </summary>
        public CompilerParameters Parameters { get; set; }

        /// <summary>
        /// Invoked after every designer file rewrite, receiving that file.
        /// </summary>
        public Action<FileInfo> ReloadDesignerFile { get; set; }

        /// <summary>
        /// Top-level strategy from the last UpdateObject that found one; the bar factory Add
        /// Instrument menu resolves symbols through its InstrumentManager.
        /// </summary>
        public Strategy Strategy { get; private set; }

        /// <summary>
        /// Node that last received focus. Delete-key handling and OnPropertyValueChanged read this
        /// value, while the context menu handlers read trvEditor.SelectedNode.
        /// </summary>
        public TreeListNode SelectedNode { get; private set; }
        #endregion

        #region Events
        /// <summary>
        /// Raised each time tree focus moves, right after SelectedNode is updated.
        /// </summary>
        public event EventHandler AfterSelect;
        #endregion

        #region Constructor
        public ScenarioEditor()
        {
            InitializeComponent();

            backup = string.Empty;
            loadedParameters = new List<Tuple<string, string, string, string>>();

            // Each Add takes the next index in the ImageList, so the order of these calls decides
            // which index maps to which picture.
            images.Images.Clear();
            images.Images.Add(Properties.Resources.solution);
            images.Images.Add(Properties.Resources.project);
            images.Images.Add(global::BrireTo.Controls.Properties.Resources.instrument);
            images.Images.Add(global::BrireTo.Controls.Properties.Resources.folder_closed);
            images.Images.Add(global::BrireTo.Controls.Properties.Resources.folder_closed);
            images.Images.Add(global::BrireTo.Controls.Properties.Resources.barFactoryNode);
            images.Images.Add(global::BrireTo.Controls.Properties.Resources.clock);
            images.Images.Add(global::BrireTo.Controls.Properties.Resources.Calendar_schedule);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Keeps the whole designer text in backup, then rewrites the file without its parameter
        /// block. The line containing LoadStrategies(true) is dropped, and so is every line after
        /// it up to the next line with a closing brace; that brace line is kept. Example:
        /// "LoadStrategies(true);", two assignment lines, "}" leaves only "}".
        /// </summary>
        public void Backup()
        {
            if (File.Exists(DesignerFile))
                backup = File.ReadAllText(DesignerFile);

            StringBuilder sbInitialize = new StringBuilder();

            using (StreamReader sr = new StreamReader(DesignerFile))
            {
                string line = string.Empty;
                bool ini = true;
                var braces = new List<object>();

                while ((line = sr.ReadLine()) != null)
                {
                    // Opening braces are counted only while lines are being copied, so the
                    // closing-brace test below can end the skipped block once any earlier brace
                    // was seen.
                    if (ini && line.Contains("{"))
                        braces.Add(new object());

                    if (line.Contains("}") && braces.Count > 0)
                    {
                        braces.RemoveAt(braces.Count - 1);

                        // The first closing-brace line after the marker resumes copying; the
                        // branch below then copies that brace line itself.
                        if (!ini)
                        {
                            ini = true;
                        }
                    }

                    if (ini)
                    {
                        // The marker line is never copied.
                        if (line.Contains("LoadStrategies(true)"))
                        {
                            ini = false;
                        }
                        else
                        {
                            sbInitialize.AppendLine(line);
                        }
                    }
                }
            }

            if (File.Exists(DesignerFile))
                File.WriteAllText(DesignerFile, sbInitialize.ToString());
        }

        /// <summary>
        /// Overwrites the designer file with the text kept by Backup, undoing both Backup's
        /// stripping and any regeneration since then.
        /// </summary>
        public void Restore()
        {
            if (File.Exists(DesignerFile))
                File.WriteAllText(DesignerFile, backup);
        }

        /// <summary>
        /// Rebuilds the tree from scratch. Any exception from compiling, reflection, construction
        /// or Run is caught and written to the console, and a failure before the Clear call leaves
        /// the old tree in place.
        /// </summary>
        public void UpdateObject()
        {
            try
            {
                // GetAssembly also refills loadedParameters through GetCodes, which GetProjectNode
                // below depends on.
                Assembly assembly = GetAssembly();

                Type type = null;

                // Only a type whose immediate base type is Scenario matches, and the first one
                // found wins. If none matches, type stays null, CreateInstance throws, and the
                // catch logs it.
                foreach (var t in assembly.GetTypes())
                {
                    if (t.BaseType == typeof(Scenario))
                    {
                        type = t;
                        break;
                    }
                }

                // The scenario type needs a constructor that accepts the Framework instance.
                scenario = (Scenario)Activator.CreateInstance(type, this.Framework);
                // Strategy, BarFactory and the simulators are read only after Run returns.
                scenario.Run();

                var strategy = scenario.Strategy;

                // Returning here skips the Clear call, so the previous tree stays visible.
                if (strategy == null)
                {
                    Console.WriteLine($"{nameof(ScenarioEditor)}:: strategy = null, make sure that strategy created before Initialize() in Scenario");
                    return;
                }

                this.Strategy = strategy;

                trvEditor.Nodes.Clear();

                // Builds the whole strategy hierarchy recursively and applies parsed parameter
                // values to it.
                var projectNode = GetProjectNode(strategy);
                var barsNode = new BarsNode();

                var dataSimulatorNode = new DataSimulatorNode(scenario.DataSimulator);
                var executionSimulatorNode = new ExecutionSimulatorNode(scenario.ExecutionSimulator);

                // Fills bars node.
                var idArray = scenario.BarFactory.ItemLists;

                // ItemLists is indexed from 0 to Size - 1, and null slots are skipped. Items are
                // grouped under one BarFactoryNode per (bar type, bar size) pair, and each
                // instrument appears once per group. Example: (AAPL, Time, 60), (MSFT, Time, 60),
                // (AAPL, Time, 60) give one node holding AAPL and MSFT.
                for (int i = 0; i < idArray.Size; i++)
                {
                    var tempList = idArray[i];

                    if (tempList != null)
                        foreach (var item in tempList)
                        {
                            var instrument = item.Instrument;
                            var barType = item.BarType;
                            var barSize = item.BarSize;

                            // The indexer returns null when no node has this pair yet; the same
                            // holds for the instrument lookup below.
                            if (barsNode[barType, barSize] == null)
                            {
                                var barFactoryNode = new BarFactoryNode(barType, barSize);
                                barsNode.Add(barFactoryNode);
                            }

                            var node = barsNode[barType, barSize];

                            if (node.InstrumentsNode[instrument] == null)
                            {
                                var innerNode = new InstrumentNode(instrument);
                                node.InstrumentsNode.Add(innerNode);
                            }
                        }
                }

                // Expands all nodes.
                projectNode.Expand();
                barsNode.Expand();

                dataSimulatorNode.Expand();
                executionSimulatorNode.Expand();

                // Adds nodes to editor.
                trvEditor.Nodes.Add(projectNode);
                // Roots are added in this order, and GetDesignerCode emits their statements in the
                // same order.
                trvEditor.Nodes.Add(barsNode);

                trvEditor.Nodes.Add(dataSimulatorNode);
                trvEditor.Nodes.Add(executionSimulatorNode);
            }
            catch (Exception ex)
            {
                Console.WriteLine($"{nameof(ScenarioEditor)}:: UpdateObject error - {ex.Message}");
            }
        }

        /// <summary>
        /// Settings from an InstrumentStrategySettingsTypeDescriptor go to the InstrumentsNode
        /// manager of the focused project node, or of the parent of a focused instrument node. Any
        /// other object or focus forwards nothing, but the designer file is still regenerated.
        /// </summary>
        public void OnPropertyValueChanged(object obj)
        {
            if (obj is InstrumentStrategySettingsTypeDescriptor)
            {
                InstrumentStrategySettings settings = (obj as InstrumentStrategySettingsTypeDescriptor).Settings;

                if (SelectedNode is ProjectNode)
                {
                    (SelectedNode as ProjectNode).InstrumentsNode.Manager.OnPropertyValueChanged(settings);
                }
                else if (SelectedNode is InstrumentNode && SelectedNode.ParentNode is InstrumentsNode)
                {
                    (SelectedNode.ParentNode as InstrumentsNode).Manager.OnPropertyValueChanged(settings);
                }
            }

            UpdateDesignerFile();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Compiles the two source texts from GetCodes with CodeDom into a new .dll in Folder and
        /// returns the loaded assembly.
        /// </summary>
        private Assembly GetAssembly()
        {
            var codeParts = GetCodes();
            Assembly assembly = null;

            using (var source = new Microsoft.CSharp.CSharpCodeProvider())
            {
                string filename = GetUniqueFileName();
                var fileOutput = GetAssemblyFullPath(filename);

                // The name comes from GetUniqueFileName, so no existing .dll or .pdb in Folder is
                // reused. This assignment changes the shared Parameters object.
                Parameters.OutputAssembly = fileOutput.FullName;

                assembly = source.CompileAssemblyFromSource(Parameters, codeParts).CompiledAssembly;
            }

            return assembly;
        }

        /// <summary>
        /// Builds two compilation units. Part 0 is the scenario file up to and including its first
        /// line mentioning Initialize(), followed only by closing braces. Part 1 is the designer
        /// file with the parameter block removed as in Backup, but here the removed lines are
        /// parsed into loadedParameters instead of being discarded.
        /// </summary>
        private string[] GetCodes()
        {
            string[] codeParts = new string[2];
            var sbCodeParts = new StringBuilder();

            loadedParameters.Clear();

            using (StreamReader sr = new StreamReader(ScenarioFile))
            {
                string line = string.Empty;
                bool ini = true;
                var braces = new List<object>();

                while ((line = sr.ReadLine()) != null)
                {
                    // Only braces seen before the Initialize() line are counted.
                    if (ini && line.Contains("{"))
                        braces.Add(new object());

                    if (line.Contains("}") && braces.Count > 0)
                    {
                        braces.RemoveAt(braces.Count - 1);

                        // After copying stops, each closing-brace line pops one counted brace and
                        // emits a bare "}". Example: namespace and class opened 2 braces, so at
                        // most two "}" are emitted; later closing lines add nothing.
                        if (!ini)
                        {
                            sbCodeParts.AppendLine("}");
                        }
                    }

                    if (ini)
                    {
                        sbCodeParts.AppendLine(line);

                        // The line mentioning Initialize() is itself copied; everything after it
                        // is dropped except the emitted braces.
                        if (line.Contains("Initialize()"))
                        {
                            ini = false;
                        }
                    }
                }

                codeParts[0] = sbCodeParts.ToString();
                sbCodeParts.Clear();
            }

            using (StreamReader sr = new StreamReader(DesignerFile))
            {
                string line = string.Empty;
                bool ini = true;
                var braces = new List<object>();

                while ((line = sr.ReadLine()) != null)
                {
                    if (ini && line.Contains("{"))
                        braces.Add(new object());

                    if (line.Contains("}") && braces.Count > 0)
                    {
                        braces.RemoveAt(braces.Count - 1);

                        // As in Backup, the first closing-brace line after the marker resumes
                        // copying and is itself copied, not parsed.
                        if (!ini)
                        {
                            ini = true;
                        }
                    }

                    if (ini)
                    {
                        if (line.Contains("LoadStrategies(true)"))
                        {
                            ini = false;
                        }
                        else
                        {
                            sbCodeParts.AppendLine(line);
                        }
                    }
                    else
                    {
                        // Block lines follow GetDesignerCode's format. Example: (strategies["Trend
                        // (AAPL)"] as Ns.Trend).Period = 14; gives "Trend", "AAPL", "Period" and
                        // "14". A line that doesn't fit yields empty strings for the unmatched
                        // parts but is still added.
                        if (!string.IsNullOrWhiteSpace(line))
                        {
                            string key = Regex.Match(line, "(?<=\\[\").*(?= \\()").Value;
                            string param = Regex.Match(line, "(?<=\\[\".*\\().*(?=\\)\")").Value;
                            string castType = Regex.Match(line, "(?<=\"\\] as .*\\).).*(?= =)").Value;

                            string value = Regex.Match(line, "(?<= = ).*(?=;)").Value;

                            loadedParameters.Add(new Tuple<string, string, string, string>(key, param, castType, value));
                        }
                    }
                }

                codeParts[1] = sbCodeParts.ToString();
                sbCodeParts.Clear();
            }

            return codeParts;
        }

        /// <summary>
        /// Draws random names until neither name.dll nor name.pdb exists in Folder.
        /// Path.GetRandomFileName already returns a name with an extension, so a result looks like
        /// "x1y2z3w4.abc", compiled as "x1y2z3w4.abc.dll".
        /// </summary>
        private string GetUniqueFileName()
        {
            string filename;

            do
            {
                filename = Path.GetRandomFileName();
            }
            while (this.GetAssemblyFullPath(filename).Exists || this.GetSymbolStoreFullPath(filename).Exists);

            return filename;
        }

        private FileInfo GetAssemblyFullPath(string filename)
        {
            return new FileInfo(Path.Combine(Folder, filename + ".dll"));
        }

        private FileInfo GetSymbolStoreFullPath(string filename)
        {
            return new FileInfo(Path.Combine(Folder, filename + ".pdb"));
        }

        /// <summary>
        /// Builds one ProjectNode per strategy, holding an InstrumentNode per instrument, then adds
        /// a child ProjectNode for each inner strategy through recursion, so node depth follows
        /// strategy nesting.
        /// </summary>
        private ProjectNode GetProjectNode(Strategy strategy)
        {
            ProjectNode projectNode = new ProjectNode(strategy);

            foreach (var instrument in strategy.Instruments)
            {
                var innerNode = new InstrumentNode(instrument);
                projectNode.InstrumentsNode.Add(innerNode);

                #region Reads from designer file and loads the parameter values.
                // Every parsed tuple whose strategy name and symbol match this strategy and
                // instrument is applied: Item3 names a property in that symbol's settings and
                // Item4 is its text value. A missing settings object, an unknown property or a
                // type without string conversion skips the tuple silently.
                if (loadedParameters.Count > 0)
                {
                    foreach (var p in loadedParameters)
                    {
                        if (p.Item1 == projectNode.Strategy.Name && p.Item2 == innerNode.Instrument.Symbol)
                        {
                            InstrumentStrategySettings settings = projectNode.InstrumentsNode.GetSettings(p.Item2);

                            if (settings != null)
                            {
                                BaseProperty property = settings[p.Item3];

                                if (property != null)
                                {
                                    System.ComponentModel.TypeConverter typeConverter = System.ComponentModel.TypeDescriptor.GetConverter(property.Type);

                                    if (typeConverter.CanConvertFrom(typeof(string)))
                                    {
                                        // Enum values were written as full type name plus member,
                                        // so only the part after the last dot is converted:
                                        // "Ns.Side.Buy" becomes "Buy". With no dot, LastIndexOf
                                        // returns -1 and the whole text is used.
                                        if (property.Type.IsEnum)
                                        {
                                            property.Value = typeConverter.ConvertFromString(p.Item4.Substring(p.Item4.LastIndexOf('.') + 1));
                                        }
                                        else
                                        {
                                            property.Value = typeConverter.ConvertFromString(p.Item4);
                                        }

                                        // The manager is told after each applied value, so its
                                        // state follows the updated settings.
                                        projectNode.InstrumentsNode.Manager.OnPropertyValueChanged(settings);
                                    }
                                }
                            }
                        }
                    }
                }
                #endregion
            }

            // Add inner strategies.
            var innerStrategies = strategy.Strategies;

            if (innerStrategies != null)
            {
                // Inner strategies are walked from First through Next until null; a null list
                // means there are no children.
                for (LinkedListNode<Strategy> node = innerStrategies.First; node != null; node = node.Next)
                {
                    var innerSt = GetProjectNode(node.Data);
                    projectNode.Add(innerSt);
                }
            }

            return projectNode;
        }

        /// <summary>
        /// Overwrites the designer file (no append) with code regenerated from the tree, then calls
        /// ReloadDesignerFile if one is set.
        /// </summary>
        private void UpdateDesignerFile()
        {
            string designerCode = GetDesignerCode();

            using (StreamWriter sw = new StreamWriter(DesignerFile, false))
            {
                sw.Write(designerCode);
            }

            ReloadDesignerFile?.Invoke(new FileInfo(DesignerFile));
        }

        /// <summary>
        /// Regenerates the designer file: the header from GetDesignerCodeParts ending in an opened
        /// Initialize body, then the Initialize statements, then the Clear and LoadStrategies
        /// methods and the strategies field, then the closing braces.
        /// </summary>
        private string GetDesignerCode()
        {
            StringBuilder sbInitialize = new StringBuilder();
            StringBuilder sbInitializeParams = new StringBuilder();
            StringBuilder sbClear = new StringBuilder();
            StringBuilder sbOther = new StringBuilder();

            // LoadStrategies(false) fills the strategies dictionary without calling Init. It must
            // precede Clear(), which walks that dictionary to empty each strategy's instruments
            // and the BarFactory before the statements below add them again.
            sbInitialize.AppendLine("LoadStrategies(false);");
            sbInitialize.AppendLine("Clear();");

            // The leading "}" closes the Initialize body that GetDesignerCodeParts opened.
            sbClear.AppendLine("}\n" +
                               "\n" +
                               "private void Clear()\n" +
                               "{");
            sbClear.Append("foreach (Strategy strategy_ in strategies.Values)\r\n" +
                        "\t\t\t\t\t\tstrategy_.Instruments.Clear();\r\n" +
                        "\t\t\t\t\t\r\n" +
                        $"                    BarFactory.Clear();\t\t\t\t\t\r\n" +
                        "\t\t\t\t\t}");

            sbOther.AppendLine("\n" +
                               "\n" +
                               $"private void LoadStrategies(bool init)\n" +
                               "{");
            // The generated LoadStrategies calls strategy.Init() only when init is true, then
            // always clears the dictionary and registers the top strategy and every nested inner
            // strategy under its Name.
            sbOther.AppendLine("if (init)\r\n" +
                    "\t\t\t\t\t\tstrategy.Init();\r\n" +
                    "\t\r\n" +
                    "\t\t\t\t\tstrategies.Clear();\r\n" +
                    "\r\n" +
                    "\t\t\t\t\tAction<Strategy> action = null;\r\n" +
                    "\r\n" +
                    "\t\t\t\t\taction = new Action<Strategy>(str =>\r\n" +
                    "\t\t\t\t\t{\r\n" +
                    "\t\t\t\t\t\tstrategies[str.Name] = str;\r\n" +
                    "\r\n" +
                    "\t\t\t\t\t\tBrireTo.LinkedList<Strategy> strategies_ = str.Strategies;\r\n" +
                    "\r\n" +
                    "\t\t\t\t\t\tif (strategies_ != null)\r\n" +
                    "\t\t\t\t\t\t{\r\n" +
                    "\t\t\t\t\t\t\tBrireTo.LinkedListNode<Strategy> node = strategies_.First;\r\n" +
                    "\r\n" +
                    "\t\t\t\t\t\t\twhile (node != null)\r\n" +
                    "\t\t\t\t\t\t\t{\r\n" +
                    "\t\t\t\t\t\t\t\taction(node.Data);\r\n" +
                    "\r\n" +
                    "\t\t\t\t\t\t\t\tnode = node.Next;\r\n" +
                    "\t\t\t\t\t\t\t}\r\n" +
                    "\t\t\t\t\t\t}\r\n" +
                    "\t\t\t\t\t});\r\n" +
                    "\r\n" +
                    "\t\t\t\t\taction(strategy);\r\n" +
                    "\t\t\t\t\t}");

            sbOther.AppendLine("\nSystem.Collections.Generic.Dictionary<string, Strategy> strategies = new System.Collections.Generic.Dictionary<string, BrireTo.Strategy>();");

            string[] codeParts = GetDesignerCodeParts();

            for (int i = 0; i < trvEditor.Nodes.Count; i++)
            {
                if (trvEditor.Nodes[i] is ProjectNode)
                {
                    ProjectNode projectNode = (ProjectNode)trvEditor.Nodes[i];

                    sbInitialize.AppendLine("\n// Add instruments.");

                    Action<ProjectNode> projectNodeAction = null;

                    // The lambda is declared as null first so its body can call itself for nested
                    // project nodes.
                    projectNodeAction = new Action<ProjectNode>(projectNode =>
                    {
                        // Instruments.
                        for (int i = 0; i < projectNode.InstrumentsNode.InstrumentNodes.Count; i++)
                        {
                            InstrumentNode instrumentNode = projectNode.InstrumentsNode.InstrumentNodes[i];
                            // One statement per instrument, e.g.
                            // strategies["Trend"].AddInstrument("AAPL");
                            sbInitialize.AppendLine("strategies[\"" + projectNode.Strategy.Name + "\"].AddInstrument(\"" + instrumentNode.Instrument.Symbol + "\");");
                        }

                        // Strategy parameters.
                        if (projectNode.Strategy is InstrumentStrategy)
                        {
                            // Only InstrumentStrategy nodes emit parameters, and only properties
                            // whose values differ from InsSettingsDefault according to GetDiff.
                            // Each becomes one assignment keyed "Name (Symbol)", which GetCodes
                            // parses back on the next load.
                            foreach (string symbol in projectNode.InstrumentsNode.InsSettings.Keys)
                            {
                                Dictionary<string, BaseProperty> diff = projectNode.InstrumentsNode.InsSettings[symbol].GetDiff(projectNode.InstrumentsNode.InsSettingsDefault);

                                if (diff.Count > 0)
                                    foreach (BaseProperty property in diff.Values)
                                    {
                                        string tempCode = string.Format("(strategies[\"{0} ({1})\"] as {2}).{3} = ",
                                                                    projectNode.Strategy.Name, symbol, projectNode.Strategy.GetType(), property.Name);

                                        // Enums are written as type name, dot and member; strings
                                        // are wrapped in quotes; other values use ToString.
                                        // Example: Period 14 gives "... .Period = 14;".
                                        if (property.Type.IsEnum)
                                        {
                                            tempCode += $"{property.Type?.ToString()}.{property.Value?.ToString()}";
                                        }
                                        else if (property.Type == typeof(string))
                                        {
                                            tempCode += $"\"{property.Value?.ToString()}\"";
                                        }
                                        else
                                        {
                                            tempCode += $"{property.Value?.ToString()}";
                                        }

                                        tempCode += ";";

                                        sbInitializeParams.AppendLine(tempCode);
                                    }
                            }
                        }

                        // Recursive, for strategies.
                        for (int i = 0; i < projectNode.ProjectNodes.Count; i++)
                        {
                            ProjectNode innerProjectNode = projectNode.ProjectNodes[i];
                            projectNodeAction(innerProjectNode);
                        }
                    });

                    projectNodeAction(projectNode);
                }
                else if (trvEditor.Nodes[i] is BarsNode)
                {
                    BarsNode barsNode = (BarsNode)trvEditor.Nodes[i];

                    sbInitialize.AppendLine("\n// Add bar factory items.");

                    for (int i1 = 0; i1 < barsNode.BarFactoryNodes.Count; i1++)
                    {
                        BarFactoryNode barFactoryNode = barsNode.BarFactoryNodes[i1];

                        for (int j = 0; j < barFactoryNode.InstrumentsNode.InstrumentNodes.Count; j++)
                        {
                            InstrumentNode instrumentNode = barFactoryNode.InstrumentsNode.InstrumentNodes[j];
                            // One statement per instrument under each pair, e.g.
                            // BarFactory.Add(InstrumentManager.Instruments["AAPL"], BarType.Time,
                            // 60);
                            sbInitialize.AppendFormat("BarFactory.Add(InstrumentManager.Instruments[\"{0}\"], BarType.{1}, {2});\n", instrumentNode.Instrument.Symbol, barFactoryNode.BarType, barFactoryNode.BarSize);
                        }
                    }
                }
                else if (trvEditor.Nodes[i] is DataSimulatorNode)
                {
                    DataSimulatorNode node = (DataSimulatorNode)trvEditor.Nodes[i];

                    sbInitialize.AppendLine("\n// Add data simulator settings.");

                    foreach (BaseProperty property in node.DataSimulatorSettings.Properties.Values)
                    {
                        if (property.Type == typeof(DateTime))
                        {
                            // Written as constructor arguments down to milliseconds: 9:30 on 5 Jan
                            // 2020 becomes new DateTime(2020, 01, 05, 09, 30, 00, 000). C# has no
                            // octal literals, so the leading zeros are read as decimal.
                            sbInitialize.AppendFormat("DataSimulator.{0} = new DateTime({1});\n", property.Name, ((DateTime)property.Value).ToString("yyyy, MM, dd, HH, mm, ss, fff"));
                        }
                        else if (property.Type == typeof(bool))
                        {
                            // bool.ToString gives "True" or "False", so the value is lowered to
                            // the C# keyword.
                            sbInitialize.AppendFormat("DataSimulator.{0} = {1};\n", property.Name, property.Value.ToString().ToLower());
                        }
                        else
                        {
                            sbInitialize.AppendFormat("DataSimulator.{0} = {1};\n", property.Name, property.Value.ToString());
                        }
                    }
                }
                else if (trvEditor.Nodes[i] is ExecutionSimulatorNode)
                {
                    ExecutionSimulatorNode node = (ExecutionSimulatorNode)trvEditor.Nodes[i];

                    sbInitialize.AppendLine("\n// Add execution simulator settings.");

                    foreach (BaseProperty property in node.ExecutionSimulatorSettings.Properties.Values)
                    {
                        if (property.Type == typeof(DateTime))
                        {
                            // Same conversions as for the data simulator settings above.
                            sbInitialize.AppendFormat("ExecutionSimulator.{0} = new DateTime({1});\n", property.Name, ((DateTime)property.Value).ToString("yyyy, MM, dd, HH, mm, ss, fff"));
                        }
                        else if (property.Type == typeof(bool))
                        {
                            sbInitialize.AppendFormat("ExecutionSimulator.{0} = {1};\n", property.Name, property.Value.ToString().ToLower());
                        }
                        else
                        {
                            sbInitialize.AppendFormat("ExecutionSimulator.{0} = {1};\n", property.Name, property.Value.ToString());
                        }
                    }
                }
            }

            // LoadStrategies(true) is written only when some parameter differs from its default.
            // It is the marker that GetCodes and Backup look for, and the assignments after it run
            // until the "}" that starts sbClear.
            if (sbInitializeParams.Length > 0)
            {
                sbInitialize.AppendLine("\n// Add strategy parameters.");
                sbInitialize.AppendLine("LoadStrategies(true);\n");

                sbInitialize.Append(sbInitializeParams.ToString());
            }

            // Order matters: the header opens Initialize, sbClear closes it, and codeParts[1]
            // closes the class and namespace braces still open.
            return codeParts[0] + sbInitialize.ToString() + sbClear.ToString() + sbOther.ToString() + codeParts[1];
        }

        /// <summary>
        /// Splits the current designer file. Part 0 is every line up to and including the first
        /// line mentioning Initialize(), plus an added "{" that opens the body. Part 1 is one "}"
        /// per brace still open at that point; the rest of the old file is discarded. Example:
        /// namespace and class lines leave 2 open, so part 1 is two "}" lines. If no line mentions
        /// Initialize(), part 0 stays null and part 1 holds the whole file.
        /// </summary>
        private string[] GetDesignerCodeParts()
        {
            string[] codeParts = new string[2];
            var sbCodeParts = new StringBuilder();

            // Reads designer file to get code.
            using (StreamReader sr = new StreamReader(DesignerFile))
            {
                string line = string.Empty;
                List<object> braces = new List<object>();

                while ((line = sr.ReadLine()) != null)
                {
                    // Unlike GetCodes, braces are counted on every line read, including the
                    // Initialize() line itself.
                    if (line.Contains("{"))
                        braces.Add(new object());

                    if (line.Contains("}") && braces.Count > 0)
                        braces.RemoveAt(braces.Count - 1);

                    sbCodeParts.AppendLine(line);

                    if (line.Contains("Initialize()"))
                    {
                        // This added brace is not counted, because GetDesignerCode's sbClear text
                        // closes it.
                        sbCodeParts.AppendLine("{");

                        codeParts[0] = sbCodeParts.ToString();
                        sbCodeParts.Clear();

                        break;
                    }
                }

                // Closes all braces that are still open, so the class ends properly after the generated methods.
                while (braces.Count > 0)
                {
                    sbCodeParts.AppendLine("}");
                    braces.RemoveAt(0);
                }

                codeParts[1] = sbCodeParts.ToString();
            }

            return codeParts;
        }
        #endregion

        #region Events' Miscs
        /// <summary>
        /// A right click opens the popup that matches the tree's selected node type:
        /// InstrumentsNode, ProjectNode, BarsNode or BarFactoryNode. Any other node type gets no
        /// menu.
        /// </summary>
        private void trvEditor_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (trvEditor.SelectedNode is InstrumentsNode)
                {
                    ctxInstrumentNode.ShowPopup(MousePosition);
                }
                else if (trvEditor.SelectedNode is ProjectNode)
                {
                    ctxProjectNode.ShowPopup(MousePosition);
                }
                else if (trvEditor.SelectedNode is BarsNode)
                {
                    ctxMarketDataNode.ShowPopup(MousePosition);
                }
                else if (trvEditor.SelectedNode is BarFactoryNode)
                {
                    ctxBarFactoryNode.ShowPopup(MousePosition);
                }
            }
        }

        private void trvEditor_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                trvEditor.SelectedNode = trvEditor.GetNodeAt(e.X, e.Y);
            }
        }

        private void trvEditor_AfterExpand(object sender, TreeViewEventArgs e)
        {
        }

        private void trvEditor_AfterCollapse(object sender, TreeViewEventArgs e)
        {
        }

        /// <summary>
        /// Keeps SelectedNode in step with tree focus before listeners of AfterSelect read it.
        /// </summary>
        private void trvEditor_AfterFocusNode(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
        {
            SelectedNode = e.Node;
            AfterSelect?.Invoke(this, EventArgs.Empty);
        }

        private void trvEditor_DragOver(object sender, DragEventArgs e)
        {

        }

        private void trvEditor_DragDrop(object sender, DragEventArgs e)
        {

        }

        /// <summary>
        /// Delete removes a focused InstrumentNode from its InstrumentsNode parent, or a focused
        /// BarFactoryNode from its BarsNode, then rewrites the designer file. Other nodes are
        /// ignored, and any exception is swallowed.
        /// </summary>
        private void trvEditor_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Delete && SelectedNode != null)
                {
                    if (SelectedNode is InstrumentNode)
                    {
                        InstrumentNode node = (InstrumentNode)SelectedNode;

                        if (node.ParentNode is InstrumentsNode)
                        {
                            (node.ParentNode as InstrumentsNode).Remove(node);

                            UpdateDesignerFile();
                        }
                    }
                    else if (SelectedNode is BarFactoryNode)
                    {
                        BarFactoryNode node = (BarFactoryNode)SelectedNode;

                        (node.ParentNode as BarsNode).Remove(node);

                        UpdateDesignerFile();
                    }
                }
            }
            catch { }
        }
        #endregion

        #region Strategy and MarketData Context Menu Miscs
        /// <summary>
        /// The target list is the selected InstrumentsNode itself, or the InstrumentsNode of a
        /// selected project or bar factory node; any other selection returns without a dialog.
        /// </summary>
        private void ctxProjectNode_AddInstrument_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                InstrumentsNode node = null;

                if (trvEditor.SelectedNode is InstrumentsNode)
                {
                    node = trvEditor.SelectedNode as InstrumentsNode;
                }
                else if (trvEditor.SelectedNode is ProjectNode)
                {
                    node = (trvEditor.SelectedNode as ProjectNode).InstrumentsNode;
                }
                else if (trvEditor.SelectedNode is BarFactoryNode)
                {
                    node = (trvEditor.SelectedNode as BarFactoryNode).InstrumentsNode;
                }

                if (node == null)
                    return;

                using (var dlg = new InstrumentSelectorDialog())
                {
                    // The dialog offers every framework instrument, with the ones already in the
                    // list preselected.
                    dlg.Instruments = Framework.InstrumentManager.Instruments.ToArray();

                    List<Instrument> selected = new List<Instrument>();

                    foreach (var instrumentNode in node.InstrumentNodes)
                    {
                        selected.Add(instrumentNode.Instrument);
                    }

                    dlg.SelectedInstruments = selected.ToArray();

                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        // Only instruments not yet present are added, and ones deselected in the
                        // dialog stay. The designer file is rewritten on OK even if nothing was
                        // added.
                        foreach (var instrument in dlg.SelectedInstruments)
                        {
                            if ((node)[instrument] == null)
                            {
                                InstrumentNode instrumentNode = new InstrumentNode(instrument);
                                node.Add(instrumentNode);
                            }
                        }

                        UpdateDesignerFile();
                    }
                }
            }
            catch { }
        }

        private void ctxRemoveInstrument_RemoveInstrument_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // If the selected node is not an InstrumentNode, the cast throws and the catch
                // swallows it, so nothing changes.
                InstrumentNode node = (InstrumentNode)trvEditor.SelectedNode;

                if (node.ParentNode is InstrumentsNode)
                {
                    (node.ParentNode as InstrumentsNode).Remove(node);

                    UpdateDesignerFile();
                }
            }
            catch { }
        }

        private void ctxMarketDataNode_AddBarRequest_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                BarsNode node = (BarsNode)trvEditor.SelectedNode;

                using (BarRequestProperties dlg = new BarRequestProperties())
                {
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        // A (type, size) pair that already exists is ignored, and the designer
                        // file is left untouched.
                        if (node[dlg.BarType, dlg.BarSize] == null)
                        {
                            BarFactoryNode barFactoryNode = new BarFactoryNode(dlg.BarType, dlg.BarSize);
                            node.Add(barFactoryNode);

                            UpdateDesignerFile();
                        }
                    }
                }
            }
            catch { }
        }

        private void ctxBarFactoryNode_AddInstrument_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                BarFactoryNode node = (BarFactoryNode)trvEditor.SelectedNode;

                using (var dlg = new AddInstrument())
                {
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        // The symbol is resolved through Strategy's InstrumentManager, so a
                        // successful UpdateObject must have set Strategy. An unknown symbol or an
                        // instrument already present changes nothing.
                        Instrument instrument = Strategy.InstrumentManager.GetBySymbol(dlg.Symbol);

                        if (instrument != null)
                        {
                            if (node.InstrumentsNode[instrument] == null)
                            {
                                InstrumentNode instrumentNode = new InstrumentNode(instrument);
                                node.InstrumentsNode.Add(instrumentNode);

                                UpdateDesignerFile();
                            }
                        }
                    }
                }
            }
            catch { }
        }

        private void ctxBarFactoryNode_RemoveBarRequest_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Removing the node drops the whole bar request, so none of its instruments are
                // emitted in the regenerated BarFactory.Add statements.
                BarFactoryNode node = (BarFactoryNode)trvEditor.SelectedNode;

                (node.ParentNode as BarsNode).Remove(node);

                UpdateDesignerFile();
            }
            catch { }
        }
        #endregion
    }
}
