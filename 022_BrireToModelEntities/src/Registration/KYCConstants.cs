/*
 * Holds one shared year-month-day pattern for KYC date strings.
 */
namespace BrireTo.Model.Entities.Registration
{
    public static class KYCConstants
    {
        public static readonly string DateFormat = "yyyy-MM-dd";
    }
}
