/*
 * Shared parameter format for the admin streamers: an Int32 count, then for each entry its key, a
 * presence flag and, when the flag is true, the value serialized by the streamer manager.
 * ReadParameters consumes exactly what WriteParameters emits.
 */
using System.IO;

namespace BrireTo.Users.Admin
{
    internal class AdminEventStreamer : ObjectStreamer
    {
        protected AdminEventStreamer(byte typeId, System.Type type)
        {
            this.typeId = typeId; this.type = type;
        }

        protected void ReadParameters(AdminEvent @event, BinaryReader reader, byte version)
        {
            var count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                var key = reader.ReadString();
                // A false flag restores a null value without reading further.
                object obj = reader.ReadBoolean() ? streamerManager.Deserialize(reader) : null;
                // Dictionary.Add throws on a duplicate key, so the target must not already hold
                // these keys.
                @event.Parameters.Add(key, obj);
            }
        }

        protected void WriteParameters(AdminEvent @event, BinaryWriter writer)
        {
            var parameters = @event.Parameters;
            writer.Write(parameters.Count);
            foreach (var parameter in parameters)
            {
                writer.Write(parameter.Key);
                if (parameter.Value == null)
                {
                    writer.Write(false);
                    continue;
                }
                else
                {
                    writer.Write(true);
                    streamerManager.Serialize(writer, parameter.Value);
                }

            }
        }
    }
}
