using System;
using System.Linq;
using Veldevik.Common;
using Veldevik.Syntax.Parsers.Python.SemanticModel;
using Veldevik.Syntax.CodeCompletion;
using Veldevik.Syntax.Parsers.Advanced.Python;

namespace Veldevik.Syntax.Parsers.Python.CodeCompletion
{
    /// <summary>
    /// Represents a member that is shown to the user in the drop-down list in the Text Editor control.
    /// </summary>
    public class PythonListMember : ListMember
    {
        /// <summary>
        /// One shared fallback instance is used for every member type that has no category.
        /// </summary>
        private static CodeCompletionCategory? uncategorized = new CodeCompletionCategory("Uncategorized", "Uncategorized");

        /// <summary>
        /// Initializes a new instance of the <see cref="PythonListMember"/> class.
        /// </summary>
        public PythonListMember()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PythonListMember"/> class.
        /// </summary>
        /// <param name="owner">Owner of the current member.</param>
        public PythonListMember(IListMembers owner)
            : base(owner)
        {
        }

        /// <summary>
        /// Gets category.
        /// </summary>
        public override CodeCompletionCategory? Category
        {
            get
            {
                // The category is computed on first read and stored in the base, so later reads
                // skip the switch.
                CodeCompletionCategory? res = base.Category;
                if (res == null)
                {
                    res = GetCategoryInfo(MemberType);
                    if (res == null)
                    {
                        res = uncategorized;
                    }

                    base.Category = res;
                }

                return res;
            }
        }

        /// <summary>
        /// Gets description. It is either specified explicitly, or calculated, e.g. from function parameters.
        /// </summary>
        public override string Description
        {
            get
            {
                // A member with no owner is treated as plain text.
                bool useFormatting = Owner != null ? Owner.UseHtmlFormatting : false;
                string paramDesc = GetCurrentParameterDescription(useFormatting);
                if (paramDesc == string.Empty)
                {
                    return base.Description;
                }

                // The description of the current parameter is appended after the member
                // description, on a new line.
                return base.Description + (useFormatting ? SyntaxConsts.DefaultBrTag : "\r\n") + paramDesc;
            }
        }

        /// <summary>
        /// Gets full parameter text...
        /// </summary>
        /// <param name="useFormatting">True to return html formatted text, false to return plain text.</param>
        /// <returns>Text.</returns>
        public override string GetParamText(bool useFormatting)
        {
            string text = string.Empty;
            if (Parameters != null)
            {
                for (int i = 0; i < Parameters.Count; i++)
                {
                    IParameterMember item = Parameters[i];
                    // Formatted parameter text is preferred, and the bare name is used when it is
                    // empty.
                    string name = item.Text != string.Empty ? item.Text : item.Name;
                    // In plain text the current parameter cannot be marked, so only HTML output
                    // bolds it.
                    if (useFormatting && i == CurrentParamIndex)
                    {
                        name = SyntaxConsts.DefaultBoldTag + name + SyntaxConsts.DefaultBoldEndTag;
                    }

                    text = text != string.Empty ? text + ", " + name : name;
                }
            }

            return "(" + text + ")" +
                   (!string.IsNullOrEmpty(DataType) ? " -> " + DataType : string.Empty);
        }

        /// <summary>
        /// Gets current parameter description text.
        /// </summary>
        /// <param name="useFormatting">True to return html formatted text, false to return plain text.</param>
        /// <returns>Description text.</returns>
        protected virtual string GetCurrentParameterDescription(bool useFormatting)
        {
            string text = string.Empty;

            // An out-of-range index, including -1, gives an empty string and so no extra line.
            if (Parameters != null && CurrentParamIndex >= 0 && CurrentParamIndex < Parameters.Count)
            {
                // In HTML the parameter's name inside its own description is shown bold and italic
                // with a colon; the replace is ordinal.
                string? descr = useFormatting && Parameters[CurrentParamIndex].Description != string.Empty ?
                    Parameters[CurrentParamIndex].Description.Replace(Parameters[CurrentParamIndex].Name,
                    "<b><i>" + Parameters[CurrentParamIndex].Name + ":</i></b>", StringComparison.Ordinal, true) : Parameters[CurrentParamIndex].Description;

                if (descr != string.Empty)
                {
                    return descr;
                }
            }

            return text;
        }

        /// <summary>
        /// Gets category info by its type.
        /// </summary>
        /// <param name="memberType">Member type.</param>
        /// <returns>Category.</returns>
        private CodeCompletionCategory? GetCategoryInfo(int memberType)
        {
            Func<string, string, CodeCompletionCategory?> addInfo = (categoryName, categoryDisplayName) =>
            {
                var category = new CodeCompletionCategory(
                    memberType.ToString(), categoryName, categoryDisplayName, memberType);
                return category;
            };

            // Only these indexes have categories; any others, such as 7 or 11 from the repository,
            // return null.
            switch (memberType)
            {
                case 2:
                    return addInfo(
                        SyntaxParserConsts.CategoryNamespaces, Common.StringConsts.CategoryNamespaces);
                case 3:
                    return addInfo(
                        SyntaxParserConsts.CategoryClasses, Common.StringConsts.CategoryClasses);
                case 10:
                    return addInfo(
                        SyntaxParserConsts.CategoryMethods, Common.StringConsts.CategoryMethods);
                case 8:
                    return addInfo(
                        SyntaxParserConsts.CategoryFields, Common.StringConsts.CategoryFields);
                case 48:
                    return addInfo(
                        SyntaxParserConsts.CategoryLocals, Common.StringConsts.CategoryLocals);
                case 44:
                    return addInfo(
                        SyntaxParserConsts.CategoryKeywords, Common.StringConsts.CategoryKeywords);
                default:
                    return null;
            }
        }
    }
}
