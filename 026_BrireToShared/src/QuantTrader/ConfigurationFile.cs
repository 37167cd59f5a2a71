/*
 * Gives typed access to a package's XML configuration file. The first read parses the file's
 * content into a ConfigurationFileXmlDocument and caches it in a field. Each setter changes that
 * cached document and writes the whole document back through SetDocument, so the file's bytes
 * always match the last value set. IsValid parses separately and does not use the cache.
 */
using BrireTo.Shared.Python;

namespace BrireTo.Shared.QuantTrader
{
    public class ConfigurationFile : XmlFile
    {
        #region Fields

        private ConfigurationFileXmlDocument document;

        #endregion

        #region Properties

        /// <summary>
        /// Any exception thrown while parsing counts as invalid. The parsed result is discarded, so
        /// checking validity never fills the cache.
        /// </summary>
        public bool IsValid
        {
            get
            {
                bool result = true;

                try
                {
                    GetDocument<ConfigurationFileXmlDocument>();
                }
                catch
                {
                    result = false;
                }
                return result;
            }
        }

        public PythonType PythonType
        {
            get 
            {
                // After the first parse, reads come from the cached document and no longer re-read
                // the file's data.
                if (this.document == null)
                    this.document = GetDocument<ConfigurationFileXmlDocument>();
                return this.document.PythonType;
            }
            set
            {
                // If nothing is cached yet, the setter starts from a new empty document rather
                // than parsing the existing content, then saves it.
                if(this.document == null) 
                    this.document = new ConfigurationFileXmlDocument();
                this.document.PythonType = value;
                SetDocument(this.document);
            }

        }

        public string MainFile
        {
            get
            {
                if (this.document == null)
                    this.document = GetDocument<ConfigurationFileXmlDocument>();
                return this.document.MainFile;
            }
            set
            {
                if(this.document == null)
                    this.document = new ConfigurationFileXmlDocument();
                this.document.MainFile = value;
                SetDocument(this.document);
            }
        }

        #endregion
    }
}
