/*
 * Builds the extended select statements used to read lists. A type name is resolved from the list
 * type T. A base statement is then either generated complete for that type or taken from the
 * caller's SqlInfo, its select list is narrowed when asked, and the caller's filter is ANDed in.
 * CreateStatement then adds context and version conditions through a context adder obtained from
 * the statement service. Each step runs inside a TraceScope whose state bits record the branch
 * taken, and whose Done is reached only when the step completes without throwing.
 */
using System;
using System.Collections.Generic;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;

namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
	internal class DataAccessServiceStatementCreator
	{
		private readonly ISpecificImplementationManager specificImplementationManager;

		private readonly IExtendedTypeCatalogService extendedTypeCatalogService;

		private readonly IExtendedSqlStatementService statementService;

		public DataAccessServiceStatementCreator(ISpecificImplementationManager specificImplementationManager, IExtendedTypeCatalogService extendedTypeCatalogService, IExtendedSqlStatementService statementService)
		{
			this.specificImplementationManager = specificImplementationManager;
			this.extendedTypeCatalogService = extendedTypeCatalogService;
			this.statementService = statementService;
		}

		/// <summary>
		/// Generic entry point: derives the type name from T and the list type, then delegates to
		/// the overload that takes the name.
		/// </summary>
		public IExtendedSelectStatement CreateStatementWithoutVersion<T>(IDatabaseInfo dbInfo, ReadParam readParam) where T : IBaseList
		{
			string typeName = GetTypeName<T>(readParam);
			return CreateStatementWithoutVersion(dbInfo, readParam, typeName);
		}

		public IExtendedSelectStatement CreateStatementWithoutVersion(IDatabaseInfo dbInfo, ReadParam readParam, string typeName)
		{
			IExtendedSelectStatement extendedSelectStatement;
			using (TraceScope sc = new TraceScope(DataAccessOPCodes.StatementCreator.CreateStatement, typeName))
			{
				IExtendedSelectStatement statement;
				// With no caller statement, the complete statement for typeName is generated
				// first. The select list is narrowed only when SelectFields has entries; null or
				// empty keeps every generated field.
				if (readParam.SqlInfo.Statement == null)
				{
					sc.SetStateBitOn(0);
					statement = this.statementService.CreateCompleteExtendedSelectStatement(dbInfo, typeName);
					sc.SetIntVal0(statement.SelectFields.Count);
					sc.SetIntVal1(statement.SortFields.Count);
					if (readParam.SqlInfo.SelectFields != null && readParam.SqlInfo.SelectFields.Count > 0)
					{
						switch (readParam.ListInfo.ListType)
						{
						case ListType.DataObjectList:
						{
							sc.SetStateBitOn(1);
							// DataObjectList keeps exactly the requested ordinals, in the order
							// SelectFields lists them; for example {5, 2} yields two fields,
							// ordinal 5 then ordinal 2.
							statement.SelectFields.Clear();
							foreach (int ordinal in readParam.SqlInfo.SelectFields)
							{
								IForSelect item = this.statementService.CreateExtendedField(dbInfo, typeName, ordinal);
								statement.SelectFields.Add(item);
							}
							sc.SetIntVal3(statement.SelectFields.Count);
							break;
						}
						case ListType.SmartList:
						{
							sc.SetStateBitOn(2);
							IMetaDataSpecificService metaDataSpecificService = this.specificImplementationManager.GetInstance(new SpecificImplementationIdentifier(dbInfo.SpecificServiceComponentName, typeof(IMetaDataSpecificService))) as IMetaDataSpecificService;
							ITableData tableData = metaDataSpecificService.Table(typeName);
							// SmartList keeps one field per table field, in table order, so
							// positions stay fixed: requested ordinals get real fields and all
							// others get default-value fields. For example, fields 0, 1 and 2 with
							// SelectFields {2} give default, default, real.
							statement.SelectFields.Clear();
							foreach (IFieldData field in tableData.Fields)
							{
								if (readParam.SqlInfo.SelectFields.Contains(field.Ordinal))
								{
									IForSelect item = this.statementService.CreateExtendedField(dbInfo, typeName, field.Ordinal);
									statement.SelectFields.Add(item);
								}
								else
								{
									statement.SelectFields.Add(this.statementService.CreateDefaultValueField(field));
								}
							}
							sc.SetIntVal3(statement.SelectFields.Count);
							break;
						}
						default:
							throw new InvalidOperationException("Unsupported ListType " + readParam.ListInfo.ListType);
						}
					}
				}
				else
				{
					sc.SetStateBitOn(3);
					// A caller statement that is already extended is used as is, so the filter
					// below is added to the caller's own object, unless
					// OriginalStatementMustnotbeChanged asks for a clone. Any other statement kind
					// is converted by the statement service.
					if (readParam.SqlInfo.Statement is IExtendedSelectStatement givenStatement)
					{
						if (readParam.SqlInfo.OriginalStatementMustnotbeChanged)
						{
							statement = givenStatement.Clone();
						}
						else
						{
							statement = givenStatement;
						}
					}
					else
					{
						sc.SetStateBitOn(4);
						statement = this.statementService.CreateExtendedSelectStatement(readParam.SqlInfo.Statement);
					}
					sc.SetIntVal0(statement.SelectFields.Count);
					sc.SetIntVal1(statement.SortFields.Count);
				}
				// A null or empty filter adds no condition; otherwise a clone of the filter joins
				// the AND list of the WHERE clause.
				if (readParam.SqlInfo.Filter != null && readParam.SqlInfo.Filter.Count > 0)
				{
					statement.Where.And.Add(readParam.SqlInfo.Filter.Clone());
				}
				sc.Done();
				extendedSelectStatement = statement;
			}
			return extendedSelectStatement;
		}

		public IExtendedSelectStatement CreateStatement<T>(IContext context, ReadParam readParam, DataAccessVersionInfo versionInfo) where T : IBaseList
		{
			string typeName = GetTypeName<T>(readParam);
			return CreateStatement(context, readParam, versionInfo, typeName);
		}

		public IExtendedSelectStatement CreateStatement<T>(IContext context, ReadParam readParam, DataAccessVersionInfo versionInfo, bool statementParam) where T : IBaseList
		{
			string typeName = GetTypeName<T>(readParam);
			return CreateStatement(context, readParam, versionInfo, typeName, statementParam);
		}

		public IExtendedSelectStatement CreateStatement(IContext context, ReadParam readParam, DataAccessVersionInfo versionInfo, string typeName, bool statementParam)
		{
			IExtendedSelectStatement extendedSelectStatement = CreateStatementWithoutVersion(context.DatabaseInfo, readParam, typeName);
			AddContextInfoToStatement(extendedSelectStatement, context as Context, versionInfo);
			return extendedSelectStatement;
		}

		public IExtendedSelectStatement CreateStatement(IContext context, ReadParam readParam, DataAccessVersionInfo versionInfo, string typeName)
		{
			return CreateStatement(context, readParam, versionInfo, typeName, statementParam: true);
		}

		/// <summary>
		/// Takes only the database info, so no context or version conditions are added; the result
		/// equals that of CreateStatementWithoutVersion.
		/// </summary>
		internal IExtendedSelectStatement CreateStatement(IDatabaseInfo dbInfo, ReadParam readParam, DataAccessVersionInfo versionInfo, string typeName)
		{
			return CreateStatementWithoutVersion(dbInfo, readParam, typeName);
		}

		/// <summary>
		/// Collects the adder inputs in one dictionary and passes it to the adder in a single call.
		/// The dictionary always holds the context and an Ordnungsbegriff entry with a null value,
		/// then one key chosen by the version type, then Kost.
		/// </summary>
		public void AddContextInfoToStatement(IExtendedSelectStatement refStatement, Context context, DataAccessVersionInfo versionInfo)
		{
			using (TraceScope sc = new TraceScope(DataAccessOPCodes.StatementCreator.AddContextInfo, Torderel.Irw.SystemComponents.Data.Interface.Traceable.GetObjectId(refStatement)))
			{
				IContextAdder contextAdder = this.statementService.CreateContextAdder();
				Dictionary<ContextAdderInfoType, object> dictionary = new Dictionary<ContextAdderInfoType, object>
				{
					{
						ContextAdderInfoType.Context,
						context
					},
					{
						ContextAdderInfoType.Ordnungsbegriff,
						null
					}
				};
				// Current passes a null value under CurrentVersion; Older, DeltaDeleted and
				// DeltaInserted pass VersionValue under OldVersion, DeletedVersion and
				// JointVersion. Any other version type throws before the statement is touched.
				switch (versionInfo.VersionType)
				{
				case VersionType.Current:
					sc.SetStateBitOn(0);
					dictionary.Add(ContextAdderInfoType.CurrentVersion, null);
					break;
				case VersionType.Older:
					sc.SetStateBitOn(1);
					dictionary.Add(ContextAdderInfoType.OldVersion, versionInfo.VersionValue);
					break;
				case VersionType.DeltaDeleted:
					sc.SetStateBitOn(2);
					dictionary.Add(ContextAdderInfoType.DeletedVersion, versionInfo.VersionValue);
					break;
				case VersionType.DeltaInserted:
					sc.SetStateBitOn(3);
					dictionary.Add(ContextAdderInfoType.JointVersion, versionInfo.VersionValue);
					break;
				default:
					throw new NotImplementedException();
				}
				// The cost system of the context is always added, for every version type.
				dictionary.Add(ContextAdderInfoType.Kost, null);
				contextAdder.AddInternInfoToStatement(refStatement, dictionary);
				sc.Done();
			}
		}

		/// <summary>
		/// Resolves the name the statement service uses for T: the mapped object name for
		/// DataObjectList, or the TypeName of a SmartList instance for SmartList. Any other list
		/// type throws.
		/// </summary>
		private string GetTypeName<T>(ReadParam readParam) where T : IBaseList
		{
			string result;
			using (TraceScope sc = new TraceScope(DataAccessOPCodes.StatementCreator.GetTypeName))
			{
				string typeName;
				switch (readParam.ListInfo.ListType)
				{
				case ListType.DataObjectList:
					sc.SetStateBitOn(0);
					typeName = BaseListHelper.GetMappedObjectName<T>();
					break;
				case ListType.SmartList:
				{
					sc.SetStateBitOn(1);
					// The factory is tried first. When it yields null, an instance is created from
					// the type catalog by T's smart-list key, and when that is also null the
					// exception names the key.
					T list = SmartDataObjectListFactory.Create<T>();
					if (object.Equals(list, null))
					{
						string smartListTypeCatalogKey = BaseListHelper.GetSmartListTypeCatalogKey<T>();
						list = (T)(object)this.extendedTypeCatalogService.CreateInstance(smartListTypeCatalogKey, null);
						if (object.Equals(list, null))
						{
							throw new SmartListNotInTypeCatalogException("The " + smartListTypeCatalogKey + " SmartList is not in the TypeCatalog. Add the generated " + smartListTypeCatalogKey + "SmartObject.cs and " + smartListTypeCatalogKey + "SmartList.cs to the interface-project and refresh the TypeCatalog!");
						}
					}
					typeName = list.TypeName;
					break;
				}
				default:
					throw new InvalidOperationException("Unsupported ListType " + readParam.ListInfo.ListType);
				}
				sc.SetText(typeName);
				sc.Done();
				result = typeName;
			}
			return result;
		}
	}
}
