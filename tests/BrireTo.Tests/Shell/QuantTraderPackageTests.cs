/*
 * Builds a package with a startup path, a Python configuration and one project. The package goes
 * to a zip file and is read back, then written out to a folder and read back from there, with
 * Check run on the same content after each step. The test also checks that the folder writer
 * refuses an entry whose path climbs out of its target folder.
 */
using System.IO;
using System.Linq;
using BrireTo.Shared.Python;
using BrireTo.Shared.QuantTrader;
using Xunit;

namespace BrireTo.Tests.Shell
{
    [Collection("Shell")]
    public class QuantTraderPackageTests
    {
        private static void Check(Package package)
        {
            Assert.Equal("Solutions/Demo.sln", package.StartupAssembly.Path);
            Assert.Equal(PythonType.CPython, package.ConfigurationFile.PythonType);
            Assert.Equal("main.py", package.ConfigurationFile.MainFile);
            ProjectFolder project = package.GetEntry<ProjectsFolder>("projects").Single();
            Assert.Equal("Strategy1", project.ProjectName);
            Assert.Equal(new[] { "MSFT", "AAPL" }, project.Instruments.Symbols);
            Assert.Equal(new byte[] { 1, 2, 3 }, project.StrategyAssembly.RawAssembly);
            // Two properties were stored but only Qty comes back, so the one with a null value is
            // expected to be dropped on the way through.
            Property property = project.Properties.Properties.Single();
            Assert.Equal(("Qty", typeof(int), (object)5), (property.Name, property.Type, property.Value));
        }

        [Fact]
        public void WritesAndReadsBackThePackage()
        {
            var package = new Package("Demo");
            package.StartupAssembly.Path = "Solutions/Demo.sln";
            package.ConfigurationFile.PythonType = PythonType.CPython;
            package.ConfigurationFile.MainFile = "main.py";
            // Indexing the projects folder by a name not yet present gives a new project, which
            // Check later finds as the only one.
            ProjectFolder project = package.GetEntry<ProjectsFolder>("projects")["Strategy1"];
            project.Instruments.Symbols = new[] { "MSFT", "AAPL" };
            project.StrategyAssembly.RawAssembly = new byte[] { 1, 2, 3 };
            project.Properties.Properties = new[] { new Property("Qty", typeof(int), 5), new Property("Skipped", typeof(string), null) };

            DirectoryInfo dir = ShellTestSupport.NewTempFolder();
            var file = new FileInfo(Path.Combine(dir.FullName, "Demo" + Package.FILE_EXTENSION));
            var writer = new ZipPackageWriter(new FileStream(file.FullName, FileMode.Create));
            writer.Write(package);
            // The writer is closed before reading, so the zip file is complete on disk.
            writer.Close();
            var reader = new ZipPackageReader(file);
            Package zipped = reader.Read();
            reader.Close();
            Assert.Equal("Demo", zipped.PackageName);
            Check(zipped);

            DirectoryInfo unpacked = dir.CreateSubdirectory("Demo");
            new DirectoryPackageWriter(unpacked).Write(zipped);
            Check(new DirectoryPackageReader(unpacked).Read());

            // an entry may not lead out of the folder it is written to
            var evil = new Package("Evil");
            evil.GetEntry<PackageFile>("../outside.txt").Data = new byte[] { 1 };
            // The write fails with an IOException, and no file appears beside the Evil folder.
            Assert.Throws<IOException>(() => new DirectoryPackageWriter(dir.CreateSubdirectory("Evil")).Write(evil));
            Assert.False(File.Exists(Path.Combine(dir.FullName, "outside.txt")));
        }
    }
}
