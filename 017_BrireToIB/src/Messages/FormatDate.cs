/*
 * Two integer codes, 1 and 2, that select a date format.
 */
namespace BrireTo.IB.Messages
{
    internal class FormatDate
    {
        public const int FORMAT_1 = 1;
        public const int FORMAT_2 = 2;
    }
}
