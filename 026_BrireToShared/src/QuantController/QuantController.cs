/*
 * Connects a CONTROLLERClient to user commands and keeps its connection settings in an XML file.
 * The manager builds the client with defaults taken from the product name, hooks its command
 * event, then loads any saved settings over those defaults. Each text command the client raises is
 * wrapped as OnUserCommand and pushed into one event queue, which is created on the first command
 * and placed in the framework's service pipe. Save writes the client's current settings back to
 * the same file that Load reads, through QuantControllerXmlDocument and its single settings node.
 */
using System;
using System.IO;
using BrireTo.PCC;
using BrireTo.Xml;

namespace BrireTo.Shared.QuantController
{
    public class QuantControllerManager
    {
        /// <summary>
        /// Path used by both Load and Save; the file need not exist at construction, in which case
        /// Load leaves the defaults in place.
        /// </summary>
        private FileInfo configFile;
        public QuantControllerManager(string productName, FileInfo configFile)
        {
            commandQueue = null;
            this.configFile = configFile;
            Client = new CONTROLLERClient();
            Client.Username = productName;
            Client.ProductName = productName;
            Client.SeriesName = productName;
            Client.CreateSeries = false;

            Client.OnCommand += new EventHandler<CommandEventArgs>(Client_OnCommand);

            // Runs after the product-name defaults are set, so a saved Username replaces the
            // product name while ProductName and SeriesName keep it.
            Load();
        }

        EventQueue commandQueue;

        private void Client_OnCommand(object sender, CommandEventArgs e)
        {
            // Commands whose payload is not TextInfo are dropped before the queue is created or
            // touched.
            if (e.Command.Obj is TextInfo == false)
                return;

            // The queue is created on the first text command and given OnQueueOpened before it
            // joins the service pipe; later commands reuse the same queue.
            if (commandQueue == null)
            {
                commandQueue = new EventQueue(4, 0, 2, 100000, null);
                commandQueue.Enqueue(new OnQueueOpened(commandQueue));
                Global.Framework.EventBus.ServicePipe.Add(commandQueue);
            }
            else
            {
                // If the service pipe has since been emptied, the existing queue is added again so
                // its events still reach the bus; a non-empty pipe is left as it is.
                if(Global.Framework.EventBus.ServicePipe.Count == 0)
                {
                    Global.Framework.EventBus.ServicePipe.Add(commandQueue);
                }
            }

            TextInfo command = e.Command.Obj as TextInfo;
                        
            commandQueue.Enqueue(new OnUserCommand(command.Content));           
        }

        public CONTROLLERClient Client { get; private set; }

        /// <summary>
        /// With no config file the client keeps the constructor's defaults; otherwise all six
        /// settings are overwritten from the file's settings node.
        /// </summary>
        private void Load()
        {
            QuantControllerXmlDocument cfgDocument = new QuantControllerXmlDocument();
            if (configFile.Exists)
            {
                cfgDocument.Load(configFile.FullName);
                Client.Host = cfgDocument.Settings.Host.Value;
                Client.Port = cfgDocument.Settings.Port.Value;
                Client.Username = cfgDocument.Settings.Username.Value;
                Client.Password = cfgDocument.Settings.Password.Value;
                Client.UpdateStatusInterval = cfgDocument.Settings.UpdateStatusInterval.Value;
                Client.AutoConnect = cfgDocument.Settings.AutoConnect.Value;
            }
        }

        /// <summary>
        /// Builds a fresh document instead of editing the loaded one, so the file is rewritten with
        /// exactly the six current client settings.
        /// </summary>
        internal void Save()
        {
            QuantControllerXmlDocument doc = new QuantControllerXmlDocument();
            doc.Settings.UpdateStatusInterval.Value = this.Client.UpdateStatusInterval;
            doc.Settings.Host.Value = this.Client.Host;
            doc.Settings.Port.Value = this.Client.Port;
            doc.Settings.Username.Value = this.Client.Username;
            doc.Settings.Password.Value = this.Client.Password;
            doc.Settings.AutoConnect.Value = Client.AutoConnect;

            doc.Save(configFile.FullName);
        }
    }

    /// <summary>
    /// Maps each client setting to a child element of the settings element; these element names are
    /// what Load reads and Save writes.
    /// </summary>
    internal class QuantControllerSettingsXmlNode : XmlNodeBase
    {
        public override string NodeName
        {
            get
            {
                return "settings";
            }
        }

        public Int32ValueXmlNode UpdateStatusInterval
        {
            get
            {
                return GetInt32ValueNode("update_status_interval");
            }
        }

        public StringValueXmlNode Host
        {
            get
            {
                return GetStringValueNode("host");
            }
        }

        public Int32ValueXmlNode Port
        {
            get
            {
                return GetInt32ValueNode("port");
            }
        }

        public StringValueXmlNode Username
        {
            get
            {
                return GetStringValueNode("username");
            }
        }

        public StringValueXmlNode Password
        {
            get
            {
                return GetStringValueNode("password");
            }
        }

        public BooleanValueXmlNode AutoConnect
        {
            get
            {
                return GetBooleanValueNode("auto_connect");
            }
        }
    }
    
    /// <summary>
    /// The root element is quant_controller, and the settings node is reached through GetChildNode.
    /// </summary>
    internal class QuantControllerXmlDocument : XmlDocumentBase
    {
        public QuantControllerXmlDocument()
            : base("quant_controller")
        {
        }

        public QuantControllerSettingsXmlNode Settings
        {
            get
            {
                return GetChildNode<QuantControllerSettingsXmlNode>();
            }
        }
    }
}
