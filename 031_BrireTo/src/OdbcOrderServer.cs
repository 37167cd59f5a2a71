/*
 * Stores execution messages (commands, execution reports and account reports) in an ODBC database
 * and reads them back, grouped into named series. The constructor builds the column list and, for
 * each message type, a reflection map of its data-member fields, then starts a background worker.
 * Save only queues a message, and the worker passes each one to Save_, which builds a
 * parameterised INSERT from the column list. Open has to run before saving or loading: it loads
 * the series table into the id/name maps, adds any newer columns to an older messages table, and
 * on MySQL creates the database when the server reports it unknown. Get, Load and the INSERT run
 * inside a lock on the instance, so they take turns on the one shared connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;

namespace BrireTo
{
    /// <summary>
    /// idByName, nameById, seriesId, isOpen and framework are not declared here and come from
    /// OrderServer; Open and Get fill the two maps, and every save and load resolves series ids
    /// through them.
    /// </summary>
    public class OdbcOrderServer : OrderServer
    {
        private string connectionString;
        public string ConnectionString { get { return connectionString; } }

        /// <summary>
        /// DeployMySql replaces this object twice: first with a connection to the server without a
        /// database, then with a new connection on the full connection string.
        /// </summary>
        private OdbcConnection connection;
        /// <summary>
        /// The order of this list sets the column order for CREATE TABLE, for the INSERT column
        /// list and for the positional parameters bound in Save_.
        /// </summary>
        OdbcFieldInfoList fields;
        OdbcServerType serverType;

        /// <summary>
        /// Each map is keyed by field name and holds only fields marked with DataMemberAttribute;
        /// GetFieldList picks one by message type id.
        /// </summary>
        Dictionary<string, FieldInfo> ExecutionCommandFields;
        Dictionary<string, FieldInfo> ExecutionReportFields;
        Dictionary<string, FieldInfo> AccountReportFields;

        /// <summary>
        /// This queue links Save, which runs on the caller's thread, to ThreadRun, which runs on
        /// the worker thread.
        /// </summary>
        EventQueue queue = new EventQueue(0, 0, 2, 100000);
        Thread thread;

        public OdbcOrderServer(Framework framework,string connectionString)
          : base(framework)
        {
            this.connectionString = connectionString;

            // IsTableExist reads the connection's schema, which under Mono needs this.
            OdbcMetaDataResource.Register();
            connection = new OdbcConnection(connectionString);

            // The test is a case-sensitive substring match; any other string keeps the default
            // serverType. It must run before CreateFieldList, because the id_ column suffix
            // depends on serverType.
            if(connectionString.Contains("MySQL")) serverType = OdbcServerType.MySql;

            CreateFieldList();

            // GetFields with Instance returns this type's own fields and the public inherited
            // ones; private fields declared in base classes are not included.
            ExecutionCommandFields = typeof(ExecutionCommand)
                .GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public)
                .Where(info => info.GetCustomAttribute(typeof(DataMemberAttribute)) != null)
                .ToDictionary(t => t.Name, t => t);

            ExecutionReportFields = typeof(ExecutionReport)
                .GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public)
                .Where(info => info.GetCustomAttribute(typeof(DataMemberAttribute)) != null)
                .ToDictionary(t => t.Name, t => t);

            AccountReportFields = typeof(AccountReport)
                .GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public)
                .Where(info => info.GetCustomAttribute(typeof(DataMemberAttribute)) != null)
                .ToDictionary(t => t.Name, t => t);

            // A background thread does not keep the process alive; ThreadRun never returns, so the
            // worker runs for the life of the process.
            thread = new Thread(new ThreadStart(ThreadRun));
            thread.IsBackground = true;
            thread.Name = "OdbcOrderServer thread";
            thread.Start();
        }
        
        public override void Open()
        {
          try
          {
            // Returning early keeps a second Open from clearing the maps and attaching StateChange
            // again.
            if (isOpen)
            {
              Console.WriteLine("OdbcOrderServer::Open Error. Server is already open.");
              return;
            }
            idByName.Clear();
            nameById.Clear();

            // Series 0, named "messages", is the default series: Save_ uses it for id -1 and Load
            // uses it for a null name. It is added before the SERIES rows are read, so it exists
            // even when the database cannot be reached.
            seriesId = 0;
            seriesName = "messages";

            idByName.Add(seriesName, seriesId);
            nameById.Add(seriesId, seriesName);


            connection.StateChange += connection_StateChange;
            connection.Open();

            // Build seriesName
            var command = new OdbcCommand("SELECT * FROM SERIES", connection);
            var reader = command.ExecuteReader();
            while (reader.Read())
            {
              // Each SERIES row is read as id in column 0 and name in column 1, which matches the
              // id_ and name_ columns created by Deploy and DeployMySql.
              int id = reader.GetInt32(0);
              string name = reader.GetString(1);
              Console.WriteLine("OdbcOrderServer::Open " + id + " " + name);
              idByName.Add(name, id);
              nameById.Add(id, name);
            }

            /// Handle columns update
            int serverVersion = GetVersion("messages");

            // For example, when the stored version is 1, Update adds every column whose version is
            // above 1; in CreateFieldList those are amount_, isAccountCurrencyChanged and txType.
            if (fields.Version > serverVersion)
            {
                Update(serverVersion);
            }

            isOpen = true;
          }
          catch (Exception e)
          {
            // Check for MySQL connection (MySQL's driver names itself in the message, MariaDB's does not)
            if ((e.Message.Contains("MySQL") || serverType == OdbcServerType.MySql) && e.Message.Contains("Unknown database"))
            {
              // The default series was added before connection.Open failed, so after DeployMySql
              // builds the database and its empty tables the server can be used straight away.
              DeployMySql();
              isOpen = true;
            }
            else
            {
              Console.WriteLine("OdbcOrderServer::Cannot connect:" + e);
              // Any other failure leaves isOpen false, so a later Open call tries again from the
              // start.
              isOpen = false;
            }
          }
        }

        /// <summary>
        /// Returns 0 when the versions table is missing or has no row for tableName; Update treats
        /// 0 as upgrading a table that has never been versioned. All rows are scanned and the last
        /// match wins.
        /// </summary>
        private int GetVersion(string tableName)
        {
            int version = 0;

            if (IsTableExist("versions"))
            {
               var reader = new OdbcCommand("SELECT * FROM versions", connection).ExecuteReader();

                while (reader.Read())
                {
                    if(reader.GetString(0) == tableName)
                    {
                        version = reader.GetInt32(1);
                    }
                }
            }

            return version;
        }

        private void Update(int serverVersion)
        {
            Console.WriteLine("OdbcOrderServer:: Update version from {0} to {1}",serverVersion,fields.Version);

            // All new columns go into one ALTER TABLE statement with comma-separated ADD COLUMN
            // clauses; for example, from version 3 it becomes ALTER TABLE messages ADD COLUMN
            // txType followed by that field's type string.
            string command = "ALTER TABLE messages ";

            foreach(var field in fields)
            {
                if(field.Version > serverVersion)
                {
                    command += string.Format("ADD COLUMN {0} {1},", field.ColumnName, field.TypeString);
                }
            }

            command = command.TrimEnd(',');
            new OdbcCommand(command,connection).ExecuteNonQuery();
            // The new version is stored before the backfill below runs, so a later Open does not
            // try to add the same columns again.
            SetTableVersion("messages", fields.Version);

            // This step only runs when the table had no recorded version: rows written before then
            // get messageId_ copied from orderId_, and symbol_ and currencyId_ filled in from the
            // instrument each row refers to.
            if(serverVersion == 0)
            {
                new OdbcCommand("UPDATE messages SET messages.messageId_ = messages.orderId_",connection).ExecuteNonQuery();

                var reader = new OdbcCommand("SELECT DISTINCT instrumentId_ FROM messages", connection).ExecuteReader();

                // The distinct ids are all read into a list before any UPDATE is sent, so the
                // reader is finished before more commands are issued on the same connection.
                var instrumentIds = new List<int>();

                while (reader.Read())
                {
                    int instrumentId = reader.GetInt32(0);
                    instrumentIds.Add(instrumentId); 
                }

                foreach (var instrumentId in instrumentIds)
                {
                    var instrument = framework.InstrumentManager.GetById(instrumentId);
                    // Rows whose instrument id is unknown to InstrumentManager keep their new
                    // symbol_ and currencyId_ columns empty.
                    if (instrument != null)
                    {
                        // ODBC placeholders are positional ?, so the parameter names are only
                        // labels; the Add calls must follow the placeholder order.
                        var com = new OdbcCommand("UPDATE messages SET symbol_ = ?, currencyId_ = ? WHERE instrumentId_ = ?", connection);
                        com.Parameters.Add("@symbol_", OdbcType.VarChar).Value = instrument.Symbol;
                        com.Parameters.Add("@currencyId_", OdbcType.Int).Value = instrument.CurrencyId;
                        com.Parameters.Add("@instrumentId_", OdbcType.Int).Value = instrumentId;

                        com.ExecuteNonQuery();
                    }
                }
            }
        }

        void connection_StateChange(object sender, StateChangeEventArgs e)
        {
            Console.WriteLine("OdbcOrderServer::Connection State changed " + e.OriginalState.ToString() + "->" + e.CurrentState.ToString());
        }

        public override void Close()
        {
            // The worker thread keeps running after Close; messages it takes from the queue then
            // run against a closed connection.
            connection.Close();
            isOpen = false;
        }

        /// <summary>
        /// Returns the id of a series, creating a row for it on first use. For example, the first
        /// Get("run1") inserts a row and reads back its id (say 3) and stores it in both maps; a
        /// second call returns 3 without touching the database.
        /// </summary>
        public override int Get(string name)
        {
            lock(this)
            {
                if (idByName.ContainsKey(name))
                {
                    return idByName[name];
                }

                // This only logs; the insert below is still attempted, and a failure there is
                // passed to the caller.
                if (connection.State != ConnectionState.Open)
                {
                    Console.WriteLine("OdbcOrderServer::Warning Connection State not opened" + connection.State.ToString());

                }
                // Insert into series
                var command = new OdbcCommand("INSERT INTO SERIES (name_) VALUES(?)", connection);
                command.Parameters.Add("@name_",OdbcType.VarChar).Value = name;
                command.ExecuteNonQuery();

                // Read back
                var command1 = new OdbcCommand("SELECT * FROM SERIES WHERE name_=?", connection);
                command1.Parameters.Add("@name_", OdbcType.VarChar).Value = name;
                var reader = command1.ExecuteReader();
                reader.Read();
                int id = reader.GetInt32(0);

                idByName[name] = id;
                nameById[id] = name;

                return id;
            }
        }
        /// <summary>
        /// Single consumer of the queue: when the queue is empty it sleeps 1 ms and checks again. A
        /// message whose save throws is logged and dropped, and the loop moves on to the next.
        /// </summary>
        private void ThreadRun()
        {
            Console.WriteLine("OdbcOrderServer thread started: Framework = "+framework.Name+" Clock = " +framework.Clock.GetModeAsString());

            while(true)
            {
                if (queue.IsEmpty())
                {
                    Thread.Sleep(1);
                    continue;
                }

                // Each queued item pairs the target series id with the message, as built in Save.
                var msg = (IdMessage)queue.Dequeue();
                try
                {
                    Save_(msg.Message, msg.Id);
                }
                catch (Exception e)
                {
                    Console.WriteLine("OdbcOrderServer::Save Exception " + e);
                }
            }
        }



        /// <summary>
        /// Returns as soon as the message is queued, so it is written later by the worker; a Load
        /// called straight after Save may not see it yet.
        /// </summary>
        public override void Save(ExecutionMessage message, int id = -1)
        {
            lock (this)
            {
                queue.Enqueue(new IdMessage(id, message));
            }
        }
        /// <summary>
        /// Save message in the current series
        /// </summary>
        /// <param name="message"></param>
        /// <param name="id"></param>

        public void Save_(ExecutionMessage message, int id = -1)
        {
            // -1 selects the default series, which is id 0 once Open has run.
            if (id == -1)
            {
                id = seriesId;
            }
            else
            {
                if (nameById[id] == null)
                {
                    Console.WriteLine("OdbcOrderServer::Save Error. Series with id does not exist : " + id.ToString());
                    return;
                }
            }

            // The two loops build matching column and placeholder lists over the fields that are
            // not skipped; id_ is left out, so the result reads INSERT INTO MESSAGES
            // (seriesId_,typeId_,...) VALUES (?,?,...).
            string str = "INSERT INTO MESSAGES (";
            foreach (var field in fields)
            {
                if(!field.isSkipped)
                {
                    str += string.Format("{0},", field.ColumnName);
                }
     
            }
            str = str.TrimEnd(',');
            str += ") VALUES (";
            foreach (var field in fields)
            {
                if (!field.isSkipped)
                {
                    str += "?,";
                }
            }
            str = str.TrimEnd(',');
            str += ")";


            var command = new OdbcCommand(str, connection);
            // seriesId_ is the first column that is not skipped, so its placeholder comes first
            // and it is bound here; it is external, so the loop below does not bind it again.
            command.Parameters.Add("@seriesId_", OdbcType.Int).Value = id;

            // Picks the reflection map for the concrete message type, so each column is read from
            // the matching field of that type.
            var fieldList = GetFieldList(message.TypeId);

            foreach (var field in fields)
            {
                if(!(field.isSkipped | field.isExternal))
                {
                    FieldInfo fieldInfo = null;
                    // When the message's type has no field for a column, fieldInfo stays null and
                    // the column is bound as DBNull.
                    fieldList.TryGetValue(field.FieldName, out fieldInfo);
                    command.Parameters.Add("@" + field.ColumnName, field.Type).Value = GetValueFromMessage(message, fieldInfo);
                }
              
            }

            // Only the execution runs under the lock; building the command above uses no shared
            // state other than the connection reference.
            lock (this)
            {
                command.ExecuteNonQuery();
            }

        }

        /// <summary>
        /// Converts a field value into a parameter value. A DateTime becomes its tick count as a
        /// decimal string (new DateTime(1000) is stored as "1000"), which suits the VarChar date
        /// columns. An enum is unboxed as byte, so it relies on the enum's underlying type being
        /// byte. A missing field or a null value becomes DBNull.
        /// </summary>
        private object GetValueFromMessage(object message, FieldInfo fieldInfo)
        {
            object value = null;

            if (fieldInfo != null)
            {
                if (fieldInfo.FieldType == typeof(DateTime))
                {
                    value = ((DateTime)fieldInfo.GetValue(message)).Ticks.ToString();
                }
                else if (fieldInfo.FieldType.IsEnum)
                {

                    value = (byte)fieldInfo.GetValue(message);
                }
                else
                {
                    value = fieldInfo.GetValue(message);
                }
            }

            if (value == null)
                return DBNull.Value;

            return value;
        }
        /// <summary>
        /// Reverses GetValueFromMessage. A DateTime is rebuilt from a tick string, so that column
        /// has to come back as a string. An enum is rebuilt from its stored number with
        /// Enum.ToObject. Any other value goes through Convert.ChangeType, for example an integer
        /// column into a double field. A null or DBNull leaves the field at its default value.
        /// </summary>
        private void SetValueToMessage(object message, FieldInfo fieldInfo, object value)
        {
            if (fieldInfo == null || value == null || value == DBNull.Value)
                return;

            if (fieldInfo.FieldType == typeof(DateTime))
            {
                long ticks = long.Parse((string)value);

                 DateTime date = new DateTime(ticks);
                fieldInfo.SetValue(message, date);
            }
            else if (fieldInfo.FieldType.IsEnum)
            {
                var finalValue = Enum.ToObject(fieldInfo.FieldType, value);
                fieldInfo.SetValue(message, finalValue);
            }
            else
            {
                object newValue = Convert.ChangeType(value, fieldInfo.FieldType);
                fieldInfo.SetValue(message, newValue);
            }
        }

        /// <summary>
        /// Returns all messages of the named series, or of the default series when name is null. An
        /// unknown name gives an empty list. Any exception is logged, and the messages read up to
        /// that point are returned.
        /// </summary>
        public override List<ExecutionMessage> Load(string name = null)
        {
            lock (this)
            {
                var messages = new List<ExecutionMessage>();

                try
                {
                    int seriesId_ = seriesId;
                    if (name != null)
                    {
                        if (!idByName.ContainsKey(name))
                        {
                            Console.WriteLine("OdbcOrderServer::Load Error series doesn't exist : " + name);
                            return messages; // empty list
                        }
                        seriesId_ = idByName[name];
                    }

                    // id_ is assigned by the database on each insert, so ascending id_ returns
                    // messages in the order they were written.
                    var str = "SELECT * FROM MESSAGES WHERE seriesId_ = ? ORDER BY id_ ASC ";
                    var command = new OdbcCommand(str, connection);
                    command.Parameters.Add("@seriesId_", OdbcType.Int).Value = seriesId_;

                    var reader = command.ExecuteReader();

                    while (reader.Read())
                    {
                        // Columns are read by the field's Index, so the table's column order has
                        // to match the order of fields.
                        int typeId = reader.GetInt32(fields["typeId"].Index);

                        var fieldList = GetFieldList(typeId);

                        ExecutionMessage message = null;
                        // The same three type ids as in GetFieldList; a row with any other type id
                        // is skipped.
                        if (typeId == 14)
                        {
                            message = new ExecutionCommand();
                        }
                        else if(typeId == 13)
                        {
                            message = new ExecutionReport();
                        }
                        else if (typeId == 164)
                        {
                            message = new AccountReport();
                        }

                        if (message != null)
                        {
                            message.IsLoaded = true; // This message comes from the database
                            foreach (var field in fields)
                            {
                                if (!(field.isSkipped | field.isExternal))
                                {
                                    FieldInfo fieldInfo = null;
                                    fieldList.TryGetValue(field.FieldName, out fieldInfo);
                                    // The value is read by column position from SELECT *, because
                                    // Save_ writes the columns in the order of fields.
                                    object value = reader.GetValue(field.Index);

                                    SetValueToMessage(message, fieldInfo, value);
                                }
                            }

                            messages.Add(message);

                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("OdbcOrderServer::Load Exception " + e);
                }
                return messages;
            }
        }

        /// <summary>
        /// Creates the SERIES and MESSAGES tables using the AUTOINCREMENT keyword, and opens the
        /// connection first if needed. Any failure, such as a table that already exists, is only
        /// logged.
        /// </summary>
        public void Deploy()
        {
            if (!isOpen)
            {
                connection.Open();
                isOpen = true;
            }

            try
            {
                var command1 = new OdbcCommand("CREATE TABLE SERIES (id_ AUTOINCREMENT PRIMARY KEY, name_ varchar(255))", connection);
                command1.ExecuteNonQuery();

                CreateTableMessagesCommand(false).ExecuteNonQuery();
                // SetTableVersion creates the versions table itself when it is missing, so Deploy
                // does not create it.
                SetTableVersion("messages", fields.Version);
            }
            catch (Exception e)
            {
                Console.WriteLine("OdbcOrderServer::Deploy Exception " + e);
            }
        }

        private void DeployMySql()
        {
            // For example, with "SERVER=h;DATABASE=orders;UID=u;" the substring is
            // "DATABASE=orders", the name after '=' is "orders", and removing "DATABASE=orders;"
            // leaves a connection string for the server alone. The search for "DATABASE" is
            // case-sensitive.
            int index = connectionString.IndexOf("DATABASE");
            int end = connectionString.IndexOf(";", index);

            var dbName = connectionString.Substring(index, end - index).Split('=')[1].Trim();
            var serverConnectionString = connectionString.Remove(index, (end - index) + 1);

            connection = new OdbcConnection(serverConnectionString);

            connection.Open();
            // Backticks inside the name are doubled so the name stays one quoted MySQL identifier.
            new OdbcCommand("CREATE DATABASE `" + dbName.Replace("`", "``") + "`", connection).ExecuteNonQuery();
            connection.Close();

            connection = new OdbcConnection(this.connectionString);
            connection.Open();
            // The MySQL form declares id_ as int AUTO_INCREMENT with a separate PRIMARY KEY
            // clause.
            new OdbcCommand("CREATE TABLE SERIES (id_ int AUTO_INCREMENT, name_ varchar(255), PRIMARY KEY (id_))", connection).ExecuteNonQuery();
            CreateTableMessagesCommand(true).ExecuteNonQuery();
            // The versions table is created here, so SetTableVersion finds it and only inserts the
            // row for messages.
            new OdbcCommand("CREATE TABLE versions (name_ varchar(255), version_ int, PRIMARY KEY (name_))", connection).ExecuteNonQuery();

            SetTableVersion("messages", fields.Version);
        }

        /// <summary>
        /// Inserts or updates the version row for tableName, creating the versions table first when
        /// it is missing.
        /// </summary>
        private void SetTableVersion(string tableName,int version)
        {
            OdbcCommand command = null;

            if(!IsTableExist("versions"))
            {
                // Create the versions table 
                command = new OdbcCommand("CREATE TABLE versions (name_ varchar(255), version_ int, PRIMARY KEY (name_))", connection);
                command.ExecuteNonQuery();
            }

            command = new OdbcCommand("SELECT * FROM versions WHERE name_ = ?", connection);
            command.Parameters.Add("@name_", OdbcType.VarChar).Value = tableName;

            var reader = command.ExecuteReader();
            // HasRows shows whether a row for tableName already exists; if it does, that row is
            // updated, otherwise a new row is inserted.
            if (reader.HasRows)
            {
                // Update
                command = new OdbcCommand("UPDATE versions SET version_ = ? WHERE name_ = ?", connection);
                command.Parameters.Add("@version_", OdbcType.Int).Value = version;
                command.Parameters.Add("@name_", OdbcType.VarChar).Value = tableName;
            }
            else
            {
                // Insert
                command = new OdbcCommand("INSERT INTO versions (name_, version_) VALUES(?,?)", connection);
                command.Parameters.Add("@name_", OdbcType.VarChar).Value = tableName;
                command.Parameters.Add("@version_", OdbcType.Int).Value = version;
            }

            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Checks the driver's list of tables for an exact, case-sensitive match on TABLE_NAME.
        /// </summary>
        private bool IsTableExist(string tableName)
        {
            DataTable tables = connection.GetSchema("Tables");
            bool found = false;
    
            foreach (DataRow row in tables.Rows)
            {
                if ((row["TABLE_NAME"] as string) == tableName)
                {
                    found = true;
                }
            }
            return found;
        }

        /// <summary>
        /// Each column is written as name, type string and suffix; in CreateFieldList only id_ is
        /// given a suffix, so it is the key column.
        /// </summary>
        private OdbcCommand CreateTableMessagesCommand(bool isMySQL)
        {
            string str = "CREATE TABLE MESSAGES (";
            foreach (var field in fields)
            {
                str += string.Format("{0} {1} {2},", field.ColumnName, field.TypeString, field.Suffix);
            }
            str = str.TrimEnd(',');
            str += ")";

            return new OdbcCommand(str, connection);
        }

        /// <summary>
        /// Builds the table definition. The third argument is the schema version in which a column
        /// was added: 0 for the first layout, then 1 to 4 for the columns Update adds later. id_ is
        /// skipped because the database assigns it. seriesId_ is external because it comes from the
        /// series id and not from a message field.
        /// </summary>
        private void CreateFieldList()
        {
            fields = new OdbcFieldInfoList();
            // MySQL spells the keyword AUTO_INCREMENT; other servers get AUTOINCREMENT.
            var suffix = serverType == OdbcServerType.MySql ? "AUTO_INCREMENT PRIMARY KEY" : "AUTOINCREMENT PRIMARY KEY";
            fields.Add(new OdbcFieldInfo("id_", OdbcType.Int, 0, "id_") { Suffix = suffix, isSkipped = true });
            fields.Add(new OdbcFieldInfo("seriesId_", OdbcType.Int, 0) { isExternal = true });
            fields.Add(new OdbcFieldInfo("typeId_", OdbcType.Int, 0));
            fields.Add(new OdbcFieldInfo("dateTime_", OdbcType.VarChar, 0));
            fields.Add(new OdbcFieldInfo("type_", OdbcType.Int, 0));
            fields.Add(new OdbcFieldInfo("orderId_", OdbcType.Int, 0));
            fields.Add(new OdbcFieldInfo("clOrderId_", OdbcType.VarChar, 0));
            fields.Add(new OdbcFieldInfo("providerOrderId_", OdbcType.VarChar, 0));
            fields.Add(new OdbcFieldInfo("providerId_", OdbcType.Int, 0));
            fields.Add(new OdbcFieldInfo("routeId_", OdbcType.Int, 0));
            fields.Add(new OdbcFieldInfo("algoId_", OdbcType.Int, 0));

            fields.Add(new OdbcFieldInfo("instrumentId_", OdbcType.Int, 0));
            fields.Add(new OdbcFieldInfo("portfolioId_", OdbcType.Int, 0));
            fields.Add(new OdbcFieldInfo("clientId_", OdbcType.Int, 0));
            fields.Add(new OdbcFieldInfo("currencyId_", OdbcType.Int, 0));

            fields.Add(new OdbcFieldInfo("execType_", OdbcType.Int, 0));
            fields.Add(new OdbcFieldInfo("ordType_", OdbcType.Int, 0));
            fields.Add(new OdbcFieldInfo("side_", OdbcType.Int, 0));
            fields.Add(new OdbcFieldInfo("qty_", OdbcType.Double, 0));
            fields.Add(new OdbcFieldInfo("timeInForce_", OdbcType.Int, 0));
            fields.Add(new OdbcFieldInfo("ordStatus_", OdbcType.Int, 0));
            fields.Add(new OdbcFieldInfo("expireTime_", OdbcType.VarChar, 0));

            fields.Add(new OdbcFieldInfo("lastPx_", OdbcType.Double, 0));
            fields.Add(new OdbcFieldInfo("avgPx_", OdbcType.Double, 0));
            fields.Add(new OdbcFieldInfo("ordQty_", OdbcType.Double, 0));
            fields.Add(new OdbcFieldInfo("cumQty_", OdbcType.Double, 0));
            fields.Add(new OdbcFieldInfo("lastQty_", OdbcType.Double, 0));
            fields.Add(new OdbcFieldInfo("leavesQty_", OdbcType.Double, 0));
            fields.Add(new OdbcFieldInfo("price_", OdbcType.Double, 0));
            fields.Add(new OdbcFieldInfo("stopPx_", OdbcType.Double, 0));
            fields.Add(new OdbcFieldInfo("commission_", OdbcType.Double, 0));

            fields.Add(new OdbcFieldInfo("oCA_", OdbcType.VarChar, 0));
            fields.Add(new OdbcFieldInfo("account_", OdbcType.VarChar, 0));
            fields.Add(new OdbcFieldInfo("text_", OdbcType.VarChar, 0));
            fields.Add(new OdbcFieldInfo("execId_", OdbcType.VarChar, 0));


            fields.Add(new OdbcFieldInfo("messageId_", OdbcType.Int, 1, "id"));
            fields.Add(new OdbcFieldInfo("transactTime_", OdbcType.VarChar, 1));
            fields.Add(new OdbcFieldInfo("symbol_", OdbcType.VarChar, 1));
            fields.Add(new OdbcFieldInfo("clientIDstr_", OdbcType.VarChar, 1, "clientID"));
            fields.Add(new OdbcFieldInfo("minQty_", OdbcType.Double, 1));
            fields.Add(new OdbcFieldInfo("pegDifference_", OdbcType.Double, 1));
            fields.Add(new OdbcFieldInfo("execInst_", OdbcType.VarChar, 1));

            fields.Add(new OdbcFieldInfo("amount_", OdbcType.Double, 2));

            fields.Add(new OdbcFieldInfo("isAccountCurrencyChanged", OdbcType.Bit, 3));


            fields.Add(new OdbcFieldInfo("txType", OdbcType.Int, 4));

            
        }

 
        /// <summary>
        /// Maps type ids 14, 13 and 164 to the field maps of ExecutionCommand, ExecutionReport and
        /// AccountReport; any other id gives null.
        /// </summary>
        private Dictionary<string, FieldInfo> GetFieldList(int typeId)
        {
            Dictionary<string, FieldInfo> fieldList = null;

            switch (typeId)
            {
                case 14:
                    fieldList = ExecutionCommandFields;
                    break;
                case 13:
                    fieldList = ExecutionReportFields;
                    break;

                case 164:
                    fieldList = AccountReportFields;
                    break;

                default:
                    fieldList = null;
                    break;
            }

            return fieldList;
        }
    }
}
