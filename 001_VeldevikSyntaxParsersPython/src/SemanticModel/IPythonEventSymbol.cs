namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    /// <summary>
    /// Representing a class or struct event.
    /// </summary>
    public interface IPythonEventSymbol : IPythonSymbol
    {
        /// <summary>
        /// Gets or sets the event type. For example, for the EventHandler event
        /// the event type will be an instance of EventHandler class. For the
        /// Click event of button control the type will be instance of the EventHandler
        /// class.
        /// </summary>
        IPythonTypeSymbol EventType
        {
            // This holds the type of the event, not the event symbol itself. A Click event and an
            // EventHandler event both resolve to an EventHandler instance here.
            get;
            set;
        }
    }
}
