/*
 * Keeps the connection string and, at construction, creates but does not open an ODBC connection
 * from it.
 */
using System.Data.Odbc;

namespace BrireTo
{
	public class OdbcPortfolioServer : PortfolioServer
	{
		private string connectionString;
		private OdbcConnection connection;

		public OdbcPortfolioServer(Framework framework, string connectionString)
			: base(framework)
		{
			this.connectionString = connectionString;
			this.connection = new OdbcConnection(connectionString);
		}

	}
}
