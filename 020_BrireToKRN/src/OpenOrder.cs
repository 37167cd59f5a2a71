/*
 * Open order record; only TXID and Status are non-nullable fields.
 */
namespace BrireTo.KRN
{
    internal struct OpenOrder
    {
        public string TXID;
        public string Status;
        public OpenOrderDescr? Descr;
        public decimal? Vol;
        public decimal? VolExec;
    }
}
