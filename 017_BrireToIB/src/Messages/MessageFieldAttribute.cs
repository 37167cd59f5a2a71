using System;

namespace BrireTo.IB.Messages
{
    /// <summary>
    /// An attribute for message fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    [System.Reflection.Obfuscation(Exclude = true)]
    class MessageFieldAttribute : Attribute
    {
        /// <summary>
        /// Visible defaults to true, so a property is shown unless it is explicitly marked
        /// otherwise. IsGroup marks a property whose own fields form a nested group.
        /// </summary>
        public MessageFieldAttribute()
        {
            this.Visible = true;
            this.IsGroup = false;
        }

        /// <summary>
        /// Gets or sets the value of the attribute that indicates whether 
        /// the message field is visible.
        /// </summary>
        public bool Visible { get; set; }

        /// <summary>
        /// Gets or sets the value of the attribute that indicates whether the 
        /// message field is a group.
        /// </summary>
        public bool IsGroup { get; set; }
    }
}
