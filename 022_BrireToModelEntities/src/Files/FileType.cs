/*
 * String smart enum of supported file types, each with an upper-case name and a lower-case value,
 * e.g. Pdf has name "PDF" and value "pdf".
 */
using BrireTo.Model.Utils.SmartEnums;

namespace BrireTo.Model.Entities.Files
{
    public sealed class FileType : StringSmartEnumBase<FileType>
    {
        private FileType(string name, string value) 
            : base(name, value)
        {
        }

        public static readonly FileType Pdf  = new FileType("PDF" , "pdf" );
        public static readonly FileType Jpg  = new FileType("JPG" , "jpg" );
        public static readonly FileType Gif  = new FileType("GIF" , "gif" );
        public static readonly FileType Png  = new FileType("PNG" , "png" );
    }
}
