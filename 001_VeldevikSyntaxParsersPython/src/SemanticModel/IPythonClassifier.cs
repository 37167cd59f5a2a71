namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    using System.Collections.Generic;

    /// <summary>
    /// Provides class for colorizing, text indent, jump etc.
    /// </summary>
    public interface IPythonClassifier
    {
        /// <summary>
        /// Gets python reserved words.
        /// </summary>
        /// <value>
        /// Python reserved words hash.
        /// </value>
        IDictionary<string, int> Reswords
        {
            // Keys are the reserved words and values are int tokens, the same int type that
            // IsReswordToken and ClassifyIdentifier use. Only the getter is exposed, so the
            // dictionary reference stays fixed, though IDictionary itself still allows entries to
            // be added or removed. x and y elsewhere in this interface are text positions;
            // PositionChanged passes deltaX and deltaY so stored positions can be shifted after an
            // edit.
            get;
        }

        /// <summary>
        /// Determines whether the specified token is reserved word token.
        /// </summary>
        /// <param name="token">Checked token.</param>
        /// <returns>
        /// The result of evalution.
        /// </returns>
        bool IsReswordToken(int token);

        /// <summary>
        /// Returns token for the identifier.
        /// </summary>
        /// <param name="x">The x position.</param>
        /// <param name="y">The y position.</param>
        /// <param name="identifier">Found identifier.</param>
        /// <returns>
        /// Token for the identifier.
        /// </returns>
        int ClassifyIdentifier(int x, int y, string identifier);

        /// <summary>
        /// Adds symbol found for the given text at the given location. This method
        /// is called for each found identifier during semantic analysis.
        /// </summary>
        /// <param name="x">The x position of the identifier in the text.</param>
        /// <param name="y">The y position of the identifier in the text.</param>
        /// <param name="length">The length of the text.</param>
        /// <param name="symbol">Found symbol for the specified identifier.</param>
        void AddSymbol(int x, int y, int length, IPythonSymbol symbol);

        /// <summary>
        /// Clears all data in classifier.
        /// </summary>
        void Clear();

        /// <summary>
        /// Starts semantic analysis for the given syntax tree.
        /// </summary>
        /// <param name="root">Root of the syntax tree.</param>
        /// <param name="model">The semantic model provided by parser.</param>
        void Build(ISyntaxNode root, IPythonSemanticModel model);

        /// <summary>
        /// Called after text position changed.
        /// </summary>
        /// <param name="x">The x position.</param>
        /// <param name="y">The y position.</param>
        /// <param name="deltaX">The x position change.</param>
        /// <param name="deltaY">The y position change.</param>
        /// <param name="ch">Inserted character.</param>
        void PositionChanged(int x, int y, int deltaX, int deltaY, char ch);
    }
}
