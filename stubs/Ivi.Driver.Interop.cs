// Stand-in for the IVI driver interop assembly Ivi.Driver.Interop, which no registry serves: only the
// members that the program calls.
namespace Ivi.Driver.Interop
{
    public interface IIviDriver
    {
        IIviDriverUtility Utility { get; }
    }

    public interface IIviDriverUtility
    {
        // Hands the oldest error in the instrument's error queue, or 0 once the queue is empty.
        void ErrorQuery(ref int ErrorCode, ref string ErrorMessage);
        // Presets the instrument.
        void Reset();
    }
}
