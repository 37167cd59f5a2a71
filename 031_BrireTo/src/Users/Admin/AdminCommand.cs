/*
 * Generic command envelope with event type 230, and its streamer. The streamer writes the command
 * number, the command id and then the parameter list, and reads them back in that same order into
 * a plain AdminCommand.
 */
using System.IO;

namespace BrireTo.Users.Admin
{
    public class AdminCommand : AdminEvent
    {
        protected internal AdminCommand(int commandType) : base(230)
        {
            CommandType = commandType;
        }

        public int CommandType { get; private set; }
        public string CommandId { get; set; }

        public T To<T>() where T : AdminCommand, new()
        {
            // Turns a plain AdminCommand into a typed subclass: new T() sets CommandType and
            // defaults, then the id and every parameter are copied over.
            T command = new T { CommandId = CommandId };
            CopyParametersTo(command);
            return command;
        }
    }
    internal class AdminCommandStreamer : AdminEventStreamer
    {
        public AdminCommandStreamer() : base(230, typeof(AdminCommand))
        {
        }

        public override object Read(BinaryReader reader, byte version)
        {
            var result = new AdminCommand(reader.ReadInt32())
            {
                CommandId = reader.ReadString(),
            };
            ReadParameters(result, reader, version);
            return result;
        }

        public override void Write(BinaryWriter writer, object obj)
        {
            var command = (AdminCommand)obj;
            writer.Write(command.CommandType);
            // A null id is written as an empty string, so it reads back as "" rather than null.
            writer.Write(command.CommandId ?? string.Empty);
            WriteParameters(command, writer);
        }
    }
}
