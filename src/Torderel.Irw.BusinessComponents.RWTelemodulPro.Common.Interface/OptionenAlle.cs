/*
 * Gathers the program's option groups in one object and moves them to and from
 * ITmProgrammEinstellungenService, which is injected through the constructor. Each group lives in
 * two stores: ".Eor" sections under "KanzleiRWT", written through the *EorSettings subclasses, and
 * ".Prg" sections under "UserRWT", written through the base settings classes. The Eor and Prg
 * loaders replace the held groups from one store, while LoadMixEinstellungen reads both stores and
 * merges them into the held groups through each group's Mix. Setters keep a clone of their
 * argument and getters return the held instance. OptionenRunAsService feeds every read, so it must
 * be set before loading.
 */
using System;
using System.Collections.ObjectModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.ServiceModel;
using Torderel.Irw.Application.RWTelemodulPro.Launcher;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
    public class OptionenAlle
    {
        /// <summary>
        /// The object builder uses this constructor and supplies the settings service. Guard
        /// rejects a null service at once, so every later load and save can use the field without
        /// checking it.
        /// </summary>
        [InjectionConstructor]
        public OptionenAlle([ServiceDependency] ITmProgrammEinstellungenService programmEinstellungenService)
        {
            Guard.ArgumentNotNull(programmEinstellungenService, "programmEinstellungenService");
            this.programmEinstellungenService = programmEinstellungenService;
        }

        /// <summary>
        /// Values of OptionenVerfahren.RadioUebermittlungsVerfahrenNeu.
        /// </summary>
        public enum OptionenVerfahrenRadioUebermittlungsVerfahren
        {
            /// <summary>Direct transfer to the tax office with authentication (validate and send).</summary>
            DirektUebermittlung = 2,
        }

        /// <summary>
        /// Holds the store behind every read and write in this class. It is assigned only in the
        /// constructor.
        /// </summary>
        private ITmProgrammEinstellungenService programmEinstellungenService;
        
        #region Datenmember

        /// <summary>
        /// Optionen Allgemein des Anwendungsanwenders
        /// </summary>
        private OptionenAllgemeinUserSettings optionenAllgemein = new OptionenAllgemeinUserSettings();

        /// <summary>
        /// Optionen Ausgabe des Anwendungsanwenders
        /// </summary>
        private OptionenAusgabeUserSettings optionenAusgabe = new OptionenAusgabeUserSettings();

        /// <summary>
        /// Optionen Berater des Anwendungsanwenders
        /// </summary>
        private OptionenBeraterUserSettings optionenBerater = new OptionenBeraterUserSettings();

        /// <summary>
        /// Holds the client-level options. No load or save method in this class reads or writes
        /// this group, so it keeps its initial instance unless the OptionenMandant setter replaces
        /// it.
        /// </summary>
        private OptionenMandantUserSettings optionenMandant = new OptionenMandantUserSettings();

        /// <summary>
        /// Optionen Pfade des Anwendungsanwenders
        /// </summary>
        private OptionenPfadeUserSettings optionenPfade = new OptionenPfadeUserSettings();

        /// <summary>
        /// Optionen Proxy des Anwendungsanwenders
        /// </summary>
        private OptionenProxyUserSettings optionenProxy = new OptionenProxyUserSettings();

        /// <summary>
        /// Optionen Uebermittler des Anwendungsanwenders
        /// </summary>
        private OptionenUebermittlerUserSettings optionenUebermittler = new OptionenUebermittlerUserSettings();

        /// <summary>
        /// Like optionenMandant, this group is outside every load and save method here and changes
        /// only through its setter.
        /// </summary>
        private OptionenUnternehmerUserSettings optionenUnternehmer = new OptionenUnternehmerUserSettings();

        /// <summary>
        /// Holds the procedure options. They are loaded and saved with the other groups, and after
        /// an Eor read they also pass through NoUebergreifendeVorbelegung.
        /// </summary>
        private OptionenVerfahrenUserSettings optionenVerfahren = new OptionenVerfahrenUserSettings();

        /// <summary>
        /// This flag belongs to no store. It is passed as the last argument of every
        /// GetUserSettings call, but it is never handed to PutUserSettings.
        /// </summary>
        private bool optionenRunAsService;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets Optionen Allgemein des Anwendungsanwenders
        /// </summary>
        public OptionenAllgemeinUserSettings OptionenAllgemein
        {
            // Returns the held instance, not a copy. The loaders rely on this when they set
            // TmEnvironmentService through the getter, because the change then lands in this
            // object's state.
            get
            {
                return optionenAllgemein;
            }

            // A null value is ignored and the previous group stays. Any other value is stored as a
            // clone, so later edits to the caller's object do not reach this one; the stored type
            // is whatever that group's Clone returns.
            set
            {
                if (value != null)
                {
                    this.optionenAllgemein = (OptionenAllgemeinUserSettings)((ICloneable)value).Clone();
                }
            }
        }

        /// <summary>
        /// Gets or sets Optionen Ausgabe des Anwendungsanwenders
        /// </summary>
        public OptionenAusgabeUserSettings OptionenAusgabe
        {
            get
            {
                return optionenAusgabe;
            }

            // OptionenAusgabeUserSettings.Clone always builds a plain OptionenAusgabeUserSettings.
            // An OptionenAusgabeEorSettings passed in is therefore stored as the base type, and
            // its IsDirty comes back true.
            set
            {
                if (value != null)
                {
                    this.optionenAusgabe = (OptionenAusgabeUserSettings)((ICloneable)value).Clone();
                }
            }
        }

        /// <summary>
        /// Gets or sets Optionen Berater des Anwendungsanwenders
        /// </summary>
        public OptionenBeraterUserSettings OptionenBerater
        {
            get
            {
                return optionenBerater;
            }

            // Follows the same rule as the other group setters: null is skipped, and any other
            // value is stored as a clone.
            set
            {
                if (value != null)
                {
                    this.optionenBerater = (OptionenBeraterUserSettings)((ICloneable)value).Clone();
                }
            }
        }
        
        public OptionenMandantUserSettings OptionenMandant
        {
            get
            {
                return optionenMandant;
            }

            // This setter is the only way the client group changes, since no loader assigns it.
            set
            {
                if (value != null)
                {
                    this.optionenMandant = (OptionenMandantUserSettings)((ICloneable)value).Clone();
                }
            }
        }

        /// <summary>
        /// Gets or sets Optionen Pfade des Anwendungsanwenders
        /// </summary>
        public OptionenPfadeUserSettings OptionenPfade
        {
            get
            {
                return optionenPfade;
            }

            // Follows the same rule as the other group setters: null is skipped, and any other
            // value is stored as a clone.
            set
            {
                if (value != null)
                {
                    this.optionenPfade = (OptionenPfadeUserSettings)((ICloneable)value).Clone();
                }
            }
        }

        /// <summary>
        /// Gets or sets Optionen Proxy des Anwendungsanwenders
        /// </summary>
        public OptionenProxyUserSettings OptionenProxy
        {
            get
            {
                return optionenProxy;
            }

            // Follows the same rule as the other group setters: null is skipped, and any other
            // value is stored as a clone.
            set
            {
                if (value != null)
                {
                    this.optionenProxy = (OptionenProxyUserSettings)((ICloneable)value).Clone();
                }
            }
        }

        /// <summary>
        /// Gets or sets Optionen Uebermittler des Anwendungsanwenders
        /// </summary>
        public OptionenUebermittlerUserSettings OptionenUebermittler
        {
            get
            {
                return optionenUebermittler;
            }

            // Follows the same rule as the other group setters: null is skipped, and any other
            // value is stored as a clone.
            set
            {
                if (value != null)
                {
                    this.optionenUebermittler = (OptionenUebermittlerUserSettings)((ICloneable)value).Clone();
                }
            }
        }

        public OptionenUnternehmerUserSettings OptionenUnternehmer
        {
            get
            {
                return optionenUnternehmer;
            }

            // This setter is the only way the company group changes, since no loader assigns it.
            set
            {
                if (value != null)
                {
                    this.optionenUnternehmer = (OptionenUnternehmerUserSettings)((ICloneable)value).Clone();
                }
            }
        }

        public OptionenVerfahrenUserSettings OptionenVerfahren
        {
            get
            {
                return optionenVerfahren;
            }

            // Follows the same rule as the other group setters: null is skipped, and any other
            // value is stored as a clone.
            set
            {
                if (value != null)
                {
                    this.optionenVerfahren = (OptionenVerfahrenUserSettings)((ICloneable)value).Clone();
                }
            }
        }

        public bool OptionenRunAsService
        {
            get
            {
                return optionenRunAsService;
            }

            // The value is stored as given. It takes effect only on the next Load call, because
            // each Get call reads it at call time.
            set
            {
                optionenRunAsService = value;
            }
        }

        #endregion

        #region Methoden

        /// <summary>
        /// Reads seven groups from their ".Eor" sections under "KanzleiRWT" and replaces each held
        /// group with a clone through its setter. OptionenMandant and OptionenUnternehmer are left
        /// untouched. Each follow-up call goes through the getter, so it works on the stored clone
        /// rather than on the object the service returned.
        /// </summary>
        public void LoadEorEinstellungen(ITmEnvironmentService tmEnvironmentService)
        {
            // One empty collection is created per load and passed to every read, so all reads in
            // this call share it. This method does not look at its contents afterwards.
            Collection<IRegisterkarte> collectionOptions = new Collection<IRegisterkarte>();
            OptionenAllgemein = programmEinstellungenService.GetUserSettings<OptionenAllgemeinEorSettings>(collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAllgemeinUserSettings.Eor", "KanzleiRWT", OptionenRunAsService);
            // This is assigned after the setter has run, so it is set on the clone held in the
            // field.
            OptionenAllgemein.TmEnvironmentService = tmEnvironmentService;
            OptionenVerfahren = programmEinstellungenService.GetUserSettings<OptionenVerfahrenEorSettings>(collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenVerfahrenUserSettings.Eor", "KanzleiRWT", OptionenRunAsService);
            // NoUebergreifendeVorbelegung runs only on the Eor path. LoadPrgEinstellungen leaves
            // the Prg groups as they were read.
            OptionenVerfahren.NoUebergreifendeVorbelegung();
            OptionenPfade = programmEinstellungenService.GetUserSettings<OptionenPfadeEorSettings>(collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenPfadeUserSettings.Eor", "KanzleiRWT", OptionenRunAsService);
            OptionenPfade.TmEnvironmentService = tmEnvironmentService;
            // Runs after TmEnvironmentService has been set and before NoUebergreifendeVorbelegung,
            // which is the same order LoadMixEinstellungen uses for the Eor paths.
            OptionenPfade.GetPfadeDefault();
            OptionenPfade.NoUebergreifendeVorbelegung();
            // Proxy is the only Eor group in this method that gets no follow-up call after being
            // read.
            OptionenProxy = programmEinstellungenService.GetUserSettings<OptionenProxyEorSettings>(collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenProxyUserSettings.Eor", "KanzleiRWT", OptionenRunAsService);
            OptionenAusgabe = programmEinstellungenService.GetUserSettings<OptionenAusgabeEorSettings>(collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAusgabeUserSettings.Eor", "KanzleiRWT", OptionenRunAsService);
            // For the output group this clears the three cross-default flags, turns a protocol
            // choice of 3 into 0 and turns a copy count of 0 into 1. For example, Elster 3 with
            // copies 0 becomes Elster 0 with copies 1, so the Eor values no longer carry the
            // marker 3 that Mix resolves against them.
            OptionenAusgabe.NoUebergreifendeVorbelegung();
            OptionenBerater = programmEinstellungenService.GetUserSettings<OptionenBeraterEorSettings>(collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenBeraterUserSettings.Eor", "KanzleiRWT", OptionenRunAsService);
            OptionenBerater.NoUebergreifendeVorbelegung();
            OptionenUebermittler = programmEinstellungenService.GetUserSettings<OptionenUebermittlerEorSettings>(collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenUebermittlerUserSettings.Eor", "KanzleiRWT", OptionenRunAsService);
            OptionenUebermittler.NoUebergreifendeVorbelegung();
        }

        /// <summary>
        /// Follows the same sequence as LoadEorEinstellungen, but reads from the ".Prg" sections
        /// under "UserRWT" using the base settings types. It makes no NoUebergreifendeVorbelegung
        /// call, so user-level markers such as a protocol choice of 3 stay in place for Mix to
        /// resolve.
        /// </summary>
        public void LoadPrgEinstellungen(ITmEnvironmentService tmEnvironmentService)
        {
            Collection<IRegisterkarte> collectionOptions = new Collection<IRegisterkarte>();
            OptionenAllgemein = programmEinstellungenService.GetUserSettings<OptionenAllgemeinUserSettings>(collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAllgemeinUserSettings.Prg", "UserRWT", OptionenRunAsService);
            OptionenAllgemein.TmEnvironmentService = tmEnvironmentService;
            OptionenVerfahren = programmEinstellungenService.GetUserSettings<OptionenVerfahrenUserSettings>(collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenVerfahrenUserSettings.Prg", "UserRWT", OptionenRunAsService);
            // The paths group still gets the environment service and GetPfadeDefault here, exactly
            // as on the Eor path.
            OptionenPfade = programmEinstellungenService.GetUserSettings<OptionenPfadeUserSettings>(collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenPfadeUserSettings.Prg", "UserRWT", OptionenRunAsService);
            OptionenPfade.TmEnvironmentService = tmEnvironmentService;
            OptionenPfade.GetPfadeDefault();
            OptionenProxy = programmEinstellungenService.GetUserSettings<OptionenProxyUserSettings>(collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenProxyUserSettings.Prg", "UserRWT", OptionenRunAsService);
            OptionenAusgabe = programmEinstellungenService.GetUserSettings<OptionenAusgabeUserSettings>(collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAusgabeUserSettings.Prg", "UserRWT", OptionenRunAsService);
            OptionenBerater = programmEinstellungenService.GetUserSettings<OptionenBeraterUserSettings>(collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenBeraterUserSettings.Prg", "UserRWT", OptionenRunAsService);
            OptionenUebermittler = programmEinstellungenService.GetUserSettings<OptionenUebermittlerUserSettings>(collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenUebermittlerUserSettings.Prg", "UserRWT", OptionenRunAsService);
        }

        /// <summary>
        /// Wraps each of the seven held groups in its Eor subclass before writing, so
        /// PutUserSettings receives the Eor type for the ".Eor" sections. The caller's collection
        /// is passed through unchanged to every write. For the output group, the copy constructor
        /// assigns through setters, so the wrapper's IsDirty is true.
        /// </summary>
        public void SaveEorEinstellungen(Collection<IRegisterkarte> collectionOptions)
        {
            OptionenAllgemeinEorSettings  optionenAllgemeinEorSettings  = new OptionenAllgemeinEorSettings(OptionenAllgemein);
            OptionenVerfahrenEorSettings  optionenVerfahrenEorSettings  = new OptionenVerfahrenEorSettings(OptionenVerfahren);
            OptionenPfadeEorSettings      optionenPfadeEorSettings      = new OptionenPfadeEorSettings(OptionenPfade);
            OptionenProxyEorSettings      optionenProxyEorSettings      = new OptionenProxyEorSettings(OptionenProxy);
            OptionenAusgabeEorSettings    optionenAusgabeEorSettings    = new OptionenAusgabeEorSettings(OptionenAusgabe);
            OptionenBeraterEorSettings    optionenBeraterEorSettings    = new OptionenBeraterEorSettings(OptionenBerater);
            OptionenUebermittlerEorSettings optionenUebermittlerEorSettings = new OptionenUebermittlerEorSettings(OptionenUebermittler);
            
            // The section names and the "KanzleiRWT" key must match the ones LoadEorEinstellungen
            // and LoadMixEinstellungen read, or the saved values will not be found when loading.
            programmEinstellungenService.PutUserSettings(optionenAllgemeinEorSettings,   collectionOptions,"Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAllgemeinUserSettings.Eor", "KanzleiRWT");
            programmEinstellungenService.PutUserSettings(optionenVerfahrenEorSettings,   collectionOptions,"Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenVerfahrenUserSettings.Eor", "KanzleiRWT");
            programmEinstellungenService.PutUserSettings(optionenPfadeEorSettings,       collectionOptions,"Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenPfadeUserSettings.Eor",     "KanzleiRWT");
            programmEinstellungenService.PutUserSettings(optionenProxyEorSettings,       collectionOptions,"Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenProxyUserSettings.Eor",     "KanzleiRWT");
            programmEinstellungenService.PutUserSettings(optionenAusgabeEorSettings,     collectionOptions,"Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAusgabeUserSettings.Eor",   "KanzleiRWT");
            programmEinstellungenService.PutUserSettings(optionenBeraterEorSettings,     collectionOptions,"Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenBeraterUserSettings.Eor",   "KanzleiRWT");
            programmEinstellungenService.PutUserSettings(optionenUebermittlerEorSettings,collectionOptions,"Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenUebermittlerUserSettings.Eor",   "KanzleiRWT");
        }

        /// <summary>
        /// Writes the held instances directly, with no Eor wrapper, to the ".Prg" sections under
        /// "UserRWT" that LoadPrgEinstellungen and LoadMixEinstellungen read. OptionenMandant and
        /// OptionenUnternehmer are not written.
        /// </summary>
        public void SavePrgEinstellungen(Collection<IRegisterkarte> collectionOptions)
        {

            programmEinstellungenService.PutUserSettings(OptionenAllgemein, collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAllgemeinUserSettings.Prg", "UserRWT");
            programmEinstellungenService.PutUserSettings(OptionenVerfahren, collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenVerfahrenUserSettings.Prg", "UserRWT");
            programmEinstellungenService.PutUserSettings(OptionenPfade, collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenPfadeUserSettings.Prg", "UserRWT");
            programmEinstellungenService.PutUserSettings(OptionenProxy, collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenProxyUserSettings.Prg", "UserRWT");
            programmEinstellungenService.PutUserSettings(OptionenAusgabe, collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAusgabeUserSettings.Prg", "UserRWT");
            programmEinstellungenService.PutUserSettings(OptionenBerater, collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenBeraterUserSettings.Prg", "UserRWT");
            programmEinstellungenService.PutUserSettings(OptionenUebermittler, collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenUebermittlerUserSettings.Prg", "UserRWT");
        }

        /// <summary>
        /// Reads every group from both stores into locals. The Eor copies get the same follow-up
        /// calls as in LoadEorEinstellungen, and the Prg copies get the same ones as in
        /// LoadPrgEinstellungen. Each pair is then merged into the held group. The properties are
        /// never assigned here, so the held instances change in place and nothing is cloned.
        /// </summary>
        public void LoadMixEinstellungen(ITmEnvironmentService tmEnvironmentService)
        {
            Collection<IRegisterkarte> collectionOptions = new Collection<IRegisterkarte>();
            OptionenAllgemeinUserSettings TorderelOptionenAllgemein = programmEinstellungenService.GetUserSettings<OptionenAllgemeinEorSettings>(collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAllgemeinUserSettings.Eor", "KanzleiRWT", OptionenRunAsService);
            TorderelOptionenAllgemein.TmEnvironmentService = tmEnvironmentService;
            OptionenVerfahrenUserSettings TorderelOptionenVerfahren = programmEinstellungenService.GetUserSettings<OptionenVerfahrenEorSettings>(collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenVerfahrenUserSettings.Eor", "KanzleiRWT", OptionenRunAsService);
            TorderelOptionenVerfahren.NoUebergreifendeVorbelegung();
            OptionenPfadeUserSettings TorderelOptionenPfade = programmEinstellungenService.GetUserSettings<OptionenPfadeEorSettings>(collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenPfadeUserSettings.Eor", "KanzleiRWT", OptionenRunAsService);
            TorderelOptionenPfade.TmEnvironmentService = tmEnvironmentService;
            TorderelOptionenPfade.GetPfadeDefault();
            TorderelOptionenPfade.NoUebergreifendeVorbelegung();

            OptionenProxyUserSettings TorderelOptionenProxy = programmEinstellungenService.GetUserSettings<OptionenProxyEorSettings>(collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenProxyUserSettings.Eor", "KanzleiRWT", OptionenRunAsService);
            OptionenAusgabeUserSettings TorderelOptionenAusgabe = programmEinstellungenService.GetUserSettings<OptionenAusgabeEorSettings>(collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAusgabeUserSettings.Eor", "KanzleiRWT", OptionenRunAsService);
            TorderelOptionenAusgabe.NoUebergreifendeVorbelegung();

            OptionenBeraterUserSettings TorderelOptionenBerater = programmEinstellungenService.GetUserSettings<OptionenBeraterEorSettings>(collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenBeraterUserSettings.Eor", "KanzleiRWT", OptionenRunAsService);
            TorderelOptionenBerater.NoUebergreifendeVorbelegung();

            OptionenUebermittlerUserSettings TorderelOptionenUebermittler = programmEinstellungenService.GetUserSettings<OptionenUebermittlerEorSettings>(collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenUebermittlerUserSettings.Eor", "KanzleiRWT", OptionenRunAsService);
            TorderelOptionenUebermittler.NoUebergreifendeVorbelegung();

            // The Prg reads start only after all the Eor reads and share the same collection. The
            // order of the Prg reads differs from LoadPrgEinstellungen, but each read is
            // independent.
            OptionenAllgemeinUserSettings UserOptionenAllgemein = programmEinstellungenService.GetUserSettings<OptionenAllgemeinUserSettings>(collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAllgemeinUserSettings.Prg", "UserRWT", OptionenRunAsService);
            UserOptionenAllgemein.TmEnvironmentService = tmEnvironmentService;
            OptionenVerfahrenUserSettings UserOptionenVerfahren = programmEinstellungenService.GetUserSettings<OptionenVerfahrenUserSettings>(collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenVerfahrenUserSettings.Prg", "UserRWT", OptionenRunAsService);
            OptionenAusgabeUserSettings UserOptionenAusgabe = programmEinstellungenService.GetUserSettings<OptionenAusgabeUserSettings>(collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAusgabeUserSettings.Prg", "UserRWT", OptionenRunAsService);
            OptionenBeraterUserSettings UserOptionenBerater = programmEinstellungenService.GetUserSettings<OptionenBeraterUserSettings>(collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenBeraterUserSettings.Prg", "UserRWT", OptionenRunAsService);
            OptionenPfadeUserSettings UserOptionenPfade = programmEinstellungenService.GetUserSettings<OptionenPfadeUserSettings>(collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenPfadeUserSettings.Prg", "UserRWT", OptionenRunAsService);
            UserOptionenPfade.TmEnvironmentService = tmEnvironmentService;
            UserOptionenPfade.GetPfadeDefault();
            OptionenProxyUserSettings UserOptionenProxy = programmEinstellungenService.GetUserSettings<OptionenProxyUserSettings>(collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenProxyUserSettings.Prg", "UserRWT", OptionenRunAsService);
            OptionenUebermittlerUserSettings UserOptionenUebermittler = programmEinstellungenService.GetUserSettings<OptionenUebermittlerUserSettings>(collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenUebermittlerUserSettings.Prg", "UserRWT", OptionenRunAsService);
            
            // Each Mix receives the Eor copy first and the Prg copy second. In the output group's
            // Mix, a Prg protocol value of 3, a set cross-default flag or an empty PDF path makes
            // the Eor value win; otherwise the Prg value is kept.
            OptionenAllgemein.Mix(TorderelOptionenAllgemein, UserOptionenAllgemein);
            OptionenVerfahren.Mix(TorderelOptionenVerfahren, UserOptionenVerfahren);
            OptionenPfade.Mix(TorderelOptionenPfade, UserOptionenPfade);
            OptionenProxy.Mix(TorderelOptionenProxy, UserOptionenProxy);
            OptionenAusgabe.Mix(TorderelOptionenAusgabe, UserOptionenAusgabe);
            OptionenBerater.Mix(TorderelOptionenBerater, UserOptionenBerater);
            OptionenUebermittler.Mix(TorderelOptionenUebermittler, UserOptionenUebermittler);
        }

        #endregion
    }
}
