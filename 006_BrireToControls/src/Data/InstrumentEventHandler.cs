/*
 * Declares the handler type for events that carry an InstrumentEventArgs.
 */
namespace BrireTo.Controls.Data
{
    public delegate void InstrumentEventHandler(object sender, InstrumentEventArgs args);
}
