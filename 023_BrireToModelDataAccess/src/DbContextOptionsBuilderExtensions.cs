using EnsureThat;
using Humanizer;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Storage;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireTo.Model.DataAccess
{
	public static class DbContextOptionsBuilderExtensions
	{
		/// <summary>
		/// Configures the context to use a special execution strategy which enables retries in SQL Server,
		/// but also logs the (truncated) exception messages while retrying.
		/// </summary>
		public static void EnableRetryOnFailureWithLogging(this SqlServerDbContextOptionsBuilder builder)
		{
			EnsureArg.IsNotNull(builder, nameof(builder));

			// The factory runs for each execution-strategy instance EF creates, so every context
			// gets its own logging strategy with the base class's default retry count and delay.
			builder.ExecutionStrategy(dependencies => new SqlServerRetryingExecutionStrategyWithLogging(dependencies));
		}

		/// <summary>
		/// Only retry logging is added here; which SQL errors count as transient and the delay
		/// between attempts come from SqlServerRetryingExecutionStrategy.
		/// </summary>
		private sealed class SqlServerRetryingExecutionStrategyWithLogging : SqlServerRetryingExecutionStrategy
		{
			/// <summary>
			/// Creates a new instance of <see cref="SqlServerRetryingExecutionStrategyWithLogging" />.
			/// </summary>
			/// <param name="context">Required to create dependencies.</param>
			public SqlServerRetryingExecutionStrategyWithLogging(DbContext context) : base(context) { }

			/// <summary>
			/// Creates a new instance of <see cref="SqlServerRetryingExecutionStrategyWithLogging" />.
			/// </summary>
			/// <param name="dependencies"> Parameter object containing dependencies for this strategy. </param>
			public SqlServerRetryingExecutionStrategyWithLogging(ExecutionStrategyDependencies dependencies) : base(dependencies) { }

			/// <summary>
			/// Creates a new instance of <see cref="SqlServerRetryingExecutionStrategyWithLogging" />.
			/// </summary>
			/// <param name="context">Required to create dependencies.</param>
			/// <param name="maxRetryCount"> The maximum number of retry attempts. </param>
			public SqlServerRetryingExecutionStrategyWithLogging(DbContext context, int maxRetryCount) : base(context, maxRetryCount) { }

			/// <summary>
			/// Creates a new instance of <see cref="SqlServerRetryingExecutionStrategyWithLogging" />.
			/// </summary>
			/// <param name="dependencies">Parameter object containing dependencies for this strategy.</param>
			/// <param name="maxRetryCount"> The maximum number of retry attempts. </param>
			public SqlServerRetryingExecutionStrategyWithLogging(ExecutionStrategyDependencies dependencies, int maxRetryCount) : base(dependencies, maxRetryCount) { }

			/// <summary>
			/// Creates a new instance of <see cref="SqlServerRetryingExecutionStrategyWithLogging" />.
			/// </summary>
			/// <param name="context">Required to create dependencies.</param>
			/// <param name="maxRetryCount"> The maximum number of retry attempts. </param>
			/// <param name="maxRetryDelay"> The maximum delay between retries. </param>
			/// <param name="errorNumbersToAdd"> Additional SQL error numbers that should be considered transient. </param>
			public SqlServerRetryingExecutionStrategyWithLogging(DbContext context, int maxRetryCount, TimeSpan maxRetryDelay, ICollection<int> errorNumbersToAdd) : base(context, maxRetryCount, maxRetryDelay, errorNumbersToAdd) { }

			/// <summary>
			/// Creates a new instance of <see cref="SqlServerRetryingExecutionStrategyWithLogging" />.
			/// </summary>
			/// <param name="dependencies">Parameter object containing dependencies for this strategy.</param>
			/// <param name="maxRetryCount"> The maximum number of retry attempts. </param>
			/// <param name="maxRetryDelay"> The maximum delay between retries. </param>
			/// <param name="errorNumbersToAdd"> Additional SQL error numbers that should be considered transient. </param>
			public SqlServerRetryingExecutionStrategyWithLogging(ExecutionStrategyDependencies dependencies, int maxRetryCount, TimeSpan maxRetryDelay, ICollection<int> errorNumbersToAdd) : base(dependencies, maxRetryCount, maxRetryDelay, errorNumbersToAdd) { }

			/// <summary>
			/// Called when an error has occurred and a retry is about to happen.
			/// </summary>
			protected override void OnRetry()
			{
				// Each message is cut to its first 10 words with "..." appended, so a retry log
				// line stays short even after several failed attempts.
				var exceptions = ExceptionsEncountered.Select(exception => exception.Message.Truncate(10, "...", Truncator.FixedNumberOfWords, TruncateFrom.Right));

				// ExceptionsEncountered holds every failure seen so far in this execution, so each
				// retry logs the whole history again, not just the latest error.
				Logger.Information("SQL retry on transient failure. Exceptions: {ExceptionsEncountered}", exceptions);
			}

			private static readonly ILogger Logger = Log.ForContext(typeof(SqlServerRetryingExecutionStrategyWithLogging));
		}
	}
}
