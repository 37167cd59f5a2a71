using BrireTo.Model.DataAccess.Configurations;
using BrireTo.Model.DataAccess.Models;
using BrireTo.Model.Entities;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Serilog;

namespace BrireTo.Model.DataAccess.DbContexts
{
	/// <summary>
	/// Database context capable of saving domain events.
	/// </summary>
	public abstract class DbContextWithDomainEvents : DbContext
	{
		private static readonly ILogger Logger = Log.ForContext<DbContextWithDomainEvents>();
		private static readonly ConcurrentDictionary<Type, string> EntityTypeNames = new ConcurrentDictionary<Type, string>();

		/// <summary>
		/// Initializes a new instance of the <see cref="DbContextWithDomainEvents" /> class.
		/// </summary>
		protected DbContextWithDomainEvents(DbContextOptions options)
			: base(options) { }

		/// <summary>
		/// Used for EF-based operations.
		/// </summary>
		protected DbContextWithDomainEvents() { }

		/// <inheritdoc />
		protected override void OnModelCreating(ModelBuilder modelBuilder)
		{
			base.OnModelCreating(modelBuilder);

			modelBuilder.ApplyConfiguration(new UnhandledDomainEventConfiguration());
		}

		/// <summary>
		/// Saves domain events to the database before executing savechanges.
		/// </summary>
		public override Task<int> SaveChangesAsync(bool acceptAllChangesOnSuccess, CancellationToken cancellationToken = default)
		{
			// Events are added to the change tracker before the base save runs, so the outbox rows
			// are written in the same SaveChanges as the entity changes.
			SaveUnhandledDomainEvents(cancellationToken);

			return base.SaveChangesAsync(acceptAllChangesOnSuccess, cancellationToken);
		}

		/// <inheritdoc />
		public override Task<int> SaveChangesAsync(CancellationToken cancellationToken = default)
		{
			SaveUnhandledDomainEvents(cancellationToken);

			return base.SaveChangesAsync(cancellationToken);
		}

		/// <inheritdoc />
		public override int SaveChanges(bool acceptAllChangesOnSuccess)
		{
			SaveUnhandledDomainEvents(CancellationToken.None);

			return base.SaveChanges(acceptAllChangesOnSuccess);
		}

		/// <inheritdoc />
		public override int SaveChanges()
		{
			SaveUnhandledDomainEvents(CancellationToken.None);

			return base.SaveChanges();
		}

		private void SaveUnhandledDomainEvents(CancellationToken cancellationToken)
		{
			// Cancellation is checked before any event is copied: once copied and cleared, every
			// entity's events are added for the save.
			cancellationToken.ThrowIfCancellationRequested();
			// Events are cleared on each entity as soon as they are copied. A second save of the
			// same context therefore does not store them twice.
			var entitiesWithUnhandledEvents = ListEntitiesWithRaisedEvents()
				.Select(entity =>
				{
					var events = entity.ListRaisedEvents().ToArray();
					entity.ClearEvents();

					return (entity, events);
				})
				.ToArray();
			// When no event was raised, nothing is added and the save goes on unchanged.
			if (!entitiesWithUnhandledEvents.Any())
			{
				return;
			}

			foreach (var entry in entitiesWithUnhandledEvents)
			{
				var actualEntityType = entry.entity.GetActualEntityType();
				var entityTypeName = GetCachedEntityTypeName(actualEntityType);
				var entityId = entry.entity.GetIdAsString();

				foreach (var domainEvent in entry.events)
				{
					var unhandledEvent = CreateUnhandledDomainEvent(entityTypeName, entityId, domainEvent);

					Set<UnhandledDomainEvent>().Add(unhandledEvent);
				}
			}
		}

		private IEnumerable<EntityWithEvents> ListEntitiesWithRaisedEvents()
		{
			return ChangeTracker
				.Entries<EntityWithEvents>()
				.Select(entry => entry.Entity)
				.Where(entityWithEvents => entityWithEvents.HasRaisedEvents)
				.ToArray();
		}

		private static UnhandledDomainEvent CreateUnhandledDomainEvent(string entityTypeName, string entityId, Entities.DomainEvent domainEvent)
		{
			var eventJson = DomainEventSerializer.SerializeToJson(domainEvent);

			return new UnhandledDomainEvent()
			{
				RaisedAt = domainEvent.RaisedAt,
				EntityType = entityTypeName,
				EntityId = entityId,
				EventJson = eventJson,
			};
		}

		/// <summary>
		/// Gets the assembly qualified type name, cached per type
		///
		/// <code>
		///   (e.g. BrireTo.Model.Entities.Accounts.User,
		///        BrireTo.Model,
		///        Version=3.4.1.223,
		///        Culture=neutral,
		///        PublicKeyToken=null)
		/// </code>
		///
		/// and then *removes* the version, culture and public key token, keeping only
		/// <c>Namespace.Of.That.Type.TypeName, AssemblyName</c>.
		/// The reason is that .NET type names normally contain the assembly version and other
		/// information, but those are not necessary when saving the domain event into the
		/// database, since only the name is stored and then recreated based on our
		/// source code.
		/// </summary>
		/// <param name="actualEntityType">Type to retrieve name of.</param>
		private static string GetCachedEntityTypeName(Type actualEntityType)
		{
			// Cached per type for the life of the process. The name depends only on the type, so a
			// duplicate race in GetOrAdd gives the same value.
			return EntityTypeNames.GetOrAdd(actualEntityType, type =>
			{
				return RemoveAssemblyDetails(type.AssemblyQualifiedName);
			});
		}

		private static string RemoveAssemblyDetails(string fullyQualifiedTypeName)
		{
			var builder = new StringBuilder();

			var isInsideGenericTypeArguments = false;
			var shouldSkipThisBecauseItsTheArgumentAssemblyInfo = false;
			for (var i = 0; i < fullyQualifiedTypeName.Length; i++)
			{
				var @char = fullyQualifiedTypeName[i];

				switch (@char)
				{
					case '[':
						// A bracket starts a new name segment, so the comma and skip flags reset
						// at each '[' and ']'.
						isInsideGenericTypeArguments = false;
						shouldSkipThisBecauseItsTheArgumentAssemblyInfo = false;
						builder.Append(@char);
						break;

					case ']':
						isInsideGenericTypeArguments = false;
						shouldSkipThisBecauseItsTheArgumentAssemblyInfo = false;
						builder.Append(@char);
						break;

					case ',':
						// The first comma separates the type name from its assembly name and is
						// kept.
						if (!isInsideGenericTypeArguments)
						{
							isInsideGenericTypeArguments = true;
							builder.Append(@char);
						}
						else
						{
							// Any later comma starts version, culture or key details. Everything
							// after it is dropped until the next bracket.
							shouldSkipThisBecauseItsTheArgumentAssemblyInfo = true;
						}

						break;

					default:
						if (!shouldSkipThisBecauseItsTheArgumentAssemblyInfo)
						{
							builder.Append(@char);
						}

						break;
				}
			}

			var assemblyNameRemovedTypeName = builder.ToString();

			return assemblyNameRemovedTypeName;
		}
	}
}
