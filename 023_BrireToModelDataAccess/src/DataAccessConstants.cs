namespace BrireTo.Model.DataAccess
{
    /// <summary>
    /// Column sizes shared by the configurations.
    /// </summary>
    public static class DataAccessConstants
    {
        public const int PaymentDescriptionMaxLength = 256;

        public const int PaymentOrderIdMaxLength = 128;
    }
}
