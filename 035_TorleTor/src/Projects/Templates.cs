/*
 * Turns templates into new files on disk. VSTemplateParser reads a template description into
 * VSTemplate. ProjectGenerator and ProjectItemGenerator build a table of $name$ parameters from
 * the names the user gave, then call TemplateParameters.Copy for each file the template's content
 * lists. Copy takes each file from beside the template and writes it into the target folder. Both
 * generators report failure through the Errors of their result instead of throwing, and in that
 * case Files stays empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace TorleTor.Projects
{
    /// <summary>
    /// The Project element of TemplateContent: the project file and the items copied with it.
    /// </summary>
    public struct ContentProject
    {
        /// <summary>
        /// Path of the project file, relative to the template's folder, possibly written with
        /// backslashes.
        /// </summary>
        [XmlAttribute("File")]
        public string File;
        [XmlAttribute("ReplaceParameters")]
        public bool ReplaceParameters;
        /// <summary>
        /// Each ProjectItem element is one file copied with the project; with no such elements the
        /// array is null, which ProjectGenerator treats as none.
        /// </summary>
        [XmlElement("ProjectItem")]
        public ContentProjectItem[] Items;
    }

    /// <summary>
    /// The ProjectCollection element of a multi-project template: links to the project templates.
    /// </summary>
    public struct ContentProjectCollection
    {
        [XmlElement("ProjectTemplateLink")]
        public ContentProjectTemplateLink[] Links;
    }

    /// <summary>
    /// A project or solution template: its .vstemplate file and what the file says.
    /// </summary>
    class ProjectTemplate
    {
        public ProjectTemplate(FileInfo file, VSTemplate template)
        {
            File = file;
            VSTemplate = template;
        }

        public FileInfo File { get; private set; }
        public VSTemplate VSTemplate { get; private set; }
    }

    class ProjectItemTemplate
    {
        public ProjectItemTemplate(FileInfo file, VSTemplate template)
        {
            File = file;
            VSTemplate = template;
        }

        public FileInfo File { get; private set; }
        public VSTemplate VSTemplate { get; private set; }
    }

    /// <summary>
    /// Reads a .vstemplate file (namespaced as Visual Studio writes them, or without namespace).
    /// </summary>
    static class VSTemplateParser
    {
        private const string Namespace = "http://schemas.microsoft.com/developer/vstemplate/2005";

        public static VSTemplate Parse(FileInfo file)
        {
            string ns;
            using (var reader = XmlReader.Create(file.FullName))
            {
                // MoveToContent stops on the root element, whose NamespaceURI is empty when the
                // file declares no namespace.
                reader.MoveToContent();
                ns = reader.NamespaceURI;
            }
            // Giving the root and the default namespace the value just read lets the same
            // VSTemplate type match the file's elements in either case.
            var serializer = new XmlSerializer(typeof(VSTemplate), null, new Type[0], new XmlRootAttribute("VSTemplate") { Namespace = ns }, ns);
            using (var stream = file.OpenRead())
                return (VSTemplate)serializer.Deserialize(stream);
        }
    }

    /// <summary>
    /// Replaces the template parameters ($name$) of a template file's text.
    /// </summary>
    static class TemplateParameters
    {
        public static string Replace(string text, IDictionary<string, string> parameters)
        {
            foreach (var parameter in parameters)
                text = text.Replace(parameter.Key, parameter.Value);
            return text;
        }

        public static string SafeName(string name)
        {
            // Any char that is not a letter, digit or underscore becomes an underscore, e.g. "My
            // App-2" becomes "My_App_2".
            var chars = name.Select(c => char.IsLetterOrDigit(c) || c == '_' ? c : '_').ToArray();
            var safe = new string(chars);
            // A leading digit gets an underscore prefix, e.g. "3D" becomes "_3D"; an empty name
            // stays empty.
            return safe.Length > 0 && char.IsDigit(safe[0]) ? "_" + safe : safe;
        }

        /// <summary>
        /// Copies a template file next to the template into the target folder, replacing its
        /// parameters when the template asks for it.
        /// </summary>
        public static FileInfo Copy(FileInfo template, string source, string target, bool replace, DirectoryInfo directory, IDictionary<string, string> parameters)
        {
            // The source path is relative to the template's folder; its backslashes are turned
            // into the platform's separator.
            var sourceFile = new FileInfo(Path.Combine(template.DirectoryName, source.Replace('\\', Path.DirectorySeparatorChar)));
            // With no target name the source name is used, and parameters are replaced in the name
            // too, so "$safeitemname$.cs" becomes "Order.cs" for the item "Order".
            var targetFile = new FileInfo(Path.Combine(directory.FullName, TemplateParameters.Replace(target ?? source, parameters).Replace('\\', Path.DirectorySeparatorChar)));
            // Creates the target folder and any missing parents; this is also what first creates a
            // new project's folder.
            targetFile.Directory.Create();
            string text = System.IO.File.ReadAllText(sourceFile.FullName);
            // With replace false the text is copied unchanged.
            System.IO.File.WriteAllText(targetFile.FullName, replace ? Replace(text, parameters) : text);
            return targetFile;
        }
    }

    class ProjectGeneratorResults
    {
        public string[] Errors { get; set; } = new string[0];
        public FileInfo[] Files { get; set; } = new FileInfo[0];
    }

    class ProjectItemGeneratorResults
    {
        public string[] Errors { get; set; } = new string[0];
        public FileInfo[] Files { get; set; } = new FileInfo[0];
    }

    /// <summary>
    /// Makes a new project from a project template in a folder of the project's name; the result
    /// names the project file.
    /// </summary>
    class ProjectGenerator
    {
        private readonly ProjectTemplate template;

        public ProjectGenerator(ProjectTemplate template)
        {
            this.template = template;
        }

        public ProjectGeneratorResults Generate(DirectoryInfo solutionDirectory, string projectName, Dictionary<string, Guid> guidReplaces)
        {
            var results = new ProjectGeneratorResults();
            var content = template.VSTemplate.Content;
            // Without a project file there is nothing to copy, so the template is refused before
            // anything is written.
            if (content.Project.File == null)
            {
                results.Errors = new[] { string.Format("The template {0} names no project file.", template.File.Name) };
                return results;
            }

            // The safe project name and the root namespace both come from SafeName, so "My App"
            // gives "My_App" for each, while $projectname$ keeps the name as typed.
            var parameters = new Dictionary<string, string>
            {
                ["$projectname$"] = projectName,
                ["$safeprojectname$"] = TemplateParameters.SafeName(projectName),
                ["$rootnamespace$"] = TemplateParameters.SafeName(projectName),
            };
            // Each GUID key maps to the hyphenated 8-4-4-4-12 form without braces, in upper case.
            foreach (var guid in guidReplaces)
                parameters[guid.Key] = guid.Value.ToString("D").ToUpper();

            var directory = new DirectoryInfo(Path.Combine(solutionDirectory.FullName, projectName));
            // An existing folder is never written into, so an earlier project of that name is left
            // untouched.
            if (directory.Exists)
            {
                results.Errors = new[] { string.Format("The folder {0} already exists.", directory.Name) };
                return results;
            }
            try
            {
                // The project file is renamed to the project name with the template file's
                // extension, e.g. "Template.csproj" for the project "Bot" gives "Bot.csproj".
                var projectFile = TemplateParameters.Copy(template.File, content.Project.File, projectName + Path.GetExtension(content.Project.File),
                    content.Project.ReplaceParameters, directory, parameters);
                foreach (var item in content.Project.Items ?? new ContentProjectItem[0])
                    TemplateParameters.Copy(template.File, item.Value, item.TargetFileName, item.ReplaceParameters, directory, parameters);
                // Only the project file is returned; the copied items are not listed.
                results.Files = new[] { projectFile };
            }
            catch (Exception ex)
            {
                // Any failure while copying, including I/O errors, becomes a single error message.
                results.Errors = new[] { ex.Message };
            }
            return results;
        }
    }

    /// <summary>
    /// Makes the files of a new project item from an item template; the result names them.
    /// </summary>
    class ProjectItemGenerator
    {
        private readonly ProjectItemTemplate template;
        private readonly string projectName;

        public ProjectItemGenerator(ProjectItemTemplate template, string projectName)
        {
            this.template = template;
            this.projectName = projectName;
        }

        public ProjectItemGeneratorResults Generate(DirectoryInfo directory, string itemName)
        {
            var results = new ProjectItemGeneratorResults();
            // Only the name without its extension feeds the parameters, so "Order.cs" gives
            // $fileinputname$ "Order".
            string baseName = Path.GetFileNameWithoutExtension(itemName);
            // The root namespace comes from the owning project's name, not from the item's name.
            var parameters = new Dictionary<string, string>
            {
                ["$fileinputname$"] = baseName,
                ["$safeitemname$"] = TemplateParameters.SafeName(baseName),
                ["$safeitemrootname$"] = TemplateParameters.SafeName(baseName),
                ["$rootnamespace$"] = TemplateParameters.SafeName(projectName),
                ["$projectname$"] = projectName,
            };
            try
            {
                var files = new List<FileInfo>();
                foreach (var item in template.VSTemplate.Content.Items ?? new ContentProjectItem[0])
                {
                    // The target name is resolved from the same name Copy will write, so a file
                    // that already exists is reported rather than overwritten.
                    var file = new FileInfo(Path.Combine(directory.FullName, TemplateParameters.Replace(item.TargetFileName ?? item.Value, parameters)));
                    if (file.Exists)
                    {
                        results.Errors = new[] { string.Format("The file {0} already exists.", file.Name) };
                        return results;
                    }
                    files.Add(TemplateParameters.Copy(template.File, item.Value, item.TargetFileName, item.ReplaceParameters, directory, parameters));
                }
                // Files lists every copied item in template order.
                results.Files = files.ToArray();
            }
            catch (Exception ex)
            {
                results.Errors = new[] { ex.Message };
            }
            return results;
        }
    }
}
