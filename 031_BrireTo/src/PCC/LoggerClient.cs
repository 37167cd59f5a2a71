namespace BrireTo.PCC
{
    /// <summary>
    /// Sends the user's commands (e.g. a strategy parameter changed or a method run in the
    /// strategy parameters window) to the program running the strategies, through the
    /// controller the client is logged in to.
    /// </summary>
    public class LoggerClient
    {
        public LoggerClient(CONTROLLERClient client)
        {
            Client = client;
        }

        public CONTROLLERClient Client { get; private set; }

        /// <summary>
        /// False when the client is not logged in.
        /// </summary>
        public bool SendCommand(CommandEvent command)
        {
            return Client.SendCommand(command);
        }
    }
}
