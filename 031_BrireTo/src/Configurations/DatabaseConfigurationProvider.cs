/*
 * Serves typed configuration objects stored as XML in the database for one user. The constructor
 * checks the user's credentials against the stored password hash and keeps the user's Id, so every
 * later load and save acts for that user. Loading prefers the user's configuration-group record
 * over the user's own record, then fills placeholder tokens before converting the XML. Saving
 * writes only the user's own record and quietly does nothing when the group or the record makes
 * the key read-only.
 */
using BrireTo.Model.DataAccess.DbContexts;
using BrireTo.Model.Entities.Users;
using BrireTo.Model.Services.Cryptography;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;

namespace BrireTo.Configurations
{
	public class DatabaseConfigurationProvider : ConfigurationProvider
	{
		private string connectionString;
		/// <summary>
		/// Set only by a successful Login; because the constructor throws otherwise, every instance
		/// holds a valid user Id.
		/// </summary>
		private string userId;

		public DatabaseConfigurationProvider(ConfigurationManagerSettings settings)
		{
			this.connectionString = settings.DatabaseConnectionString;
			Login(settings.UserName, settings.Password);
		}

		private void Login(string username, string password)
		{
			using (var context = new BrireToDbContext(connectionString))
			{
				// Upper-cases the given name and matches it against the normalized column, so
				// "admin" and "ADMIN" find the same user; SingleOrDefault throws if two users
				// share a normalized name.
				var user = context.Users.AsNoTracking().SingleOrDefault(p => p.NormalizedUserName == username.ToUpper());

				if (user == null)
					throw new ApplicationException("User '" + username + "' does not exist");

				// If the password matches the stored hash itself, it is not a valid password
				if (user.PasswordHash == password)
				{
					// Only hashed passwords are accepted
					throw new ApplicationException("Invalid password for user '" + username + "'");
				}

				if (new PasswordHasher().VerifyHashedPassword(user.PasswordHash, password))
				{
					userId = user.Id;
					return;
				}

				throw new ApplicationException("Invalid password for user '" + username + "'");
			}
		}

		public override T LoadConfiguration<T>(string configurationPath)
		{
			using (var context = new BrireToDbContext(connectionString))
			{
				// Get the user configuration group, if any
				var user = context.Users.Find(userId);

				// Try to get the configuration from the configuration group
				var key = GetConfigKey(typeof(T));
				// Group records take priority: if the group defines this key, the user's own
				// record is never read.
				string xml = null;
				if (user.ConfigurationGroupId != null)
					xml = context.ConfigurationGroupRecords.AsNoTracking().SingleOrDefault(p => p.GroupId == user.ConfigurationGroupId.Value && p.Key == key)?.Value;

				if (xml == null)
				{
					// get the configuration from the user 
					xml = context.ConfigurationRecords.AsNoTracking().SingleOrDefault(p => p.UserId == user.Id && p.Key == key)?.Value;
				}

				// if the xml couldn't be found return the default
				if (xml == null)
					return default(T);

				// Built-in tokens are replaced before the settings placeholders, so a setting
				// keyed "%UserName%" finds nothing left to replace.
				xml = xml.Replace("%UserName%", user.UserName);
				xml = xml.Replace("%PasswordHash%", user.PasswordHash);

				var settings = new List<ConfigurationSetting>();

				// Add settings for all users
				settings.AddRange(context.ConfigurationSettings.AsNoTracking().Where(p => p.UserId == null));
				// Add settings for this user
				settings.AddRange(context.ConfigurationSettings.AsNoTracking().Where(p => p.UserId == user.Id));

				// Reconcile the settings rules
				Dictionary<string, string> placeholders = new Dictionary<string, string>();
				// Global settings were added first, so a user setting with the same placeholder
				// overwrites them; global "%Host%"="a" and user "%Host%"="b" leave "b".
				foreach (var setting in settings)
				{
					placeholders[setting.Placeholder] = setting.Value; 
				}

				// Parse the ocnfiguation
				foreach (var val in placeholders)
				{
					xml = xml.Replace(val.Key, val.Value);
				}

				// Get the configuration
				return ConfigurationFromXml<T>(xml);
			}
		}

		public override void SaveConfiguration(object configuration)
		{
			using (var context = new BrireToDbContext(connectionString))
			{
				// Get the user configuration group, if any
				var user = context.Users.Find(userId);

				var key = GetConfigKey(configuration.GetType());

				if (user.ConfigurationGroupId != null)
				{
					// A group record for this key makes the value read-only for every member of
					// the group, so nothing is written.
					if (context.ConfigurationGroupRecords.Any(p => p.GroupId == user.ConfigurationGroupId.Value && p.Key == key))
					{
						// The parameter is readonly. Discard
						return;
					}
				}

				// Get the configuration record if it exists already
				var record = context.ConfigurationRecords.SingleOrDefault(p => p.UserId == user.Id && p.Key == key);

				// If it doesn't exist, create a new one
				if (record == null)
				{
					// A new record starts empty and writable; its value is set below, and the
					// single SaveChanges at the end inserts it.
					record = new ConfigurationRecord(user, key,
													 string.Empty,
													 false
													);
					context.ConfigurationRecords.Add(record);
				}

				// If its readonly, then discard
				if (record.ReadOnly)
					return;

				// Update the values
				record.SetValue(ConfigurationToXml(configuration));

				context.SaveChanges();
			}
		}
	}
}
