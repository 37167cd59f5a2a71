using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Veldevik.Common;
using Veldevik.Syntax.CodeCompletion;
using Veldevik.Syntax.Parsers.Advanced.Python;
using Veldevik.Syntax.Parsers.Python.SemanticModel;
using Veldevik.Syntax.Lexer;
using Veldevik.Common.Python;
using Veldevik.Syntax.Parsers.Python.Syntax;

namespace Veldevik.Syntax.Parsers.Python.CodeCompletion
{
    /// <summary>
    /// Base class that provides list of icons - e.g. for symbol view and file view.
    /// </summary>
    public class PythonRepository : CodeCompletionRepository, IPythonRepository
    {
        /// <summary>
        /// Indent icons.
        /// </summary>
        protected const int ConstImageDelta = 10;

        /// <summary>
        /// Null until the constructor assigns it; LexerColors checks it so a repository without an
        /// owning parser still yields colors.
        /// </summary>
        private ISyntaxParser owner;
        private ImageList internalImages;
        private ImageList internalImagesHighDpi;
        private AlphaImageList internalAlphaImages;
        private AlphaImageList internalAlphaImagesHighDpi;
        private PythonCodeCompletionService codeCompletionService;

        /// <summary>
        /// Initializes a new instance of the <see cref="PythonRepository"/> class.
        /// </summary>
        public PythonRepository(ISyntaxParser owner, bool caseSensitive, ISyntaxTree syntaxTree) : base(caseSensitive, syntaxTree)
        {
            this.owner = owner;
            // Runs in the constructor so that the image properties and the DisplayScaledImages
            // wrappers are set before any member list or quick info is built.
            LoadImages();
        }

        /// <summary>
        /// Gets the collection of images.
        /// </summary>
        /// <value>The collection of images.</value>
        public override ImageList? Images
        {
            get
            {
                return internalImages;
            }
        }

        /// <summary>
        /// Gets the collection of alpha-transparent images.
        /// </summary>
        public override AlphaImageList AlphaImages
        {
            get
            {
                return internalAlphaImages;
            }
        }

        /// <summary>
        /// Gets the alternative collection of images that can look better for top-quality displays.
        /// </summary>
        /// <value>The collection of images.</value>
        public override ImageList? ImagesHighDpi
        {
            get
            {
                return internalImagesHighDpi;
            }
        }

        /// <summary>
        /// Gets the alternative collection of alpha-transparent images that can look better for top-quality displays.
        /// </summary>
        public override AlphaImageList AlphaImagesHighDpi
        {
            get
            {
                return internalAlphaImagesHighDpi;
            }
        }

        /// <summary>
        /// Gets an object that can return correct images.
        /// </summary>
        protected DisplayScaledImages DisplayScaledImages { get; private set; } = null!;

        /// <summary>
        /// Gets an object that can return correct images.
        /// </summary>
        protected DisplayScaledImagesEx DisplayScaledImagesEx { get; private set; } = null!;

        /// <summary>
        /// Gets a service object that provides semantic information for a position in
        /// a source code file.
        /// </summary>
        protected PythonCodeCompletionService CodeCompletionService
        {
            get
            {
                // Created lazily on first use, so a subclass override of
                // CreateCodeCompletionService takes effect without being called from the
                // constructor.
                if (codeCompletionService == null)
                {
                    codeCompletionService = CreateCodeCompletionService();
                }

                return codeCompletionService;
            }
        }

        /// <summary>
        /// Gets the code lexer specific colors (ReswordColor and TypeColor ) as an array.
        /// </summary>
        protected Color[] LexerColors
        {
            get
            {
                // Index 0 holds the reserved-word color and index 1 the type color; GetDataType
                // reads only index 1, and stays on its Teal fallback while that entry is
                // Color.Empty.
                Color[] res = new Color[] { Color.Empty, Color.Empty };

                if (owner != null)
                {
                    // A missing reserved-word style leaves Color.Empty, meaning no override.
                    ILexStyle? style = owner.Scheme.Styles.FindLexStyle(StringConsts.ReswordsInternalName);
                    res[0] = style != null ? style.ForeColor : Color.Empty;
                    style = owner.Scheme.Styles.FindLexStyle(SyntaxParserConsts.TypesInternalName);
                    // A missing types style falls back to blue rather than Empty, so type names
                    // are still colored when the scheme lacks that style.
                    res[1] = style != null ? style.ForeColor : Color.Blue;
                }

                return res;
            }
        }

        /// <summary>
        /// Find the declaration of the symbol the given syntax node refers to.
        /// </summary>
        /// <param name="model">The semantic model retrieved from the ParsingResult.</param>
        /// <param name="node">Node obtained through syntax tree get method.</param>
        /// <returns>The symbol corresponding to the method, or null if none.</returns>
        public virtual IPythonSymbol? FindDeclaration(IPythonSemanticModel model, ISyntaxNode node)
        {
            // Only nodes flagged as local references are resolved; every other node yields null,
            // and so does a null model.
            if (node.Options.HasFlag(SyntaxDataNodeOptions.LocalReference))
            {
                return model?.GetSymbol(node);
            }

            return null;
        }

        /// <summary>
        /// Finds all references to the same variable inside the current scope if applicable.
        /// </summary>
        /// <param name="model">The semantic model retrieved from the ParsingResult.</param>
        /// <param name="node">Node obtained through syntax tree get method.</param>
        /// <returns>Can be null.</returns>
        public virtual IList<SymbolReference>? GetReferences(IPythonSemanticModel model, ISyntaxNode node)
        {
            IPythonSymbol? symbol = FindDeclaration(model, node);
            // With no declaration there is nothing to collect, so null is returned instead of an
            // empty list.
            if (symbol == null)
            {
                return null;
            }

            return model?.GetReferences(symbol);
        }

        /// <summary>
        /// Returns the parameters of the method as a tooltip text. This is the text that
        /// will be shown to the user when entering the method parameters.
        /// </summary>
        /// <param name="model">The semantic model retrieved from the ParsingResult.</param>
        /// <param name="node">Node obtained through syntax tree get method.</param>
        /// <param name="argumentIndex">Argument index.</param>
        /// <returns>Parameter info.</returns>
        public virtual IParameterInfo? ParameterInfo(IPythonSemanticModel? model, ISyntaxNode node, int argumentIndex)
        {
            if (model == null)
            {
                return null;
            }

            PythonCodeCompletionService service = CodeCompletionService;
            // A null result means the node is not inside a call with known signatures; an empty
            // list still produces a parameter info with no members.
            IList<IPythonSymbol>? methods = service.GetSignatureSymbols(model, node);

            // No candidates, return null so no tooltip shown to user.
            if (methods == null)
            {
                return null;
            }

            // Member state left from the previous list or tooltip is cleared before new members
            // are added.
            ClearListMembers();

            var info = new PythonParameterInfo();
            FillMethodSymbols(info, methods, argumentIndex);
            // One member is added per candidate signature, and each one carries the same argument
            // index so the current parameter is highlighted.
            info.ShowParams = true;
            return info;
        }

        /// <summary>
        /// Gets the collection of members that can be displayed in the code completion drop-down list.
        /// </summary>
        /// <param name="model">The semantic model retrieved from the ParsingResult.</param>
        /// <param name="node">Node obtained through syntax tree get method.</param>
        /// <param name="position">The location in the source code text where the member list is obtained.</param>
        /// <returns>Null if it is impossible to currently create a member list.</returns>
        public virtual IListMembers? ListMembers(IPythonSemanticModel? model, ISyntaxNode node, Point position)
        {
            if (model == null)
            {
                return null;
            }

            PythonCodeCompletionService service = CodeCompletionService;
            IList<IPythonSymbol>? list = service.GetContextSymbols(model, node, position);
            // An empty context gives null as well, so no empty drop-down is shown.
            if (list == null || list.Count == 0)
            {
                return null;
            }

            ClearListMembers();

            var members = new PythonListMembers();
            // The formatting flag and colors are read once and shared by every symbol in the loop.
            bool useFormatting = members.UseHtmlFormatting;
            Color[] colors = LexerColors;
            FillSymbols(members, list, useFormatting, colors);
            members.Images = GetImages();
            members.AlphaImages = GetAlphaImages();
            members.ShowDescriptions = true;
            return members;
        }

        /// <summary>
        /// Gets the text that appears in the pop-up window when the user hovers over a symbol in source code.
        /// </summary>
        /// <param name="symbol">Symbol for which quick info is requested.</param>
        /// <returns>The text that appears in the pop-up window when the user hovers over a symbol in source code.</returns>
        public virtual IQuickInfo GetQuickInfo(IPythonSymbol? symbol)
        {
            // A null symbol gives index -1 and a quick info with no text.
            int index = symbol != null ? GetMemberIndex(symbol) : -1;
            IQuickInfo quickInfo = new QuickInfo(index);
            if (symbol == null)
            {
                return quickInfo;
            }

            string text = symbol.GetDisplayName(quickInfo.UseHtmlFormatting, LexerColors);

            string? description = symbol.Description;
            if (!string.IsNullOrEmpty(description))
            {
                // The description goes on a new line: an HTML break plus escaped text when
                // formatted, CRLF otherwise.
                text += quickInfo.UseHtmlFormatting ? (SyntaxConsts.DefaultBrTag + description.ToHtml()) : "\r\n" + description;
            }

            quickInfo.Text = text;
            quickInfo.Symbol = symbol.Name;
            // Only variables, fields, events, properties and parameters are offered for
            // evaluation.
            quickInfo.CanEvaluateSymbol = CanEvaluateSymbol(symbol.SymbolKind);

            quickInfo.Images = GetImages();
            quickInfo.AlphaImages = GetAlphaImages();

            return quickInfo;
        }

        /// <summary>
        /// Providers should override this method to create repository resources - such as image lists.
        /// </summary>
        protected override void LoadImages()
        {
            internalImages = LoadImageListFromStrip("DotNetImages.png");
            internalImagesHighDpi = LoadImageListFromStrip("DotNetImagesHighDpi.png");
            // The alpha strips are optional; if loading fails they stay null, while failures of
            // the plain strips propagate.
            try
            {
                internalAlphaImages = LoadAlphaImageListFromStrip("DotNetImagesAlpha" + ImagesResourceNameSuffix + ".png");
                internalAlphaImagesHighDpi = LoadAlphaImageListFromStrip("DotNetImagesAlphaHighDpi" + ImagesResourceNameSuffix + ".png");
            }
            catch
            {
            }

            // Lambdas are passed instead of lists, so the wrappers read the current property
            // values and subclass overrides.
            DisplayScaledImages = new DisplayScaledImages(() => Images, () => ImagesHighDpi);
            DisplayScaledImagesEx = new DisplayScaledImagesEx(
                    () => AlphaImages, () => AlphaImagesHighDpi);
        }

        /// <summary>
        /// Fills the specified members with the specified symbols.
        /// </summary>
        /// <param name="members">Member list to fill.</param>
        /// <param name="symbols">List of symbols to fill the members from.</param>
        /// <param name="useFormatting">Whether to use html formatting.</param>
        /// <param name="colors">Colors for scheme element foreground.</param>
        protected virtual void FillSymbols(IListMembers members, IList<IPythonSymbol> symbols, bool useFormatting, Color[] colors)
        {
            foreach (IPythonSymbol symbol in symbols)
            {
                FillSymbol(members, symbol, useFormatting, colors);
            }
        }

        /// <summary>
        /// Fills the specified members with the specified symbol.
        /// </summary>
        /// <param name="members">Member list to fill.</param>
        /// <param name="symbol">Symbol to fill the members from.</param>
        /// <param name="useFormatting">Whether to use html formatting.</param>
        /// <param name="colors">Colors for scheme element foreground.</param>
        protected virtual void FillSymbol(IListMembers members, IPythonSymbol symbol, bool useFormatting, Color[] colors)
        {
            int memberType = GetMemberIndex(symbol);

            // Duplicate and filtered members are rejected here; for a parameter info list the
            // final argument is false.
            if (CanAddMember(members, MemberAttribute.None, symbol.Name, memberType, !(members is IParameterInfo)))
            {
                IListMember member = members.CreateListMember();
                member.Name = symbol.Name;
                // DisplayText is the plain name, while Description holds the formatted signature
                // with its optional description appended.
                member.DisplayText = symbol.GetDisplayName();
                string text = symbol.GetDisplayName(useFormatting, colors);

                string? description = symbol.Description;

                if (!string.IsNullOrEmpty(description))
                {
                    text += members.UseHtmlFormatting ? (SyntaxConsts.DefaultBrTag + description.ToHtml()) : "\r\n" + description;
                }

                member.Description = text;
                member.MemberType = memberType;
                // The member type also serves as the image index, so the numbers in GetMemberIndex
                // must match positions in the icon strip.
                member.ImageIndex = memberType;
                AddMember(members, member);
            }
        }

        /// <summary>
        /// Fills method parameters.
        /// </summary>
        /// <param name="member">List member.</param>
        /// <param name="symbol">Symbol.</param>
        /// <param name="useFormatting">Whether to use html formatting.</param>
        /// <param name="colors">Colors for scheme element foreground.</param>
        protected virtual void FillParameters(IListMember member, IPythonSymbol symbol, bool useFormatting, Color[] colors)
        {
            IPythonMethodSymbol? method = symbol as IPythonMethodSymbol;
            // A method with no parameters keeps Parameters null, which
            // PythonListMember.GetParamText renders as "()".
            if (method == null || method.Parameters.Count == 0)
            {
                return;
            }

            member.Parameters = new ParameterMembers();
            foreach (IPythonParameterSymbol paramSymbol in method.Parameters)
            {
                IParameterMember parameter = member.Parameters.AddParameterMember();
                parameter.Name = paramSymbol.Name;
                parameter.DataType = paramSymbol.GetDataType();
                parameter.Text = paramSymbol.GetParamText(useFormatting, colors);
                parameter.Description = (useFormatting ? paramSymbol.Description.ToHtml() :
                    paramSymbol.Description)!;
            }
        }

        /// <summary>
        /// Fills a member with method symbol.
        /// </summary>
        /// <param name="members">List members.</param>
        /// <param name="symbol">Method symbol.</param>
        /// <param name="argumentIndex">Argument index.</param>
        /// <param name="useFormatting">Whether to use html formatting.</param>
        /// <param name="colors">Colors for scheme element foreground.</param>
        protected virtual void FillMethodSymbol(IParameterInfo members, IPythonSymbol symbol, int argumentIndex, bool useFormatting, Color[] colors)
        {
            int memberType = GetMemberIndex(symbol);

            IListMember member = members.CreateListMember();
            member.Name = symbol.Name;
            member.DataType = symbol.GetDataType(useFormatting, colors);

            FillParameters(member, symbol, useFormatting, colors);

            member.MemberType = memberType;
            member.ImageIndex = memberType;
            member.Description = (useFormatting ? symbol.Description.ToHtml() : symbol.Description)!;
            // The index is stored on each member, and PythonListMember uses it to bold the active
            // parameter and show its description.
            member.CurrentParamIndex = argumentIndex;
            AddMember(members, member);
        }

        /// <summary>
        /// Create code completion service for the parser.
        /// </summary>
        /// <returns>Code completion service.</returns>
        protected virtual PythonCodeCompletionService CreateCodeCompletionService()
        {
            return new PythonCodeCompletionService();
        }

        /// <summary>
        /// Fills a member with method symbol.
        /// </summary>
        /// <param name="members">List members.</param>
        /// <param name="symbols">Method symbol.</param>
        /// <param name="argumentIndex">Argument index.</param>
        protected virtual void FillMethodSymbols(IParameterInfo members, IList<IPythonSymbol> symbols, int argumentIndex)
        {
            bool useFormatting = members.UseHtmlFormatting;
            Color[] colors = LexerColors;
            foreach (IPythonSymbol symbol in symbols)
            {
                FillMethodSymbol(members, symbol, argumentIndex, useFormatting, colors);
            }
        }

        /// <summary>
        /// Gets a value indicating whether symbol can be a subject of expression evaluation.
        /// </summary>
        /// <param name="symbolKind">Symbol kind.</param>
        /// <returns>
        ///   <c>true</c> if symbol can be a subject of expression evaluation; otherwise, <c>false</c>.
        /// </returns>
        protected virtual bool CanEvaluateSymbol(PythonSymbolKind symbolKind)
        {
            // These kinds name a value that can be read at a point in the code; classes, methods,
            // keywords and includes are excluded.
            switch (symbolKind)
            {
                case PythonSymbolKind.LocalVar:
                case PythonSymbolKind.Field:
                case PythonSymbolKind.Event:
                case PythonSymbolKind.Property:
                case PythonSymbolKind.Parameter:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the index of the member to display in the code completion drop-down list.
        /// </summary>
        /// <returns>The index of the member.</returns>
        /// <param name="symbol">Symbol.</param>
        protected virtual int GetMemberIndex(IPythonSymbol symbol)
        {
            // Unlisted kinds stay at -1, which maps to no image and the Uncategorized category.
            int memberType = -1;

            switch (symbol.SymbolKind)
            {
                case PythonSymbolKind.Include:
                    memberType = 2;
                    break;
                case PythonSymbolKind.Class:
                    memberType = 3;
                    break;
                case PythonSymbolKind.Method:
                    // Methods use ConstImageDelta, so their index is 10, which
                    // PythonListMember.GetCategoryInfo maps to the Methods category.
                    memberType = ConstImageDelta;
                    break;
                case PythonSymbolKind.LocalVar:
                // Locals and parameters share one icon and the Locals category.
                case PythonSymbolKind.Parameter:
                    memberType = 48;
                    break;
                case PythonSymbolKind.Field:
                    memberType = 8;
                    break;
                case PythonSymbolKind.Event:
                    memberType = 7;
                    break;
                // Events (7) and properties (11) have no case in GetCategoryInfo, so they are
                // shown as Uncategorized.
                case PythonSymbolKind.Property:
                    memberType = 11;
                    break;
                case PythonSymbolKind.Keyword:
                    memberType = 44;
                    break;
            }

            return memberType;
        }

        /// <summary>
        /// Gets the list of images that is used when displaying the code completion drop-down list.
        /// </summary>
        /// <returns>Image list.</returns>
        protected ImageList? GetImages()
        {
            return DisplayScaledImages.Images;
        }

        /// <summary>
        /// Gets the list of images that is used when displaying the code completion drop-down list.
        /// </summary>
        /// <returns>Image list.</returns>
        protected new AlphaImageList GetAlphaImages()
        {
            return DisplayScaledImagesEx.Images;
        }

        /// <summary>
        /// Releases the resources used by this instance and releases unmanaged resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the ImageList instances are disposed here; the alpha lists are left as they
                // are.
                Utilities.Dispose(ref internalImages);
                Utilities.Dispose(ref internalImagesHighDpi);
            }

            base.Dispose(disposing);
        }

        private ImageList LoadImageListFromStrip(string resourceName)
        {
            // The resource name is the namespace prefix plus the file name; it must match the
            // embedded resource path exactly.
            return ImageListHelper.LoadImageListFromStrip(
                typeof(PythonRepository),
                "Veldevik.Syntax.Parsers.Advanced.Python.Images." + resourceName);
        }

        private AlphaImageList LoadAlphaImageListFromStrip(string resourceName)
        {
            return AlphaImageListHelper.LoadImageListFromStrip(
                typeof(PythonRepository).Assembly,
                "Veldevik.Syntax.Parsers.Advanced.Python.Images." + resourceName);
        }
    }
}
