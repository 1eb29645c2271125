// Stand-in for SQL Server, which no machine here has: hands EF6 on to SQLite (System.Data.SQLite.EF6).
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure.Interception;
using System.Data.Entity.Migrations.Model;
using System.Data.Entity.Migrations.Sql;
using System.Data.SQLite;
using System.Data.SQLite.EF6;
using System.IO;
using System.Linq;

namespace MsSqlModel.Stubs
{
    /// <summary>
    /// Registers SQLite for the invariant name System.Data.SQLite. Set it with
    /// DbConfiguration.SetConfiguration before the first EbContext.
    /// </summary>
    public class SqlServerStandIn : DbConfiguration
    {
        public SqlServerStandIn()
        {
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderServices("System.Data.SQLite", new Services());
            SetMigrationSqlGenerator("System.Data.SQLite", () => new Generator());
            AddInterceptor(new HistoryParameters());
        }

        /// <summary>
        /// SQLite's own provider services, with the two that EF's migrator calls and SQLite lacks.
        /// </summary>
        private class Services : DbProviderServices
        {
            public static readonly DbProviderServices SQLite = (DbProviderServices)((IServiceProvider)SQLiteProviderFactory.Instance).GetService(typeof(DbProviderServices));

            protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest manifest, DbCommandTree tree) => SQLite.CreateCommandDefinition(manifest, tree);

            protected override String GetDbProviderManifestToken(DbConnection connection) => SQLite.GetProviderManifestToken(connection);

            protected override DbProviderManifest GetDbProviderManifest(String token) => SQLite.GetProviderManifest(token);

            /// <summary>
            /// Existence is only whether the SQLite file named by Data Source is on disk, where SQL
            /// Server's provider services ask the server whether the database exists.
            /// </summary>
            protected override Boolean DbDatabaseExists(DbConnection connection, Int32? timeout, StoreItemCollection items) => File.Exists(FileName(connection));

            protected override void DbCreateDatabase(DbConnection connection, Int32? timeout, StoreItemCollection items) => SQLiteConnection.CreateFile(FileName(connection));

            private static String FileName(DbConnection connection) => new SQLiteConnectionStringBuilder(connection.ConnectionString).DataSource;
        }

        /// <summary>
        /// Makes SQL of the operations that the migrator sends here.
        /// </summary>
        private class Generator : MigrationSqlGenerator
        {
            public override IEnumerable<MigrationStatement> Generate(IEnumerable<MigrationOperation> operations, String token)
            {
                ProviderManifest = Services.SQLite.GetProviderManifest(token);
                var statements = new List<MigrationStatement>();
                foreach (var operation in operations)
                {
                    if (operation is CreateTableOperation table)
                    {
                        var columns = table.Columns.Select(c => "[" + c.Name + "] " + ProviderManifest.GetStoreType(c.TypeUsage).EdmType.Name + (c.IsNullable == false ? " NOT NULL" : ""));
                        var key = table.PrimaryKey.Columns.Select(c => "[" + c + "]");
                        // The dbo. schema prefix is dropped, since SQLite has no schemas, and
                        // column types are bare store type names with no length, unlike SQL
                        // Server's generator.
                        statements.Add(new MigrationStatement { Sql = "CREATE TABLE [" + table.Name.Replace("dbo.", "") + "] (" + String.Join(", ", columns) + ", PRIMARY KEY (" + String.Join(", ", key) + "))" });
                    }
                    else if (operation is HistoryOperation history)
                    {
                        foreach (var tree in history.CommandTrees)
                        {
                            var command = Services.SQLite.CreateCommandDefinition(ProviderManifest, tree).CreateCommand();
                            HistoryParameters.Pending.Enqueue(command);
                            statements.Add(new MigrationStatement { Sql = command.CommandText });
                        }
                    }
                    else
                    {
                        // Any other operation, such as adding a column or an index, throws here,
                        // whereas SQL Server's generator makes SQL for every migration operation.
                        throw new NotSupportedException(operation.GetType().Name);
                    }
                }
                return statements;
            }
        }

        /// <summary>
        /// Binds a history row's parameters to its statement when the migrator runs it.
        /// </summary>
        private class HistoryParameters : DbCommandInterceptor
        {
            public static readonly Queue<DbCommand> Pending = new Queue<DbCommand>();

            public override void NonQueryExecuting(DbCommand command, DbCommandInterceptionContext<Int32> interceptionContext)
            {
                if (Pending.Count > 0 && Pending.Peek().CommandText == command.CommandText)
                {
                    var parameters = Pending.Dequeue().Parameters;
                    var values = parameters.Cast<DbParameter>().ToArray();
                    parameters.Clear();
                    command.Parameters.AddRange(values);
                }
            }
        }
    }
}
