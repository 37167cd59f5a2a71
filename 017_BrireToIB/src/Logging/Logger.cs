/*
 * Formats protocol messages and session open and close events as single-line XML-like text and
 * hands each line to WriteLine, driven by a shared LoggerSettings object. OpenSession creates a
 * Session and logs it, and CloseSession logs the current session (or Session.Empty) and clears it.
 * WriteMessage filters first by the settings' direction, then by category mask through
 * GetMessageCategory, and only then serialises the message by reflection through the ToXml
 * overloads and ToXmlValue. WriteLine picks the output target and catches any exception raised
 * while writing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using BrireTo.IB.Messages;

namespace BrireTo.IB.Logging
{
    class Logger
    {
        /// <summary>
        /// Held by reference, since LoggerSettings is a class, so changes made to that object after
        /// construction affect later filtering and output.
        /// </summary>
        LoggerSettings settings;
        /// <summary>
        /// Null when no session is open; set by OpenSession and cleared by CloseSession.
        /// </summary>
        Session currentSession = null;
        object lockObject = null;

        public Logger(LoggerSettings settings)
        {
            this.settings = settings;
            this.currentSession = null;
            this.lockObject = new Object();
        }

        /// <summary>
        /// Replaces any session already open without logging its close. The open is logged even
        /// when Enabled is false, because WriteSessionLog checks none of the settings' filters.
        /// </summary>
        public void OpenSession(int clientVersion, int serverVersion, int clientId)
        {
            this.currentSession = new Session(clientVersion, serverVersion, clientId);
            WriteSessionLog(this.currentSession, SessionAction.Open);
        }

        /// <summary>
        /// Works with no open session: Session.Empty is logged instead, so the line carries an
        /// empty id and -1 for each number.
        /// </summary>
        public void CloseSession()
        {
            WriteSessionLog(this.currentSession != null ? this.currentSession : Session.Empty, SessionAction.Close);
            this.currentSession = null;
        }

        /// <summary>
        /// Builds one line from the action, the session fields and the current local time to the
        /// millisecond; no Enabled, direction or category check is applied here.
        /// </summary>
        void WriteSessionLog(Session session, SessionAction action)
        {
            List<string> parts = new List<string>();

            parts.Add(String.Format("<Action>{0}</Action>", action));
            parts.Add(String.Format("<Id>{0}</Id>", session.Id));
            parts.Add(String.Format("<DateTime>{0:yyyy-MM-dd HH:mm:ss.fff}</DateTime>", DateTime.Now));
            parts.Add(String.Format("<ClientVersion>{0}</ClientVersion>", session.ClientVersion));
            parts.Add(String.Format("<ServerVersion>{0}</ServerVersion>", session.ServerVersion));
            parts.Add(String.Format("<ClientId>{0}</ClientId>", session.ClientId));

            // Session lines begin with '#', while message lines begin with '<message', e.g.
            // #<session><Action>Open</Action><Id>...</Id>...</session>.
            string xml = string.Concat("#<session>", String.Join(string.Empty, parts.ToArray()), "</session>");
            this.WriteLine(xml);            
        }

        /// <summary>
        /// Passes a message through two filters before formatting, and a message that fails either
        /// is dropped silently. An unknown settings direction, or a message id not listed in
        /// GetMessageCategory, throws ArgumentException out of this method, since only WriteLine
        /// catches exceptions.
        /// </summary>
        public void WriteMessage(Message message)
        {
            if (this.settings.Enabled)
            {
                bool skip;
                // settings.Direction is the Logging enum, which adds All, while message.Direction
                // is the Messages enum with only In and Out, so each case compares across the two
                // types.
                switch(this.settings.Direction)
                {
                    case MessageDirection.In:
                        skip = message.Direction == Messages.MessageDirection.Out;
                        break;
                    case MessageDirection.Out:
                        skip = message.Direction == Messages.MessageDirection.In;
                        break;
                    case MessageDirection.All:
                        skip = false;
                        break;
                    default:
                        throw new ArgumentException(String.Format("Unknown message direction - {0}", this.settings.Direction));                    
                }               
                if(skip)
                {
                    return;
                }
                MessageCategory category = GetMessageCategory(message);
                // The message has a single category bit, so it passes only when that bit is in the
                // configured mask. Example with the default mask System|Execution = 0x09:
                // Execution 0x08 & 0x09 = 0x08 is kept, and Account 0x02 & 0x09 = 0 is dropped. A
                // mask of None drops every message.
                skip = (category & this.settings.Category) != category;
                if(skip)
                {
                    return;
                }
                string xml = this.ToXml(message);
                this.WriteLine(xml);
            }
        }

        /// <summary>
        /// Reads Output on every call, so a changed target applies to the next line. Any exception,
        /// including the ArgumentException for an unknown target, stops here and never reaches the
        /// caller.
        /// </summary>
        void WriteLine(string line)
        {
            try
            {
                switch(this.settings.Output)
                {
                    case OutputTarget.Console:
                        Console.WriteLine(line);
                        break;
                    case OutputTarget.File:
                        lock(this.lockObject)
                        {
                        }
                        break;
                    case OutputTarget.Both:
                        Console.WriteLine(line);
                        lock(this.lockObject)
                        {
                        }
                        break;
                    default:
                        throw new ArgumentException(String.Format("Uknown output target - {0}", this.settings.Output));                        
                }         
            }
            catch(Exception)
            {
                // just eat up this exception - its better than
                // allowing an exception to be thrown here as it may 
                // cause the TWS library to hang or crash.
            }
        }

        /// <summary>
        /// Wraps the reflected fields with the direction, numeric id, runtime type name, the
        /// message's own timestamp and its version: &lt;message
        /// ...&gt;&lt;datetime&gt;..&lt;/datetime&gt;&lt;version&gt;..&lt;/version&gt;&lt;fields&gt;...&lt;/fields&gt;&lt;/message&gt;.
        /// </summary>
        string ToXml(Message message)
        {
            List<string> parts = new List<string>();

            parts.Add(String.Format("<message direction=\"{0}\" id=\"{1}\" name=\"{2}\">", message.Direction, message.Id, message.GetType().Name));
            parts.Add(String.Format("<datetime>{0:yyyy-MM-dd HH:mm:ss.fff}</datetime>", message.DateTime));
            parts.Add(String.Format("<version>{0}</version>", message.Version));
            parts.Add("<fields>");
            // The cast to object selects the reflection overload; without it, overload resolution
            // would pick this ToXml(Message) again and recurse without end.
            parts.Add(this.ToXml((object) message));
            parts.Add("</fields>");
            parts.Add("</message>");
            return String.Join(String.Empty, parts.ToArray());
        }

        /// <summary>
        /// Walks the public properties of the value's runtime type, in the order GetProperties
        /// returns them, and emits one element per visible property. Groups recurse into their own
        /// properties, and value types and strings become leaf elements. Any other visible property
        /// type is skipped.
        /// </summary>
        string ToXml(object value)
        {
            List<string> parts = new List<string>();
            PropertyInfo[] properties = value.GetType().GetProperties();
            foreach(PropertyInfo property in properties)
            {
                object[] attributes = property.GetCustomAttributes(typeof(MessageFieldAttribute), true);
                // A property with no MessageFieldAttribute gets a freshly constructed one, so its
                // visibility and grouping follow that attribute's defaults; the same happens when
                // more than one attribute is found.
                MessageFieldAttribute fieldAttribute = attributes.Length == 1 ? (MessageFieldAttribute) attributes[0] : new MessageFieldAttribute();
                if(fieldAttribute.Visible)
                {
                    object propertyValue = property.GetValue(value, null);                
                    if(fieldAttribute.IsGroup)
                    {
                        // A null group is written as the text NULL instead of recursing, e.g.
                        // <Contract>NULL</Contract>.
                        parts.Add(String.Format("<{0}>{1}</{0}>", property.Name, propertyValue == null ? "NULL" : this.ToXml(propertyValue)));
                    }
                    else if(property.PropertyType.IsValueType || property.PropertyType == typeof(string))
                    {
                        // The type attribute is the Type's ToString, which gives the full name
                        // such as System.Int32; a null string value prints NULL.
                        parts.Add(String.Format("<{0} type=\"{1}\">{2}</{0}>", property.Name, property.PropertyType, propertyValue == null ? "NULL" : this.ToXmlValue(propertyValue)));                        
                    }
                }
            }
            return String.Join(String.Empty, parts.ToArray());
        }

        /// <summary>
        /// Replaces characters one for one, so the result keeps the length of obj.ToString(); e.g.
        /// "a&lt;b&amp;c" becomes "a b c".
        /// </summary>
        string ToXmlValue(object obj)
        {
            StringBuilder sb = new StringBuilder();
            string s = obj.ToString();                    
            for(int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                switch(c)
                {
                    // Line breaks and XML markup characters are replaced
                    // with spaces to keep the output a single valid line.
                    case '\n':
                    case '\r':
                    case '&':
                    case '<':
                    case '>':
                        sb.Append(' ');
                        break;
                    default:
                        sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Maps a message to one category by its direction and numeric id. Incoming and outgoing
        /// ids use separate tables, so the same id can land in different categories: id 4 is System
        /// when incoming and Execution when outgoing. Ids not listed throw ArgumentException.
        /// </summary>
        MessageCategory GetMessageCategory(Message message)
        {
            if(message.Direction == Messages.MessageDirection.In)
            {
                switch(message.Id)
                {
                    case 1:
                        return MessageCategory.MarketData;
                    case 2:
                        return MessageCategory.MarketData;
                    case 3:
                        return MessageCategory.Execution;
                    case 4:
                        return MessageCategory.System;
                    case 5:
                        return MessageCategory.Execution;
                    case 6:
                        return MessageCategory.Account;
                    case 7:
                        return MessageCategory.Account;
                    case 8:
                        return MessageCategory.Account;
                    case 9:
                        return MessageCategory.System;
                    case 10:
                        return MessageCategory.System;
                    case 11:
                        return MessageCategory.Execution;
                    case 12:
                        return MessageCategory.MarketData;
                    case 13:
                        return MessageCategory.MarketData;
                    case 14:
                        return MessageCategory.System;
                    case 15:
                        return MessageCategory.Account;
                    case 16:
                        return MessageCategory.Account;
                    case 17:
                        return MessageCategory.HistoricalData;
                    case 18:
                        return MessageCategory.System;
                    case 19:
                        return MessageCategory.System;
                    case 20:
                        return MessageCategory.System;
                    case 21:
                        return MessageCategory.MarketData;
                    case 45:
                        return MessageCategory.MarketData;
                    case 46:
                        return MessageCategory.MarketData;
                    case 47:
                        return MessageCategory.MarketData;
                    case 49:
                        return MessageCategory.System;
                    case 50:
                        return MessageCategory.MarketData;
                    case 51:
                        return MessageCategory.System;
                    case 52:
                        return MessageCategory.System;
                    case 53:
                        return MessageCategory.Execution;
                    case 54:
                        return MessageCategory.Account;
                    case 55:
                        return MessageCategory.Execution;
                    case 56:
                        return MessageCategory.System;
                    case 57:
                        return MessageCategory.MarketData;
                    case 58:
                        return MessageCategory.MarketData;
                    case 59:
                        return MessageCategory.Execution;
                    default:
                        throw new ArgumentException(String.Format("Unknown incoming message id - {0}", message.Id));
                }
            }
            else if(message.Direction == Messages.MessageDirection.Out)
            {
                switch(message.Id)
                {
                    case 1:
                        return MessageCategory.MarketData;
                    case 2:
                        return MessageCategory.MarketData;                
                    case 3:
                        return MessageCategory.Execution;                
                    case 4:
                        return MessageCategory.Execution;
                    case 5:
                        return MessageCategory.Execution;
                    case 6:
                        return MessageCategory.Account;
                    case 7:
                        return MessageCategory.Execution;
                    case 8:
                        return MessageCategory.System;
                    case 9:
                        return MessageCategory.System;
                    case 10:
                        return MessageCategory.MarketData;
                    case 11:
                        return MessageCategory.MarketData;
                    case 12:
                        return MessageCategory.System;
                    case 13:
                        return MessageCategory.System;
                    case 14:
                        return MessageCategory.System;
                    case 15:
                        return MessageCategory.Execution;
                    case 16:
                        return MessageCategory.Execution;
                    case 17:
                        return MessageCategory.Account;
                    case 18:
                        return MessageCategory.Account;
                    case 19:
                        return MessageCategory.Account;
                    case 20:
                        return MessageCategory.HistoricalData;
                    case 21:
                        return MessageCategory.System;
                    case 22:
                        return MessageCategory.System;
                    case 23:
                        return MessageCategory.System;
                    case 24:
                        return MessageCategory.System;
                    case 25:
                        return MessageCategory.HistoricalData;
                    case 49:
                        return MessageCategory.System;
                    case 50:
                        return MessageCategory.MarketData;
                    case 51:
                        return MessageCategory.MarketData;                
                    default:
                        throw new ArgumentException(String.Format("Unknown outgoing message id - {0}", message.Id));
                }
            }
            else
            {
                // Reached only for a Messages.MessageDirection value other than In or Out.
                throw new ArgumentException(String.Format("Unknown message direction - {0}", message.Direction));
            }
        }

    }
}
