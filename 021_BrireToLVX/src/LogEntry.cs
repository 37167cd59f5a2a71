/*
 * Holds one timestamped text message; both values are fixed at construction.
 */
namespace BrireTo.LVX {
	class LogEntry {
		public LogEntry(System.DateTime timestamp, string text) {
			this.Timestamp = timestamp;
			this.Text = text;
		}

		public System.DateTime Timestamp { get; }
		public string Text { get; }
	}
}
