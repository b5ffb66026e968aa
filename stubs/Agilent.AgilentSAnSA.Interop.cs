// Stand-in for the SA personality's interop assembly Agilent.AgilentSAnSA.Interop, which no registry
// serves, and for the simulated instrument behind it: only the members that the program calls, with
// each subsystem (Input, Marker, ...) the personality itself. The instrument's input carries the
// 50 MHz calibration signal; a sweep shows it over a noise floor.
using System;
using System.Collections.Generic;

namespace Agilent.AgilentSAnSA.Interop
{
    public enum AgilentSAnSAInputPortEnum { AgilentSAnSAInputPort1 = 1 }
    public enum AgilentSAnSAMarkerSearchEnum { AgilentSAnSAMarkerSearchPeak }
    public enum AgilentSAnSAMarkerValueEnum { AgilentSAnSAMarkerValueStandard, AgilentSAnSAMarkerValueCounter }
    public enum AgilentSAnSAMarkerTypeEnum { AgilentSAnSAMarkerTypeDelta = 1 }

    public class AgilentSAnSA
    {
        const double Signal = 50e6, SignalLevel = -25, NoiseFloor = -90, PeakExcursion = 6;
        const int Points = 1001;
        readonly Queue<(int, string)> errors;
        readonly Random noise = new Random();
        bool sweeping;
        double[] trace;
        double start, step, marker;

        internal AgilentSAnSA(Queue<(int, string)> errors)
        {
            this.errors = errors;
            Preset();
        }

        public AgilentSAnSA Input => this;
        public AgilentSAnSA Level => this;
        public AgilentSAnSA Frequency => this;
        public AgilentSAnSA Traces => this;
        public AgilentSAnSA Marker => this;
        public AgilentSAnSA FrequencyCounter => this;
        public AgilentSAnSA SweepCoupling => this;

        public AgilentSAnSAInputPortEnum Port { get; set; }
        public double Reference { get; set; }
        public double Center { get; set; }
        public double Span { get; set; }
        public int ActiveMarker { get; set; }
        public AgilentSAnSAMarkerTypeEnum Type { get; set; }
        public bool Enabled { get; set; }
        public bool ResolutionBandwidthAuto { get; set; }

        internal void Preset()
        {
            Port = AgilentSAnSAInputPortEnum.AgilentSAnSAInputPort1;
            Reference = 0;
            Center = 13.25e9;
            Span = 26.5e9;
            ActiveMarker = 1;
            Type = 0;  // a normal marker; the program names only Delta
            Enabled = false;
            ResolutionBandwidthAuto = true;
            marker = Center;
            sweeping = false;
            trace = null;
        }

        public void Initiate()
        {
            sweeping = true;
            trace = null;
        }

        // Completes the started sweep: points from Center - Span/2 to Center + Span/2 on a noise
        // floor, with the calibration signal at its point where it lies in the span.
        internal void CompleteSweep()
        {
            if (!sweeping)
                return;
            sweeping = false;
            start = Center - Span / 2;
            step = Span / (Points - 1);
            trace = new double[Points];
            for (int i = 0; i < Points; i++)
                trace[i] = NoiseFloor + 3 * noise.NextDouble();
            long at = (long)Math.Round((Signal - start) / step);
            if (at >= 0 && at < Points)
                trace[at] = SignalLevel + noise.NextDouble();
        }

        // Moves the marker to the highest point of the completed trace.
        public void Search(AgilentSAnSAMarkerSearchEnum Search)
        {
            if (trace == null)
            {
                errors.Enqueue((-230, "Data corrupt or stale; no completed sweep"));
                return;
            }
            int peak = 0;
            for (int i = 1; i < Points; i++)
                if (trace[i] > trace[peak])
                    peak = i;
            if (trace[peak] < NoiseFloor + PeakExcursion)
                errors.Enqueue((-200, "Execution error; no peak found"));
            else
                marker = start + peak * step;
        }

        // Sets the center frequency from the marker: its trace frequency in Standard mode, the
        // frequency that the counter counts on the signal under it in Counter mode.
        public void SetValueFromMarker(AgilentSAnSAMarkerValueEnum Value)
        {
            if (Value == AgilentSAnSAMarkerValueEnum.AgilentSAnSAMarkerValueStandard)
                Center = marker;
            else if (!Enabled)
                errors.Enqueue((-221, "Settings conflict; frequency counter is off"));
            else
                Center = Math.Abs(marker - Signal) <= step / 2 ? Signal : marker;
        }
    }
}
