/*
 * Lists the areas a content template can fill, as smart-enum instances that pair a readable label
 * with a compact key.
 */
using BrireTo.Model.Utils.SmartEnums;

namespace BrireTo.Model.Entities.Settings.ContentTemplates
{
    public sealed class ContentTemplateArea : StringSmartEnumBase<ContentTemplateArea>
    {
        /// <summary>
        /// The constructor is public, so code outside this class can create areas beyond these
        /// four.
        /// </summary>
        public ContentTemplateArea(string name, string value) : base(name, value)
        {
        }

        /// <summary>
        /// The first argument is the label shown to people; the second is the key value, which here
        /// matches the field name.
        /// </summary>
        public static readonly ContentTemplateArea StatementTransactionsFtrLn1 = new ContentTemplateArea("Transactions Statement Footer Line 1", "StatementTransactionsFtrLn1");
        public static readonly ContentTemplateArea StatementTransactionsFtrLn2 = new ContentTemplateArea("Transactions Statement Footer Line 2", "StatementTransactionsFtrLn2");
        public static readonly ContentTemplateArea StatementPaymentsFtrLn1 = new ContentTemplateArea("Payments Statement Footer Line 1", "StatementPaymentsFtrLn1");
        public static readonly ContentTemplateArea StatementPaymentsFtrLn2 = new ContentTemplateArea("Payments Statement Footer Line 2", "StatementPaymentsFtrLn2");
    }
}
