/*
 * Generic response envelope with event type 232, carrying the id of the command it answers and a
 * list of errors. Its streamer writes the response number, the id, the error count, each error and
 * then the parameters, and reads them back in the same order.
 */
using System.IO;

namespace BrireTo.Users.Admin
{
    public class AdminResponse : AdminEvent
    {
        protected internal AdminResponse(int responseType) : base(232)
        {
            ResponseType = responseType;
        }

        public int ResponseType { get; private set; }
        public string CommandId { get; set; }
        public string[] Errors { get; set; }

        public T To<T>() where T : AdminResponse, new()
        {
            // Errors is assigned as the same array reference, next to the id, before the
            // parameters are copied.
            var response = new T { CommandId = CommandId, Errors = Errors };
            CopyParametersTo(response);
            return response;
        }
    }
    internal class AdminResponseStreamer : AdminEventStreamer
    {
        public AdminResponseStreamer() : base(232, typeof(AdminResponse))
        {
        }

        public override object Read(BinaryReader reader, byte version)
        {
            // A null Errors array is written as count 0, so a read response always has an array,
            // empty in that case, never null.
            var result = new AdminResponse(reader.ReadInt32())
            {
                CommandId = reader.ReadString(),
                Errors = new string[reader.ReadInt32()],
            };
            for (int i = 0; i < result.Errors.Length; i++)
                result.Errors[i] = reader.ReadString();
            ReadParameters(result, reader, version);
            return result;
        }
        
        public override void Write(BinaryWriter writer, object obj)
        {
            var response = (AdminResponse)obj;
            writer.Write(response.ResponseType);
            writer.Write(response.CommandId ?? string.Empty);
            if (response.Errors == null)
            {
                writer.Write(0);
            }
            else
            {
                writer.Write(response.Errors.Length);
                // Each error goes through BinaryWriter.Write(string), which throws on a null
                // element.
                foreach (var e in response.Errors)
                    writer.Write(e);
            }
            WriteParameters(response, writer);
        }
    }
}
