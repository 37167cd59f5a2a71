/*
 * Stores a text block for one ContentTemplateArea, with an enabled flag and creation and
 * modification times in UTC.
 */
using System;
using BrireTo.Model.Utils.SmartEnums;

namespace BrireTo.Model.Entities.Settings.ContentTemplates
{
    public class ContentTemplate
    {
        protected ContentTemplate()
        {
        }

        public ContentTemplate(ContentTemplateArea area, bool isEnabled, string content)
        {
            CreatedAt = DateTime.UtcNow;
            ModifiedAt = DateTime.UtcNow;
            IsEnabled = isEnabled;
            Area = area;
            Content = content;
        }

        public DateTime CreatedAt { get; private set; }
        public DateTime ModifiedAt { get; private set; }
        public bool IsEnabled { get; private set; }
        public ContentTemplateArea Area { get; private set; }
        public string Content { get; private set; }

        /// <summary>
        /// Area is fixed after construction. Only the flag and content change, and CreatedAt is
        /// kept while ModifiedAt is refreshed.
        /// </summary>
        public void Update(bool isEnabled, string content)
        {
            ModifiedAt = DateTime.UtcNow;
            IsEnabled = isEnabled;
            Content = content;
        }
    }
}
