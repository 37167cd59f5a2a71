// A namespace Livex.cs names in a using directive; nothing this part calls lives in it.
namespace BrireTo.TradingSystem { }
