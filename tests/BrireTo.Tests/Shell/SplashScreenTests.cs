/*
 * Runs a splash screen subclass as a modal dialog and checks three things: its tasks run in the
 * order they were added, its file install copies setup files, and it keeps files already present.
 * A second run points the install at a missing source folder and checks that the error is kept on
 * the screen and the remaining tasks do not run.
 */
using System.Collections.Generic;
using System.IO;
using BrireTo.Shared;
using Xunit;

namespace BrireTo.Tests.Shell
{
    [Collection("Shell")]
    public class SplashScreenTests
    {
        private class TestSplashScreen : BrireTo.Shared.Startup.SplashScreen
        {
            public readonly List<string> Done = new List<string>();

            public TestSplashScreen(DirectoryInfo src, DirectoryInfo dst)
            {
                // "install" is recorded only after InstallFiles returns, so a failed copy leaves
                // it out of Done.
                AddTask("Installing application data...", () => { InstallFiles(src, dst); Done.Add("install"); });
                AddTask("Initializing framework...", () => Done.Add("framework"));
            }
        }

        [Fact]
        public void RunsTasksInOrderAndInstallsSetupFiles()
        {
            Global.Setup = new SetupInfo(new SetupFolders());
            DirectoryInfo src = ShellTestSupport.NewTempFolder(), dst = new DirectoryInfo(Path.Combine(ShellTestSupport.NewTempFolder().FullName, "config"));
            Directory.CreateDirectory(Path.Combine(src.FullName, "sub"));
            File.WriteAllText(Path.Combine(src.FullName, "a.xml"), "new");
            File.WriteAllText(Path.Combine(src.FullName, "sub", "b.xml"), "b");
            dst.Create();
            // The destination already holds the user's own a.xml, which the install must keep.
            File.WriteAllText(Path.Combine(dst.FullName, "a.xml"), "user's");

            ShellTestSupport.ShowDialog(() => new TestSplashScreen(src, dst), form =>
            {
                var splash = (TestSplashScreen)form;
                Assert.Null(splash.Error);
                Assert.Equal(new[] { "install", "framework" }, splash.Done);
            });
            // files already there are kept; missing ones, in subfolders too, are copied
            Assert.Equal("user's", File.ReadAllText(Path.Combine(dst.FullName, "a.xml")));
            Assert.Equal("b", File.ReadAllText(Path.Combine(dst.FullName, "sub", "b.xml")));

            ShellTestSupport.ShowDialog(() => new TestSplashScreen(new DirectoryInfo(Path.Combine(src.FullName, "missing")), dst), form =>
            {
                var splash = (TestSplashScreen)form;
                Assert.IsType<DirectoryNotFoundException>(splash.Error);
                // The first task throws before recording anything, and the second task never runs.
                Assert.Empty(splash.Done);
            });
        }
    }
}
