using System;

namespace BrireTo.Data.Compression
{
    /// <summary>
    /// The kind of data a compression source reads.
    /// </summary>
    public enum InputType
    {
        Bar,
    }

    /// <summary>
    /// A source of data for compression, known by the kind of data it reads.
    /// </summary>
    public class DataSource
    {
        public DataSource(InputType input)
        {
            Input = input;
        }

        public InputType Input { get; private set; }
    }
}
