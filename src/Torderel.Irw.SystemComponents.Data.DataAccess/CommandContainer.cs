/*
 * Caches one prototype SqlCommand per table metadata object for each of insert, update, bulk
 * update and delete, built lazily by CommandBuilder on first request. Every Create method clones
 * the cached prototype and then overwrites the context- and transaction-specific parameters of the
 * clone through the CommandBuilderHelper extensions, so the shared prototype is never returned or
 * changed. Parameter offsets found while building are cached next to the command, so later calls
 * skip the builder.
 */
using System.Collections.Concurrent;
using System.Data.SqlClient;
using System.Threading;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;

namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
	internal sealed class CommandContainer
	{
		/// <summary>
		/// Holds the prototypes for one table. Each command is published once through
		/// Interlocked.CompareExchange: threads racing may each build a command, but only the first
		/// one stored is kept and returned to all of them.
		/// </summary>
		private sealed class SqlCommandInfo
		{
			private volatile SqlCommand insert;

			private volatile SqlCommand update;

			private volatile SqlCommand bulkUpdate;

			private volatile SqlCommand delete;

			public SqlCommand Insert => insert;

			public SqlCommand Update => update;

			public SqlCommand BulkUpdate => bulkUpdate;

			public SqlCommand Delete => delete;

			/// <summary>
			/// int.MinValue marks an offset not yet computed; offsets are written before the
			/// matching command is published, so a caller that already finds the command set reads
			/// filled offsets.
			/// </summary>
			public volatile int OffsetParamUpd = int.MinValue;

			/// <summary>
			/// Shared by insert, update and bulk update; all three compute it the same way from the
			/// metadata, so whichever writes it stores the same value.
			/// </summary>
			public volatile int OffsetLastModifiedVersion = int.MinValue;

			/// <summary>
			/// Returns the command already stored, or stores cmd and returns it when the slot is
			/// still empty.
			/// </summary>
			public SqlCommand GetOrAddInsert(SqlCommand cmd)
			{
				return Interlocked.CompareExchange(ref insert, cmd, null) ?? cmd;
			}

			public SqlCommand GetOrAddUpdate(SqlCommand cmd)
			{
				return Interlocked.CompareExchange(ref update, cmd, null) ?? cmd;
			}

			public SqlCommand GetOrAddBulkUpdate(SqlCommand cmd)
			{
				return Interlocked.CompareExchange(ref bulkUpdate, cmd, null) ?? cmd;
			}

			public SqlCommand GetOrAddDelete(SqlCommand cmd)
			{
				return Interlocked.CompareExchange(ref delete, cmd, null) ?? cmd;
			}
		}

		/// <summary>
		/// Keyed by the ITableData instance itself; under contention GetOrAdd may run the factory
		/// more than once but keeps a single entry.
		/// </summary>
		private readonly ConcurrentDictionary<ITableData, SqlCommandInfo> aliasSqlCmd = new ConcurrentDictionary<ITableData, SqlCommandInfo>();

		private SqlCommandInfo GetSqlCommandInfo(ITableData metaTable)
		{
			return aliasSqlCmd.GetOrAdd(metaTable, (ITableData key) => new SqlCommandInfo());
		}

		public SqlCommand CreateInsertCommand(IContext context, ISqlDataAccessService dataAccess, ITableData metaTable, int nTransNo)
		{
			SqlCommandInfo sqlCommandInfo = GetSqlCommandInfo(metaTable);
			SqlCommand insert;
			int offsetLastModifiedVersion;
			if ((insert = sqlCommandInfo.Insert) == null)
			{
				CommandBuilder commandBuilder = new CommandBuilder(dataAccess, metaTable);
				SqlCommand cmd = commandBuilder.CreateInsertCommand();
				// The ordinal of the LastModifiedVersion field, or -1 when the table has no such
				// field, which ChangeParam then skips.
				offsetLastModifiedVersion = metaTable["LastModifiedVersion"]?.Ordinal ?? (-1);
				sqlCommandInfo.OffsetLastModifiedVersion = offsetLastModifiedVersion;
				// If another thread published first, its command is used and the one built here is
				// dropped.
				insert = sqlCommandInfo.GetOrAddInsert(cmd);
			}
			else
			{
				offsetLastModifiedVersion = sqlCommandInfo.OffsetLastModifiedVersion;
			}
			// Parameters are replaced on the clone only; offset 0 places MdtId, WJ and TransNo at
			// the start of its parameter list.
			SqlCommand sqlCommand = insert.Clone();
			sqlCommand.ChangeParam(context, dataAccess, metaTable, nTransNo, 0, offsetLastModifiedVersion);
			return sqlCommand;
		}

		public SqlCommand CreateUpdateCommand(IContext context, ISqlDataAccessService dataAccess, ITableData metaTable, int nTransNo)
		{
			SqlCommandInfo sqlCommandInfo = GetSqlCommandInfo(metaTable);
			SqlCommand update;
			int offsetParamUpd;
			int offsetLastModifiedVersion;
			if ((update = sqlCommandInfo.Update) == null)
			{
				CommandBuilder commandBuilder = new CommandBuilder(dataAccess, metaTable);
				SqlCommand cmd = commandBuilder.CreateUpdateCommand();
				offsetLastModifiedVersion = metaTable["LastModifiedVersion"]?.Ordinal ?? (-1);
				offsetParamUpd = commandBuilder.OffsetParamUpd;
				sqlCommandInfo.OffsetParamUpd = offsetParamUpd;
				sqlCommandInfo.OffsetLastModifiedVersion = offsetLastModifiedVersion;
				update = sqlCommandInfo.GetOrAddUpdate(cmd);
			}
			else
			{
				offsetParamUpd = sqlCommandInfo.OffsetParamUpd;
				offsetLastModifiedVersion = sqlCommandInfo.OffsetLastModifiedVersion;
			}
			SqlCommand sqlCommand = update.Clone();
			// On a versioned table without STP4 writing, the update command has a leading block of
			// delete-style parameters (@_b, @_w, @_d) at index 0, filled here. The insert-style
			// block follows at the OffsetParamUpd that CommandBuilder reported.
			if (!metaTable.UseSTP4Writing && metaTable.HasVersion)
			{
				sqlCommand.ChangeParamDel(context, dataAccess, metaTable, nTransNo, 0);
			}
			sqlCommand.ChangeParam(context, dataAccess, metaTable, nTransNo, offsetParamUpd, offsetLastModifiedVersion);
			return sqlCommand;
		}

		public SqlCommand CreateDeleteCommand(IContext context, ISqlDataAccessService dataAccess, ITableData metaTable, int nTransNo)
		{
			SqlCommandInfo sqlCommandInfo = GetSqlCommandInfo(metaTable);
			SqlCommand delete;
			if ((delete = sqlCommandInfo.Delete) == null)
			{
				CommandBuilder commandBuilder = new CommandBuilder(dataAccess, metaTable);
				SqlCommand cmd = commandBuilder.CreateDeleteCommand();
				delete = sqlCommandInfo.GetOrAddDelete(cmd);
			}
			SqlCommand sqlCommand = delete.Clone();
			// With STP4 writing the insert-style names are used, with no LastModifiedVersion (-1);
			// otherwise the delete-style names are used.
			if (metaTable.UseSTP4Writing)
			{
				sqlCommand.ChangeParam(context, dataAccess, metaTable, nTransNo, 0, -1);
			}
			else
			{
				sqlCommand.ChangeParamDel(context, dataAccess, metaTable, nTransNo, 0);
			}
			return sqlCommand;
		}

		public SqlCommand CreateBulkUpdateCommand(IContext context, ISqlDataAccessService dataAccess, ITableData metaTable, int nTransNo)
		{
			SqlCommandInfo sqlCommandInfo = GetSqlCommandInfo(metaTable);
			SqlCommand bulkUpdate;
			int offsetLastModifiedVersion;
			if ((bulkUpdate = sqlCommandInfo.BulkUpdate) == null)
			{
				CommandBuilder commandBuilder = new CommandBuilder(dataAccess, metaTable);
				SqlCommand cmd = commandBuilder.CreateBulkUpdateCommand();
				offsetLastModifiedVersion = metaTable["LastModifiedVersion"]?.Ordinal ?? (-1);
				sqlCommandInfo.OffsetLastModifiedVersion = offsetLastModifiedVersion;
				bulkUpdate = sqlCommandInfo.GetOrAddBulkUpdate(cmd);
			}
			else
			{
				offsetLastModifiedVersion = sqlCommandInfo.OffsetLastModifiedVersion;
			}
			// Same pattern as CreateInsertCommand, applied to the bulk update prototype.
			SqlCommand sqlCommand = bulkUpdate.Clone();
			sqlCommand.ChangeParam(context, dataAccess, metaTable, nTransNo, 0, offsetLastModifiedVersion);
			return sqlCommand;
		}
	}
}
