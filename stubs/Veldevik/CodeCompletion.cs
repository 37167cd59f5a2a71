// Stand-in for the editor framework's code completion (Veldevik.Syntax.CodeCompletion) that 001's
// Python parser fills: member lists, parameter info and quick info, the repository that builds them,
// and the arguments an editor passes when it asks for completion.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Veldevik.Common;
using Veldevik.Syntax;

namespace Veldevik.Syntax.CodeCompletion
{
    public enum CodeCompletionType
    {
        None,
        ListMembers,
        Method,
        Parameters,
        ToolTip,
    }

    public enum MemberAttribute
    {
        None,
    }

    /// <summary>
    /// What an editor asks of a parser's CodeCompletion and what the parser answers: the list or
    /// tooltip to show (Provider), where it applies and whether to show it.
    /// </summary>
    public class CodeCompletionArgs : EventArgs
    {
        public CodeCompletionType CompletionType { get; set; }
        public bool NeedReparse { get; set; }
        public bool NeedShow { get; set; }
        public bool ToolTip { get; set; }
        public object Provider { get; set; }
        public int Interval { get; set; }
        public Point StartPosition { get; set; }
        public Point EndPosition { get; set; }
        public int SelIndex { get; set; } = -1;
    }

    public class CodeCompletionCategory
    {
        public CodeCompletionCategory(string name, string displayName)
            : this(name, name, displayName, -1)
        {
        }

        public CodeCompletionCategory(string id, string name, string displayName, int imageIndex)
        {
            Id = id;
            Name = name;
            DisplayName = displayName;
            ImageIndex = imageIndex;
        }

        public string Id { get; }
        public string Name { get; }
        public string DisplayName { get; }
        public int ImageIndex { get; }
    }

    public interface IParameterMember
    {
        string Name { get; set; }
        string DataType { get; set; }
        string Text { get; set; }
        string Description { get; set; }
    }

    public class ParameterMember : IParameterMember
    {
        public string Name { get; set; } = string.Empty;
        public string DataType { get; set; } = string.Empty;
        public string Text { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
    }

    public interface IParameterMembers : IList<IParameterMember>
    {
        IParameterMember AddParameterMember();
    }

    public class ParameterMembers : List<IParameterMember>, IParameterMembers
    {
        public IParameterMember AddParameterMember()
        {
            var member = new ParameterMember();
            Add(member);
            return member;
        }
    }

    public interface IListMember
    {
        IListMembers Owner { get; }
        string Name { get; set; }
        string DisplayText { get; set; }
        string Description { get; set; }
        string DataType { get; set; }
        int MemberType { get; set; }
        int ImageIndex { get; set; }
        int CurrentParamIndex { get; set; }
        IParameterMembers Parameters { get; set; }
        CodeCompletionCategory Category { get; set; }
        string GetParamText(bool useFormatting);
    }

    public class ListMember : IListMember
    {
        private string description = string.Empty;

        public ListMember()
        {
        }

        public ListMember(IListMembers owner)
        {
            Owner = owner;
        }

        public IListMembers Owner { get; }
        public string Name { get; set; } = string.Empty;
        public string DisplayText { get; set; } = string.Empty;

        public virtual string Description
        {
            get { return description; }
            set { description = value ?? string.Empty; }
        }

        public string DataType { get; set; } = string.Empty;
        public int MemberType { get; set; } = -1;
        public int ImageIndex { get; set; } = -1;
        public int CurrentParamIndex { get; set; } = -1;
        public IParameterMembers Parameters { get; set; }
        public virtual CodeCompletionCategory Category { get; set; }

        public virtual string GetParamText(bool useFormatting) => string.Empty;

        public override string ToString() => string.IsNullOrEmpty(DisplayText) ? Name : DisplayText;
    }

    public interface IListMembers
    {
        int Count { get; }
        IListMember this[int index] { get; }
        bool UseHtmlFormatting { get; set; }
        bool ShowDescriptions { get; set; }
        ImageList Images { get; set; }
        AlphaImageList AlphaImages { get; set; }
        IListMember CreateListMember();
        void Add(IListMember member);
        string GetColumnText(int index, int column);
    }

    /// <summary>
    /// The members shown in a completion drop-down list.
    /// </summary>
    public class ListMembers : IListMembers
    {
        private readonly List<IListMember> members = new List<IListMember>();

        public int Count => members.Count;
        public IListMember this[int index] => members[index];
        public bool UseHtmlFormatting { get; set; }
        public bool ShowDescriptions { get; set; }
        public ImageList Images { get; set; }
        public AlphaImageList AlphaImages { get; set; }

        public virtual IListMember CreateListMember() => new ListMember(this);

        public void Add(IListMember member) => members.Add(member);

        /// <summary>
        /// Column 0 the text shown, 1 the data type, 2 the description.
        /// </summary>
        public virtual string GetColumnText(int index, int column)
        {
            IListMember member = members[index];
            switch (column)
            {
                case 0: return member.ToString();
                case 1: return member.DataType;
                default: return member.Description;
            }
        }
    }

    public interface IParameterInfo : IListMembers
    {
        bool ShowParams { get; set; }
    }

    /// <summary>
    /// The signatures shown in a tooltip while arguments are typed.
    /// </summary>
    public class ParameterInfo : ListMembers, IParameterInfo
    {
        public bool ShowParams { get; set; }
    }

    public interface IQuickInfo
    {
        int Index { get; }
        string Text { get; set; }
        string Symbol { get; set; }
        bool CanEvaluateSymbol { get; set; }
        bool UseHtmlFormatting { get; set; }
        ImageList Images { get; set; }
        AlphaImageList AlphaImages { get; set; }
    }

    /// <summary>
    /// The tooltip text for a symbol under the mouse.
    /// </summary>
    public class QuickInfo : IQuickInfo
    {
        public QuickInfo(int index)
        {
            Index = index;
        }

        public int Index { get; }
        public string Text { get; set; } = string.Empty;
        public string Symbol { get; set; } = string.Empty;
        public bool CanEvaluateSymbol { get; set; }
        public bool UseHtmlFormatting { get; set; }
        public ImageList Images { get; set; }
        public AlphaImageList AlphaImages { get; set; }
    }

    public interface ICodeCompletionRepository : IDisposable
    {
        ImageList Images { get; }
        AlphaImageList AlphaImages { get; }
    }

    /// <summary>
    /// Builds a parser's completion lists: members are added once per name until the list is
    /// cleared; images come from LoadImages.
    /// </summary>
    public abstract class CodeCompletionRepository : ICodeCompletionRepository
    {
        private readonly HashSet<string> added;

        protected CodeCompletionRepository(bool caseSensitive, ISyntaxTree syntaxTree)
        {
            CaseSensitive = caseSensitive;
            SyntaxTree = syntaxTree;
            added = new HashSet<string>(caseSensitive ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase);
        }

        public bool CaseSensitive { get; }
        public ISyntaxTree SyntaxTree { get; }

        public virtual ImageList Images => null;
        public virtual AlphaImageList AlphaImages => null;
        public virtual ImageList ImagesHighDpi => null;
        public virtual AlphaImageList AlphaImagesHighDpi => null;

        /// <summary>
        /// Added to the names of the alpha image strips a repository loads.
        /// </summary>
        protected string ImagesResourceNameSuffix => string.Empty;

        protected virtual void LoadImages()
        {
        }

        public void ClearListMembers() => added.Clear();

        /// <summary>
        /// A member with a name may be added; with checkDuplicates, only the first of a name.
        /// </summary>
        protected bool CanAddMember(IListMembers members, MemberAttribute attribute, string name, int memberType, bool checkDuplicates)
        {
            if (string.IsNullOrEmpty(name))
                return false;
            return !checkDuplicates || !added.Contains(name);
        }

        protected void AddMember(IListMembers members, IListMember member)
        {
            added.Add(member.Name);
            members.Add(member);
        }

        protected AlphaImageList GetAlphaImages() => AlphaImages;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
