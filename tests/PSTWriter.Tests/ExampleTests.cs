/*
 * Runs the ExportToPst example's Main twice on a temporary store path with standard output
 * captured. The first run passes only the store path and folder and must return 1. The second run
 * also passes every file in the example's samples directory and must return 0. Afterwards the
 * output must hold three lines starting with "Exported ", and the store's Inbox must hold one
 * appointment, one contact and one mail item, compared by sorted type name.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace PSTWriter.Tests
{
    /// <summary>
    /// The example that does the host's part, on its sample files.
    /// </summary>
    public class ExampleTests : StoreTestBase
    {
        [Fact]
        public void ExampleExportsTheSamplesAndRefusesTooFewArguments()
        {
            string strRoot = AppDomain.CurrentDomain.BaseDirectory;
            // Climbs from the test binary directory to the directory holding PSTWriter.sln, so the
            // samples are found wherever the tests are built.
            while (!File.Exists(Path.Combine(strRoot, "PSTWriter.sln")))
            {
                strRoot = Path.GetDirectoryName(strRoot.TrimEnd(Path.DirectorySeparatorChar));
            }
            string[] strSamples = Directory.GetFiles(Path.Combine(strRoot, "examples", "ExportToPst", "samples"));
            string strPath = TempPath(Path.Combine("out", "Sample.pst"));
            TextWriter objConsole = Console.Out;
            StringWriter objOutput = new StringWriter();
            // Console.Out is process-wide, so the finally block puts the old writer back even when
            // an assertion inside throws.
            Console.SetOut(objOutput);
            try
            {
                Assert.Equal(1, ExportToPst.Program.Main(new[] { strPath, @"\Inbox" }));
                Assert.Equal(0, ExportToPst.Program.Main(new[] { strPath, @"\Inbox" }.Concat(strSamples).ToArray()));
            }
            finally
            {
                Console.SetOut(objConsole);
            }

            Assert.Equal(3, objOutput.ToString().Split('\n').Count(l => l.StartsWith("Exported ")));
            Assert.Equal(new[] { "olAppointmentItem", "olContactItem", "olMailItem" },
                StoreFolder(strPath, "Inbox").Elements("Item").Select(i => (string)i.Attribute("type")).OrderBy(t => t));
        }
    }
}
