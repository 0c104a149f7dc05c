/*
 * Extension helpers that overwrite, by position, the context-dependent parameters of an already
 * built SqlCommand, and decide from table metadata which of those parameters exist. ChangeParam
 * and ChangeParamDel both expect the MdtId, WJ and TransNo parameters to sit next to each other
 * from the given offset, in that order, each present only when its flag or NeedsTransNo holds.
 */
using System.Data;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;
using SqlCommand = System.Data.SqlClient.SqlCommand;
namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
	internal static class CommandBuilderHelper
	{
		/// <summary>
		/// A WjBegin of -1 means the WJ value is taken from the row's own WJ field instead of from
		/// the context.
		/// </summary>
		internal static bool IgnoreContextWj(this IContext context)
		{
			return context.WjBegin == -1;
		}

		/// <summary>
		/// Example: offset 3 with all three flags true writes indexes 3, 4 and 5, and with HasMdtId
		/// false WJ moves to 3 and TransNo to 4. LastModifiedVersion is not counted from paramIndex
		/// but placed at offset plus its column ordinal (3 + 7 = 10), and it also receives
		/// nTransNo; a value of -1 or 0 leaves it untouched.
		/// </summary>
		internal static void ChangeParam(this SqlCommand cmd, IContext context, ISqlDataAccessService dataAccess, ITableData tableData, int nTransNo, int offset, int offsetLastModifiedVersion)
		{
			int paramIndex = offset;
			if (tableData.HasMdtId)
			{
				cmd.Parameters[paramIndex] = dataAccess.CreateParameter("@MdtId", context.MdtId);
				paramIndex++;
			}
			if (tableData.HasWJ)
			{
				cmd.Parameters[paramIndex] = IgnoreContextWj(context) ? dataAccess.CreateParameter("@WJ", tableData["WJ"]) : dataAccess.CreateParameter("@WJ", context.WjBegin);
				paramIndex++;
			}
			if (NeedsTransNo(tableData))
			{
				cmd.Parameters[paramIndex] = dataAccess.CreateParameter("@TransNo", nTransNo);
			}
			if (offsetLastModifiedVersion > 0)
			{
				cmd.Parameters[offsetLastModifiedVersion + offset] = dataAccess.CreateParameter("@LastModifiedVersion", nTransNo);
			}
		}

		internal static void ChangeParamDel(this SqlCommand cmd, IContext context, ISqlDataAccessService dataAccess, ITableData tableData, int nTransNo, int offset)
		{
			int paramIndex = offset;
			if (tableData.HasMdtId)
			{
				cmd.Parameters[paramIndex] = dataAccess.CreateParameter("@_b", context.MdtId);
				paramIndex++;
			}
			if (tableData.HasWJ)
			{
				// Unlike ChangeParam, the row-sourced WJ here is requested with
				// DataRowVersion.Original.
				cmd.Parameters[paramIndex] = IgnoreContextWj(context) ? dataAccess.CreateParameter("@_w", tableData["WJ"], ParameterDirection.Input, DataRowVersion.Original) : dataAccess.CreateParameter("@_w", context.WjBegin);
				paramIndex++;
			}
			if (NeedsTransNo(tableData))
			{
				cmd.Parameters[paramIndex] = dataAccess.CreateParameter("@_d", nTransNo);
			}
		}

		/// <summary>
		/// True when the table has a version, or when ProjectPrefix equals "kor" and UseSTP4Writing
		/// is set.
		/// </summary>
		internal static bool NeedsTransNo(this ITableData tableData)
		{
			if (!tableData.HasVersion && (!string.Equals(tableData.ProjectPrefix, "kor") || !tableData.UseSTP4Writing))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// True unless UseSTP4Writing is set and ProjectPrefix equals "kor" at the same time.
		/// </summary>
		internal static bool NeedsTransNoRead(this ITableData tableData)
		{
			if (!tableData.UseSTP4Writing || !string.Equals(tableData.ProjectPrefix, "kor"))
			{
				return true;
			}
			return false;
		}

		internal static bool ShouldUpdateViaDelIns(this ITableData tableData)
		{
			return string.Equals(tableData.ProjectPrefix, "kor");
		}

		internal static bool UseTCS(this ITableData tableData)
		{
			switch (tableData.FileId)
			{
			case 2230:
			case 2242:
			case 2296:
				return true;
			default:
				return false;
			}
		}
	}
}
