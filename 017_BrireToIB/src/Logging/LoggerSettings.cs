/*
 * Holds the logger's on/off switch, output target and filters, and converts them to and from a
 * semicolon-separated list of key=value pairs. ToString and FromString share the key constants and
 * separators, so a string produced by ToString reads back to the same values. FromString changes
 * only the properties whose keys it finds and leaves the rest as they were.
 */
using System;
using System.Collections.Generic;

namespace BrireTo.IB.Logging
{
    class LoggerSettings
    {
        const string KEY_ENABLED = "Enabled";
        const string KEY_OUTPUT_TARGET = "OutputTarget";
        const string KEY_MESSAGE_DIRECTION = "MessageDirection";
        const string KEY_MESSAGE_CATEGORY = "MessageCategory";

        const char KEY_VALUE_SEPARATOR = '=';
        const char KEY_VALUE_PAIR_SEPARATOR = ';';

        /// <summary>
        /// Defaults are logging disabled, file output, both directions, and the category mask
        /// System|Execution (value 9).
        /// </summary>
        public LoggerSettings()
        {
            this.Enabled = false;
            this.Output = OutputTarget.File;
            this.Direction = MessageDirection.All;
            this.Category = MessageCategory.System | MessageCategory.Execution;
        }

        public bool Enabled { get; set; }

        public OutputTarget Output { get; set; }

        public MessageDirection Direction { get; set; }

        public MessageCategory Category { get; set; }

        /// <summary>
        /// With the defaults this gives
        /// Enabled=False;OutputTarget=File;MessageDirection=All;MessageCategory=System, Execution;
        /// the flags enum prints combined names separated by a comma, which Enum.Parse reads back.
        /// </summary>
        public override string ToString()
        {
            List<string> parts = new List<string>();

            parts.Add(String.Format("{0}{1}{2}", LoggerSettings.KEY_ENABLED, LoggerSettings.KEY_VALUE_SEPARATOR, this.Enabled));
            parts.Add(String.Format("{0}{1}{2}", LoggerSettings.KEY_OUTPUT_TARGET, LoggerSettings.KEY_VALUE_SEPARATOR, this.Output));
            parts.Add(String.Format("{0}{1}{2}", LoggerSettings.KEY_MESSAGE_DIRECTION, LoggerSettings.KEY_VALUE_SEPARATOR, this.Direction));
            parts.Add(String.Format("{0}{1}{2}", LoggerSettings.KEY_MESSAGE_CATEGORY, LoggerSettings.KEY_VALUE_SEPARATOR, this.Category));

            return String.Join(LoggerSettings.KEY_VALUE_PAIR_SEPARATOR.ToString(), parts.ToArray());
        }

        /// <summary>
        /// Keys match case-sensitively. Unknown keys are ignored, and so are pairs that do not
        /// split into exactly two parts, such as an empty segment or a value that contains '='. A
        /// value that fails to parse leaves its property unchanged, except for the category.
        /// </summary>
        public void FromString(string value)
        {
            string[] pairs = value.Split(LoggerSettings.KEY_VALUE_PAIR_SEPARATOR);            
            foreach(string pair in pairs)
            {
                string[] kv = pair.Split(LoggerSettings.KEY_VALUE_SEPARATOR);    
                if(kv.Length == 2)
                {
                    string key = kv[0];
                    switch(key)
                    {
                        case KEY_ENABLED:
                            bool enabled;
                            if(Boolean.TryParse(kv[1], out enabled))
                            {
                                this.Enabled = enabled;
                            }
                            break;
                        case KEY_OUTPUT_TARGET:
                            // Enum.IsDefined with a string matches only an exact member name, so a
                            // number or a different casing is ignored.
                            if(Enum.IsDefined(typeof(OutputTarget), kv[1]))
                            {
                                this.Output = (OutputTarget) Enum.Parse(typeof(OutputTarget), kv[1]);
                            }
                            break;
                        case KEY_MESSAGE_DIRECTION:
                            if(Enum.IsDefined(typeof(MessageDirection), kv[1]))
                            {
                                this.Direction = (MessageDirection) Enum.Parse(typeof(MessageDirection), kv[1]);
                            }
                            break;
                        case KEY_MESSAGE_CATEGORY:
                            // No check here: Enum.Parse accepts names, comma lists and numbers,
                            // and it throws for an unknown name, which ends the parse with the
                            // earlier pairs already applied.
                            this.Category = (MessageCategory) Enum.Parse(typeof(MessageCategory), kv[1]);
                            break;                        
                    }
                }
            }
        }
	}
}
