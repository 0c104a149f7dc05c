using System;
using System.Security.Cryptography;
using Torderel.ConfigDB.Interfaces;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
using Torderel.Irw.BusinessComponents.Telemodul.Common.Interface;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business
{
    /// <summary>
    /// Loads and renews the key and IV of the TM administration (table TmVerwaltung_PW, one row per LfdNr).
    /// Without a database (file mode) the key is the program's default key; in database mode the row of
    /// the LfdNr holds it, and while there is none the default key stands.
    /// </summary>
    [Service(typeof(ITmVerwaltungPwService), AddOnDemand = true)]
    public class TmVerwaltungPwService : ITmVerwaltungPwService
    {
        #region Members
        private readonly WorkItem workItem;
        #endregion Members

        /// <summary>
        /// Initializes a new instance of the <see cref="TmVerwaltungPwService"/> class.
        /// </summary>
        /// <param name="workItem">The work item whose data access and statement services are used on each call.</param>
        public TmVerwaltungPwService([ServiceDependency] WorkItem workItem)
        {
            this.workItem = workItem;
        }

        #region ITmVerwaltungPwService Members

        /// <summary>
        /// Returns the stored key of param.LfdNr, or the default key when there is no database or no row.
        /// </summary>
        public ServiceResultValueBase<TmVerwaltungPw> GetVerwaltungPw(Context context, TmVerwaltungPwParams param)
        {
            Guard.ArgumentNotNull(context, "context");
            Guard.ArgumentNotNull(param, "param");
            TmVerwaltungPw result = new OptionenProxyUserSettings().TmVerwaltungPw;
            result.LfdNr = param.LfdNr;
            if (param.HasDatabase)
            {
                ITmVerwaltung_PWList rows = Read(context, param.LfdNr);
                if (rows.Count > 0)
                {
                    result.RijndaelManagedKey = (byte[])rows[0].RijndaelManagedKey;
                    result.RijndaelManagedIV = (byte[])rows[0].RijndaelManagedIV;
                }
            }
            return new ServiceResultValueBase<TmVerwaltungPw>(result);
        }

        /// <summary>
        /// Makes a new random key and IV for param.LfdNr and, in database mode, stores them in its row
        /// (updating the row that exists, else adding it).
        /// </summary>
        public ServiceResultValueBase<TmVerwaltungPw> NewVerwaltungPw(Context context, TmVerwaltungPwParams param)
        {
            Guard.ArgumentNotNull(context, "context");
            Guard.ArgumentNotNull(param, "param");
            TmVerwaltungPw result = new TmVerwaltungPw();
            result.LfdNr = param.LfdNr;
            using (RijndaelManaged rijndael = new RijndaelManaged())
            {
                rijndael.GenerateKey();
                rijndael.GenerateIV();
                result.RijndaelManagedKey = rijndael.Key;
                result.RijndaelManagedIV = rijndael.IV;
            }
            if (param.HasDatabase)
            {
                ITmVerwaltung_PWList rows = Read(context, param.LfdNr);
                ITmVerwaltung_PW row = rows.Count > 0 ? rows[0] : (ITmVerwaltung_PW)rows.AddNew();
                row.LfdNr = param.LfdNr;
                row.RijndaelManagedKey = result.RijndaelManagedKey;
                row.RijndaelManagedIV = result.RijndaelManagedIV;
                this.workItem.Services.Get<IDataAccessService>(true).Write(context, rows);
            }
            return new ServiceResultValueBase<TmVerwaltungPw>(result);
        }

        #endregion

        /// <summary>
        /// Reads the live row (DelVersion = Int32.MaxValue) of the LfdNr.
        /// </summary>
        private ITmVerwaltung_PWList Read(Context context, int lfdNr)
        {
            IExtendedSqlStatementService statementService = this.workItem.Services.Get<IExtendedSqlStatementService>(true);
            IExtendedSelectStatement statement = statementService.CreateCompleteExtendedSelectStatement(context.DatabaseInfo, TmVerwaltung_PWConstants.TypeName);
            statement.Where.And.Compare(context.DatabaseInfo, TmVerwaltung_PWConstants.TypeName, DataConstants.DelVersion, Int32.MaxValue, CompareType.Equal);
            statement.Where.And.Compare(context.DatabaseInfo, TmVerwaltung_PWConstants.TypeName, TmVerwaltung_PWConstants.Properties.LfdNr, lfdNr, CompareType.Equal);
            using (TimeoutCancelManager readManager = TimeoutCancelManager.Infinite)
            {
                return this.workItem.Services.Get<IDataAccessService>(true).ReadSmartList<ITmVerwaltung_PWList>(context.DatabaseInfo, statement, readManager);
            }
        }
    }
}
