/*
 * Runs the program's non-public static methods by reflection against the simulated driver,
 * capturing everything they write to the console. Each test redirects Console input and output
 * through Run before invoking a method.
 */
using System;
using System.IO;
using System.Reflection;
using Agilent.AgilentSAn.Interop;
using Agilent.AgilentSAnSA.Interop;
using Xunit;

public class SpectrumAnalyzerProgramTests
{
    /// <summary>
    /// The program type is looked up by name in the same assembly as the driver class.
    /// </summary>
    static readonly Type Program = typeof(AgilentSAnClass).Assembly.GetType("Example1.SpectrumAnalyzerProgram");

    static string Run(string method, params object[] arguments)
    {
        var output = new StringWriter();
        Console.SetOut(output);
        // One empty line lets a final wait for Enter return at once.
        Console.SetIn(new StringReader("\n"));
        Program.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, arguments);
        return output.ToString();
    }

    [Fact]
    public void MainRunsTheWholeMeasurement()
    {
        string output = Run("Main", (object)new string[0]);

        Assert.Contains("Identifier:  AgilentSAn stand-in  Revision: 1.0", output);
        Assert.Contains("InstrumentModel: N9020A", output);
        Assert.DoesNotContain("Exception Error", output);
        // The first ErrorQuery line must report code 0, so no instrument error was queued.
        Assert.StartsWith("ErrorQuery: 0, No error", output.Substring(output.IndexOf("ErrorQuery")));
        Assert.Contains("Closing initialized driver...", output);
        Assert.EndsWith("Done - Press Enter to Exit ", output);
    }

    [Fact]
    public void ReadInstrumentErrorsPrintsEachQueuedErrorAndStopsAtZero()
    {
        var driver = new AgilentSAnClass();
        driver.Initialize("GPIB0::18::INSTR", true, true, "Simulate=true");
        var sa = (AgilentSAnSA)driver.Personality.Select("SA");
        // Searching before any sweep completes queues error -230, followed by the 0 that ends
        // reading.
        sa.Marker.Search(AgilentSAnSAMarkerSearchEnum.AgilentSAnSAMarkerSearchPeak);

        string output = Run("ReadInstrumentErrors", driver);

        Assert.Equal(Environment.NewLine + "ErrorQuery: -230, Data corrupt or stale; no completed sweep" + Environment.NewLine
            + "ErrorQuery: 0, No error" + Environment.NewLine, output);
    }
}
