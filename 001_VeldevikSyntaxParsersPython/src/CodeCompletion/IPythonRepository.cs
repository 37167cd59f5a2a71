using System.Collections.Generic;
using System.Drawing;
using Veldevik.Syntax.CodeCompletion;
using Veldevik.Syntax.Parsers.Python.SemanticModel;

namespace Veldevik.Syntax.Parsers.Python.CodeCompletion
{
    /// <summary>
    /// Represents a class that provides code completion repository methods.
    /// </summary>
    public interface IPythonRepository : ICodeCompletionRepository
    {
        /// <summary>
        /// Find the declaration of the symbol the given syntax node refers to.
        /// </summary>
        /// <param name="model">The semantic model retrieved from the ParsingResult.</param>
        /// <param name="node">Node obtained through syntax tree get method.</param>
        /// <returns>The symbol corresponding to the method, or null if none.</returns>
        IPythonSymbol? FindDeclaration(IPythonSemanticModel model, ISyntaxNode node);

        /// <summary>
        /// Finds all references to the same variable inside the current scope if applicable.
        /// </summary>
        /// <param name="model">The semantic model retrieved from the ParsingResult.</param>
        /// <param name="node">Node obtained through syntax tree get method.</param>
        /// <returns>Can be null.</returns>
        IList<SymbolReference>? GetReferences(IPythonSemanticModel model, ISyntaxNode node);

        /// <summary>
        /// Gets the text that appears in the pop-up window when the user hovers over a symbol in source code.
        /// </summary>
        /// <param name="symbol">Symbol for which quick info is requested.</param>
        /// <returns>The text that appears in the pop-up window when the user hovers over a symbol in source code.</returns>
        IQuickInfo GetQuickInfo(IPythonSymbol? symbol);

        /// <summary>
        /// Gets the collection of members that can be displayed in the code completion drop-down list.
        /// </summary>
        /// <param name="model">The semantic model retrieved from the ParsingResult.</param>
        /// <param name="node">Node obtained through syntax tree get method.</param>
        /// <param name="position">The location in the source code text where the member list is obtained.</param>
        /// <returns>Null if it is impossible to currently create a member list.</returns>
        IListMembers? ListMembers(IPythonSemanticModel? model, ISyntaxNode node, Point position);

        /// <summary>
        /// Returns the parameters of the method as a tooltip text. This is the text that
        /// will be shown to the user when entering the method parameters.
        /// </summary>
        /// <param name="model">The semantic model retrieved from the ParsingResult.</param>
        /// <param name="node">Node obtained through syntax tree get method.</param>
        /// <param name="argumentIndex">Argument index.</param>
        /// <returns>Parameter info.</returns>
        IParameterInfo? ParameterInfo(IPythonSemanticModel? model, ISyntaxNode node, int argumentIndex);
    }
}
