/*
 * Book depths whose integer values, 10 and 25, match their names.
 */
namespace BrireTo.KRN
{
    public enum Depth
    {
        book_10 = 10,
        book_25 = 25        
    }
}
