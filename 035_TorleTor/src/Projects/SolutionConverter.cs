/*
 * Converts in both directions between the lines of a solution file and a Solution object. Reading
 * first takes header lines up to the first Project( or Global line. It then walks the rest,
 * handing each Project block and the Global block to nested readers that consume lines up to their
 * End marker, so the shared reader resumes after each block. Nested-project entries are turned
 * into Parent links only after everything is read, because every project must exist by then.
 * Writing emits header, projects and global sections in collection order, with GUIDs in braced
 * upper case.
 */
using System;
using System.Text.RegularExpressions;

namespace TorleTor.Projects
{
    static class SolutionConverter
    {
        public static void Convert(String[] lines, Solution solution)
        {
            // All helpers share this one reader, and each ReadLine advances it.
            var reader = new StringArrayReader(lines);

            ReadHeader(reader, solution.Header);

            String line;
            while ((line = reader.ReadLine()) != null)
            {
                // Lines matching neither prefix, such as blank lines between blocks, are skipped
                // and are not written back on save.
                if (line.StartsWith("Project("))
                {
                    // Example: Project("{T}") = "App", "App\App.csproj", "{P}" gives type GUID T,
                    // name App, path App\App.csproj and project GUID P. If the line does not
                    // match, the groups are empty and the Guid constructor throws FormatException.
                    var projectRegex = new Regex("^Project\\(\"(?<PROJECTTYPEGUID>.*)\"\\)\\s*=\\s*\"(?<PROJECTNAME>.*)\"\\s*,\\s*\"(?<RELATIVEPATH>.*)\"\\s*,\\s*\"(?<PROJECTGUID>.*)\"$");
                    var projectParsed = projectRegex.Match(line);
                    var project = new Project(
                        solution,
                        new System.Guid(projectParsed.Groups["PROJECTTYPEGUID"].Value.Trim()),
                        projectParsed.Groups["PROJECTNAME"].Value.Trim(),
                        projectParsed.Groups["RELATIVEPATH"].Value.Trim(),
                        new System.Guid(projectParsed.Groups["PROJECTGUID"].Value.Trim()));
                    solution.Projects.Add(project);
                    // ReadProject consumes everything through EndProject, so the loop continues
                    // after the block.
                    ReadProject(reader, project);
                }
                if (line.StartsWith("Global"))
                {
                    ReadGlobal(reader, solution.Global);
                }
            }

            var nested = solution.Global.NestedProjects;
            if (nested != null)
            {
                // Each item maps a child project GUID (its name) to its parent's GUID (its value).
                foreach (var item in nested.Items)
                {
                    var child = solution.Projects[new System.Guid(item.Name)];
                    var parent = solution.Projects[new System.Guid(item.Value)];
                    child.Parent = parent;
                }
            }
        }

        public static void Convert(Solution solution, out String[] lines)
        {
            var writer = new StringArrayWriter();

            WriteHeader(writer, solution.Header);

            foreach (var project in solution.Projects)
            {
                WriteProject(writer, project);
            }

            // The Global block is always written, even when it holds no sections.
            WriteGlobal(writer, solution.Global);

            lines = writer.GetArray();
        }

        private static void ReadHeader(StringArrayReader reader, SolutionHeader header)
        {
            String line;
            while ((line = reader.Peek()) != null)
            {
                // Peek leaves the first Project or Global line unread for the main loop; if the
                // input has neither, every line becomes header.
                if (line.StartsWith("Project(") || line.StartsWith("Global"))
                {
                    break;
                }

                reader.ReadLine();
                header.Add(line);
            }
        }

        private static void WriteHeader(StringArrayWriter writer, SolutionHeader header)
        {
            foreach (var line in header)
            {
                // Header lines were stored verbatim, so they are written back unchanged at level
                // zero.
                writer.WriteLine(0, line);
            }
        }

        private static void ReadProject(StringArrayReader reader, Project project)
        {
            String line;
            while ((line = reader.ReadLine()) != null)
            {
                // Lines that are not ProjectSection headers are skipped until EndProject.
                if (line == "EndProject")
                {
                    break;
                }

                if (line.StartsWith("ProjectSection("))
                {
                    // Example: "ProjectSection(SolutionItems) = preProject" gives name
                    // SolutionItems and value preProject; the name cannot contain '='.
                    var sectionRegex = new Regex("^ProjectSection\\((?<SECTIONNAME>[^=]*)\\)\\s*=\\s*(?<SECTIONVALUE>.*)$");
                    var sectionMatch = sectionRegex.Match(line);
                    var section = new Section(
                        sectionMatch.Groups["SECTIONNAME"].Value.Trim(),
                        sectionMatch.Groups["SECTIONVALUE"].Value.Trim());
                    project.Sections.Add(section);
                    ReadProjectSection(reader, section);
                }
            }
        }

        private static void WriteProject(StringArrayWriter writer, Project project)
        {
            // Both GUIDs are written in braced upper-case form, however they appeared in the
            // input.
            writer.WriteLine(0, String.Format(
                "Project(\"{0}\") = \"{1}\", \"{2}\", \"{3}\"",
                project.TypeGuid.ToString("B").ToUpper(),
                project.Name,
                project.RelativePath,
                project.Guid.ToString("B").ToUpper()));

            foreach (var sec in project.Sections)
            {
                WriteProjectSection(writer, sec);
            }

            writer.WriteLine(0, "EndProject");
        }

        private static void ReadGlobal(StringArrayReader reader, GlobalSectionCollection global)
        {
            String line;
            while ((line = reader.ReadLine()) != null)
            {
                // Lines outside GlobalSection blocks are skipped until EndGlobal.
                if (line == "EndGlobal")
                {
                    break;
                }

                if (line.StartsWith("GlobalSection("))
                {
                    var sectionRegex = new Regex("^GlobalSection\\((?<SECTIONNAME>[^=]*)\\)\\s*=\\s*(?<SECTIONVALUE>.*)$");
                    var sectionMatch = sectionRegex.Match(line);
                    var section = new Section(
                        sectionMatch.Groups["SECTIONNAME"].Value.Trim(),
                        sectionMatch.Groups["SECTIONVALUE"].Value.Trim());
                    global.Add(section);
                    ReadGlobalSection(reader, section);
                }
            }
        }

        private static void WriteGlobal(StringArrayWriter writer, GlobalSectionCollection global)
        {
            writer.WriteLine(0, "Global");

            foreach (var sec in global)
            {
                WriteGlobalSection(writer, sec);
            }

            writer.WriteLine(0, "EndGlobal");
        }

        private static void ReadProjectSection(StringArrayReader reader, Section section)
        {
            String line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line == "EndProjectSection")
                {
                    break;
                }

                // The name stops at the first '=', so the value may itself contain '=', and both
                // parts are trimmed. Example: "Debug|Any CPU = Debug|Any CPU" gives "Debug|Any
                // CPU" for both. A repeated name in one section throws from the collection.
                var itemRegex = new Regex("^(?<ITEMNAME>[^=]*)\\s*=\\s*(?<ITEMVALUE>.*)$");
                var itemMatch = itemRegex.Match(line);
                var item = new SectionItem(
                    itemMatch.Groups["ITEMNAME"].Value.Trim(),
                    itemMatch.Groups["ITEMVALUE"].Value.Trim());
                section.Items.Add(item);
            }
        }

        private static void WriteProjectSection(StringArrayWriter writer, Section section)
        {
            // Project sections are written even when they have no items.
            writer.WriteLine(1, String.Format("ProjectSection({0}) = {1}", section.Name, section.Value));
            foreach (var item in section.Items)
            {
                writer.WriteLine(2, String.Format("{0} = {1}", item.Name, item.Value));
            }
            writer.WriteLine(1, "EndProjectSection");
        }

        private static void ReadGlobalSection(StringArrayReader reader, Section section)
        {
            String line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line == "EndGlobalSection")
                {
                    break;
                }

                // Same item grammar as in project sections; for example, a nested-project line
                // "{C} = {P}" gives child C and parent P.
                var itemRegex = new Regex("^(?<ITEMNAME>[^=]*)\\s*=\\s*(?<ITEMVALUE>.*)$");
                var itemMatch = itemRegex.Match(line);
                var item = new SectionItem(
                    itemMatch.Groups["ITEMNAME"].Value.Trim(),
                    itemMatch.Groups["ITEMVALUE"].Value.Trim());
                section.Items.Add(item);
            }
        }

        private static void WriteGlobalSection(StringArrayWriter writer, Section section)
        {
            // A section left without items, such as a configuration list emptied by removing its
            // last project, is left out of the output entirely.
            if (section.Items.Count > 0)
            {
                writer.WriteLine(1, String.Format("GlobalSection({0}) = {1}", section.Name, section.Value));
                foreach (var item in section.Items)
                {
                    writer.WriteLine(2, String.Format("{0} = {1}", item.Name, item.Value));
                }
                writer.WriteLine(1, "EndGlobalSection");
            }
        }
    }
}
