/*
 * Streamer registry for the admin channel: the command and response envelopes, plus streamers for
 * the result types that can travel inside their parameters.
 */
namespace BrireTo.Users.Admin
{
    public class AdminStreamerManager : StreamerManager
    {
        public AdminStreamerManager() : base(true)
        {
            Add(new AdminCommandStreamer());
            Add(new AdminResponseStreamer());

            Add(new ExchangeResultStreamer());
            Add(new CardBalanceStreamer());
            Add(new CardWithdrawResultStreamer());
            Add(new ImportFinancingsResultStreamer());
            Add(new PortfolioInfoTotalStreamer());
            Add(new PortfolioTransactionsResultStreamer());
            Add(new PortfolioAccountTransactionsResultStreamer());
        }
    }
}
