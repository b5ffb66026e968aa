// Stand-in for the driver's interop assembly Agilent.AgilentSAn.Interop, which no registry serves:
// only the members that the program calls, with each subsystem (Identity, System, ...) the driver
// itself. It opens only simulated sessions (Simulate=true) on the simulated instrument in
// Agilent.AgilentSAnSA.Interop.cs; no real instrument is reached.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Ivi.Driver.Interop;

namespace Agilent.AgilentSAn.Interop
{
    public class AgilentSAnClass : AgilentSAn
    {
    }

    public class AgilentSAn : IIviDriver, IIviDriverUtility
    {
        readonly Queue<(int, string)> errors = new Queue<(int, string)>();
        Agilent.AgilentSAnSA.Interop.AgilentSAnSA sa;
        string model;

        public AgilentSAn Identity => this;
        public AgilentSAn System => this;
        public AgilentSAn Personality => this;
        public IIviDriverUtility Utility => this;
        public bool Initialized => sa != null;

        public string Description => "Stand-in driver for a simulated spectrum analyzer";
        public string Identifier => "AgilentSAn stand-in";
        public string Revision => "1.0";
        public string InstrumentModel => model;
        public string InstrumentFirmwareRevision => "Simulated";
        public string SerialNumber => "Simulated";

        public void Initialize(string ResourceName, bool IdQuery, bool Reset, string OptionString)
        {
            if (!Regex.IsMatch(OptionString, @"\bSimulate\s*=\s*true\b", RegexOptions.IgnoreCase))
                throw new InvalidOperationException("No instrument answers at " + ResourceName + "; only Simulate=true opens a session");
            // DriverSetup is the last option and runs to the end of the string.
            model = Regex.Match(OptionString, @"\bDriverSetup\s*=.*\bModel\s*=\s*([^,\s]+)", RegexOptions.IgnoreCase).Groups[1].Value;
            sa = new Agilent.AgilentSAnSA.Interop.AgilentSAnSA(errors);
        }

        public void Close() => sa = null;

        public void WaitForOperationComplete(int MaxTimeMilliseconds) => sa.CompleteSweep();

        public object Select(string Name) => Name == "SA" ? sa : throw new ArgumentException("No personality " + Name);

        public void Reset() => sa.Preset();

        public void ErrorQuery(ref int ErrorCode, ref string ErrorMessage)
        {
            (ErrorCode, ErrorMessage) = errors.Count > 0 ? errors.Dequeue() : (0, "No error");
        }
    }
}
