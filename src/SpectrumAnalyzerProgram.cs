using System;

namespace Example1
{
    class SpectrumAnalyzerProgram
    {
        [STAThread]
        static void Main(string[] args)
        {
            // declare and initialize variables
            String IoResourceDescriptor = "GPIB0::18::INSTR";
            // Simulate=true means no instrument needs to answer at the GPIB address above.
            String InitOptions = "Simulate=true, QueryInstrStatus=true, DriverSetup= Model=N9020A, TraceName=TraceOut";

            // declare AgilentSAN driver instance object
            Agilent.AgilentSAn.Interop.AgilentSAn Driver = new Agilent.AgilentSAn.Interop.AgilentSAnClass();

            try
            {
                // Display driver identity
                Console.WriteLine("Description:\n" + Driver.Identity.Description);
                // Identity properties are read before Initialize, so they come from the driver
                // alone.
                Console.Write("Identifier:  " + Driver.Identity.Identifier);
                Console.WriteLine("  Revision: " + Driver.Identity.Revision);
                      
                // initialize driver and turn on status queries in simulation mode
                Driver.Initialize(IoResourceDescriptor, true, true, InitOptions);

                // Identification Query
                Console.Write("InstrumentModel: " + Driver.Identity.InstrumentModel);
                Console.Write("  FirmwareRevision: " + Driver.Identity.InstrumentFirmwareRevision);
                Console.WriteLine("  Serial#: " + Driver.System.SerialNumber);

                Console.WriteLine("\nThis example shows : Making a Basic Measurement\n");
                Console.WriteLine("SPAN= 50 MHz\n");
                // This only prints an instruction; the code does no routing.
                Console.WriteLine("Route internal 50MHz signal to the analyzer input\n");	// Done manually
                Console.WriteLine("Y Scale= 10 dBm, Center Freq= 40 MHz, SPAN= 50 MHz\n");

                // Select the Spectrum Analyzer personality. 
                Agilent.AgilentSAnSA.Interop.AgilentSAnSA SAn = (Agilent.AgilentSAnSA.Interop.AgilentSAnSA)Driver.Personality.Select("SA");

                // Make a basic measurement: Peak Amplitude and Corresponding Frequency 
                // First turn on the preset for all subsystems
                Driver.Utility.Reset();

                // Every setting from here on must come after Reset, because Reset presets all
                // subsystems and would overwrite them.
                SAn.Input.Port = Agilent.AgilentSAnSA.Interop.AgilentSAnSAInputPortEnum.AgilentSAnSAInputPort1;

                SAn.Level.Reference = 10.0;
		
                // Set the center frequency to 40 MHz and the span to 50 MHz
                SAn.Frequency.Center = 40e6;
                // Center 40 MHz with span 50 MHz shows 15 MHz to 65 MHz, which contains the 50 MHz
                // calibration signal.
                SAn.Frequency.Span = 50e6;
               
                // Take a sweep and wait for it to complete  
                SAn.Traces.Initiate();
                // The peak search below must read the completed sweep. The 1000 argument bounds
                // this wait.
                Driver.System.WaitForOperationComplete(1000);

                // Use Peak Search to move to the peak
                Console.WriteLine("Peak Searching\n");
                // The search, the counter and the value reads all act on the active marker, so
                // marker 1 is selected first.
                SAn.Marker.ActiveMarker = 1;
                SAn.Marker.Search(Agilent.AgilentSAnSA.Interop.AgilentSAnSAMarkerSearchEnum.AgilentSAnSAMarkerSearchPeak);
                // Assign the marker value directly to the variable using Standard mode (faster)
                SAn.Marker.SetValueFromMarker(Agilent.AgilentSAnSA.Interop.AgilentSAnSAMarkerValueEnum.AgilentSAnSAMarkerValueStandard);

                // Turn on Frequency Counter Marker
                Console.WriteLine("-to increase the accuracy of the frequency reading in the marker annotation\n");
                SAn.Marker.FrequencyCounter.Enabled = true;
                // Assign the marker value directly to the variable using Counter mode (more accurate)
                SAn.Marker.SetValueFromMarker(Agilent.AgilentSAnSA.Interop.AgilentSAnSAMarkerValueEnum.AgilentSAnSAMarkerValueCounter);
	
                // Adjust ResBw to get reliable marker counter values (valid range for MarkerCountRange calcs)
                Console.WriteLine("Adjusting valid Marker Count Range\n");
                SAn.SweepCoupling.ResolutionBandwidthAuto = true;
	
                // Adjust Type to show valid range for MarkerCountRange calcs
                SAn.Marker.Type = Agilent.AgilentSAnSA.Interop.AgilentSAnSAMarkerTypeEnum.AgilentSAnSAMarkerTypeDelta;

                // Read all errors in the soft front panel's error queue
                ReadInstrumentErrors(Driver);
               
            }
            catch (Exception ex)
            {
                Console.WriteLine("\nException Error:\n  " + ex.Message);
            }

            // Runs after the catch, so the session is closed even when a step above threw. The
            // guard skips Close when Initialize itself failed.
            if (Driver.Initialized)
            {
                Console.WriteLine("\nClosing initialized driver...");
                Driver.Close();
            }
            Console.Write("\nDone - Press Enter to Exit ");
            Console.ReadLine();
        }

        // *** Read all of the errors in the instrument's error queue ***
        private static void ReadInstrumentErrors(Ivi.Driver.Interop.IIviDriver IviDrvr)
        {
            // Seeded non-zero so the loop queries at least once. It stops only when the driver
            // reports error 0, so a queue that never returns 0 keeps it looping.
            int ErrorNumber = 999;
            String ErrorMessage = null;

            Console.WriteLine();

            while (ErrorNumber != 0)
            {
                IviDrvr.Utility.ErrorQuery(ref ErrorNumber, ref ErrorMessage);
                Console.WriteLine("ErrorQuery: {0}, {1}", ErrorNumber, ErrorMessage);
            }
        }
    }	// end class SpectrumAnalyzerProgram
}	// end namespace Example1
