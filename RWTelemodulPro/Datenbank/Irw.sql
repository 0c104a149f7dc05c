-- The database "Irw" (Irw.mdf of the IRW data component IRW10000) in its plainest working form, for the SQL Server
-- stand-in (stubs/SqlServer), which runs it on PostgreSQL: the objects the Telemodul's database mode reads and
-- writes. Names keep the spelling of the program's sources (the stand-in matches them ignoring case); tinyint and
-- bit are the stand-in's types tsql.tinyint and tsql.bit. What the sources don't say (types, keys, the tables
-- behind the views) is inferred and named in the README. A SQL Server procedure is a function here: its integer
-- result is the procedure's return value.
CREATE SCHEMA TORDEREL;

-- The clients of the accounting program (consultant and client number) and their fiscal years (WjBeg/WjEnd as
-- yyyymmdd; WJ is the begin). MdtId 1 with consultant and client 0 is the client of everything that has none.
CREATE TABLE TORDEREL.u_dzs_MdtIdTab (
    MdtId integer PRIMARY KEY,
    BerNr integer NOT NULL,
    MandNr integer NOT NULL,
    RecyclerNr integer NOT NULL DEFAULT 0,
    Name varchar(60));
INSERT INTO TORDEREL.u_dzs_MdtIdTab (MdtId, BerNr, MandNr, RecyclerNr, Name) VALUES (1, 0, 0, 0, 'Allgemein');

CREATE TABLE TORDEREL.u_dzs_MdtWJ (
    MdtId integer NOT NULL REFERENCES TORDEREL.u_dzs_MdtIdTab,
    WJ integer NOT NULL,
    WjBeg integer NOT NULL,
    WjEnd integer NOT NULL,
    FibuWJ integer NOT NULL DEFAULT 1,
    PRIMARY KEY (MdtId, WJ));

CREATE VIEW TORDEREL.v_irw_VerwaltI AS
    SELECT MdtId, WJ, WjBeg, WjEnd FROM TORDEREL.u_dzs_MdtWJ;

CREATE VIEW TORDEREL.v_irw_VerwaltMdtBereich AS
    SELECT m.MdtId, w.WJ, w.WJ AS WjId, m.BerNr, m.MandNr, w.WjBeg / 10000 AS Jahr, 0 AS ZmsdNr, w.WjBeg, w.WjEnd,
        m.Name, m.Name AS Mandantenname, CAST(NULL AS varchar(20)) AS BezBereichKurz,
        CAST(NULL AS varchar(60)) AS Rechnungslegungszweck, CAST(NULL AS varchar(60)) AS BeschreibenderTextBilanz, m.RecyclerNr
    FROM TORDEREL.u_dzs_MdtIdTab m LEFT JOIN TORDEREL.u_dzs_MdtWJ w ON w.MdtId = m.MdtId;

-- The fiscal years of a client, given by its id or by consultant and client number.
CREATE FUNCTION TORDEREL.f_irw_VerwaltMdtWJ(mdtid integer, bnr integer, mnr integer)
    RETURNS TABLE (MdtId integer, BerNr integer, MandNr integer, RecyclerNr integer, WJ integer, WjBeg integer, WjEnd integer, FibuWJ integer)
    LANGUAGE sql STABLE AS $$
    SELECT m.MdtId, m.BerNr, m.MandNr, m.RecyclerNr, w.WJ, w.WjBeg, w.WjEnd, w.FibuWJ
    FROM TORDEREL.u_dzs_MdtIdTab m JOIN TORDEREL.u_dzs_MdtWJ w ON w.MdtId = m.MdtId
    WHERE ($1 IS NULL OR m.MdtId = $1) AND ($2 IS NULL OR m.BerNr = $2) AND ($3 IS NULL OR m.MandNr = $3)$$;

-- The transmissions (cases) of the Telemodul and their documents, versioned: a row is current while DelVersion is
-- 2147483647; a change closes it with the transaction number and inserts the new version.
CREATE TABLE TORDEREL.u_tm_Verwaltung (
    MdtId integer NOT NULL,
    WJ integer NOT NULL,
    InsVersion integer NOT NULL,
    DelVersion integer NOT NULL,
    LfdNr integer NOT NULL,
    UebermittlungsZaehler integer NOT NULL DEFAULT 0,
    Dateiname varchar(260),
    KundenInfo varchar(255),
    Berater integer,
    Mandant integer,
    NameMandant varchar(255),
    Jahr integer,
    AnmeldungsTyp integer NOT NULL DEFAULT 0,
    Berichtigungskennzeichen tsql.tinyint,
    Steuernummer varchar(40),
    SteuernummerElster varchar(40),
    EuLand varchar(10),
    EuId varchar(40),
    Erstellung timestamp NOT NULL,
    ZeitraumMonat integer,
    ZeitraumJahr integer,
    ZeitraumText varchar(100),
    Betrag numeric(18,2) NOT NULL DEFAULT 0,
    Herkunft varchar(100),
    Bearbeitet timestamp NOT NULL,
    Uebermittelt timestamp,
    Transferticket varchar(100),
    Versandstatus varchar(255),
    VersandstatusAmpel integer,
    Testmerker varchar(10),
    NukoUser varchar(100),
    ElsterInfo text,
    Erstellungszeitpunkt varchar(40),
    Festschreibestatus char(1) NOT NULL DEFAULT '0',
    Datenuebermittlungsart char(1),
    VersionProgrammtabellen varchar(40),
    PRIMARY KEY (MdtId, WJ, LfdNr, InsVersion));

CREATE TABLE TORDEREL.u_tm_Verwaltung_Blob (
    MdtId integer NOT NULL,
    WJ integer NOT NULL,
    InsVersion integer NOT NULL,
    DelVersion integer NOT NULL,
    LfdNr integer NOT NULL,
    UebermittlungsZaehler integer NOT NULL DEFAULT 0,
    XmlBlob bytea,
    RtfBlob bytea,
    PdfBlob bytea,
    PRIMARY KEY (MdtId, WJ, LfdNr, InsVersion));

CREATE TABLE TORDEREL.u_tm_Verwaltung_PW (
    InsVersion integer NOT NULL,
    DelVersion integer NOT NULL,
    LfdNr integer NOT NULL,
    RijndaelManagedKey bytea,
    RijndaelManagedIV bytea,
    PRIMARY KEY (LfdNr, InsVersion));

-- The version of the database's schema per project, as the data layer checks it (DataAccessSpecificBase: IRW
-- 20090416/3); a lower version is migrated, a higher one refused.
CREATE TABLE TORDEREL.u_irw_DbVersion (
    Projekt varchar(50) PRIMARY KEY,
    DbVersion varchar(20) NOT NULL,
    DbUnterVersion varchar(20) NOT NULL,
    ProgrammVersion varchar(100));
INSERT INTO TORDEREL.u_irw_DbVersion VALUES ('IRW', '20090416', '3', 'IRW V1.0D (BV372)');

-- The current cases of a client's fiscal year, by number (a procedure the data access example reads them with).
CREATE FUNCTION TORDEREL.p_tm_Verwaltung_Aktuell(MdtId integer, WJ integer) RETURNS SETOF TORDEREL.u_tm_Verwaltung LANGUAGE sql STABLE AS $$
    SELECT * FROM TORDEREL.u_tm_Verwaltung v WHERE v.MdtId = $1 AND v.WJ = $2 AND v.DelVersion = 2147483647 ORDER BY v.LfdNr$$;

-- The metadata of the database objects: their alias names (the names of the data objects) and write options.
CREATE TABLE TORDEREL.u_dly_Meta_DbObjects (
    Name varchar(128) NOT NULL,
    AliasName varchar(128),
    FileId integer NOT NULL DEFAULT 0,
    KonsistenzRelevant integer NOT NULL DEFAULT 0,
    StartupInfo tsql.bit NOT NULL DEFAULT 0,
    WriteViaStP tsql.bit NOT NULL DEFAULT 0,
    WriteBulk tsql.bit NOT NULL DEFAULT 0,
    ValidFrom timestamp NOT NULL DEFAULT '1900-01-01',
    ValidTo timestamp NOT NULL DEFAULT '9999-12-31',
    PRIMARY KEY (Name, ValidFrom));
INSERT INTO TORDEREL.u_dly_Meta_DbObjects (Name, AliasName) VALUES
    ('u_tm_Verwaltung', 'TmVerwaltung'), ('u_tm_Verwaltung_Blob', 'TmVerwaltung_Blob'), ('u_tm_Verwaltung_PW', 'TmVerwaltung_PW'),
    ('u_dzs_MdtIdTab', 'MdtIdTab');
-- The cases are versioned per transaction: reads of an older version see them as they were then.
UPDATE TORDEREL.u_dly_Meta_DbObjects SET KonsistenzRelevant = 1 WHERE Name = 'u_tm_Verwaltung';

CREATE VIEW TORDEREL.v_irw_Metadata_Tables AS
    SELECT AliasName, Name AS TableName, FileId, KonsistenzRelevant, StartupInfo, WriteViaStP, WriteBulk
    FROM TORDEREL.u_dly_Meta_DbObjects WHERE ValidTo >= '9999-01-01';

-- The version of each table's data per client and fiscal year.
CREATE TABLE TORDEREL.u_DZS_TableStat (
    MdtId integer NOT NULL,
    WJ integer NOT NULL,
    TableId integer NOT NULL,
    VerNr integer NOT NULL,
    InsCount integer NOT NULL DEFAULT 0,
    DelCount integer NOT NULL DEFAULT 0,
    PRIMARY KEY (MdtId, WJ, TableId));

CREATE FUNCTION TORDEREL.p_p_dzs_WriteVersionDat(MdtId integer, WJ integer, tabid integer, TransNo integer, InsCount integer,
    DelCount integer, bOverwrite integer DEFAULT 0) RETURNS integer LANGUAGE sql AS $$
    INSERT INTO TORDEREL.u_DZS_TableStat AS s (MdtId, WJ, TableId, VerNr, InsCount, DelCount) VALUES ($1, $2, $3, $4, $5, $6)
    ON CONFLICT (MdtId, WJ, TableId) DO UPDATE SET VerNr = GREATEST(s.VerNr, EXCLUDED.VerNr),
        InsCount = s.InsCount + EXCLUDED.InsCount, DelCount = s.DelCount + EXCLUDED.DelCount;
    SELECT 0$$;

-- The transactions: each write starts one (its number versions the rows it writes) and finishes it
-- (Status 1 committed, 2 aborted).
CREATE TABLE TORDEREL.u_irw_Transactions (
    TransNo serial PRIMARY KEY,
    MdtId integer NOT NULL,
    WJ integer NOT NULL,
    TaName varchar(100),
    WsName varchar(100),
    UserName varchar(100),
    App varchar(50),
    ProgVer varchar(20),
    Started timestamp NOT NULL DEFAULT localtimestamp,
    Finished timestamp,
    Status integer NOT NULL DEFAULT 0,
    AddText text);

CREATE FUNCTION TORDEREL.p_p_IRW_InitTrans(MdtId integer, WJ integer, TaName text, WsName text, "user" text, App text, ProgVer text)
    RETURNS integer LANGUAGE sql AS $$
    INSERT INTO TORDEREL.u_irw_Transactions (MdtId, WJ, TaName, WsName, UserName, App, ProgVer) VALUES ($1, $2, $3, $4, $5, $6, $7)
    RETURNING TransNo$$;

CREATE FUNCTION TORDEREL.p_p_IRW_FinishTrans(MdtId integer, TransNo integer, Status integer, AddText text)
    RETURNS integer LANGUAGE sql AS $$
    UPDATE TORDEREL.u_irw_Transactions SET Finished = localtimestamp, Status = $3, AddText = $4 WHERE TransNo = $2;
    SELECT 0$$;

-- The number pools: the last number handed out per client, fiscal year, pool and subpool.
CREATE TABLE TORDEREL.u_dzs_SeqNum (
    MdtId integer NOT NULL,
    WJ integer NOT NULL,
    Pool varchar(50) NOT NULL,
    SubPool varchar(100) NOT NULL,
    Top integer NOT NULL,
    PRIMARY KEY (MdtId, WJ, Pool, SubPool));

-- Raises the pool so that the next number is at least MinTop.
CREATE FUNCTION TORDEREL.p_p_dzs_SeqNum_StockUp(MdtId integer, WJ integer, Pool text, SubPool text, MinTop integer)
    RETURNS integer LANGUAGE sql AS $$
    INSERT INTO TORDEREL.u_dzs_SeqNum AS s (MdtId, WJ, Pool, SubPool, Top) VALUES ($1, $2, $3, $4, $5 - 1)
    ON CONFLICT (MdtId, WJ, Pool, SubPool) DO UPDATE SET Top = GREATEST(s.Top, EXCLUDED.Top);
    SELECT 0$$;

-- Hands out Count numbers of the pool; returns the first.
CREATE FUNCTION TORDEREL.p_p_dzs_SeqNum_Next(MdtId integer, WJ integer, Pool text, SubPool text, Count integer)
    RETURNS integer LANGUAGE sql AS $$
    INSERT INTO TORDEREL.u_dzs_SeqNum AS s (MdtId, WJ, Pool, SubPool, Top) VALUES ($1, $2, $3, $4, $5)
    ON CONFLICT (MdtId, WJ, Pool, SubPool) DO UPDATE SET Top = s.Top + EXCLUDED.Top
    RETURNING Top - $5 + 1$$;

-- The data browser TallaRen reads these views: the clients' fiscal years, the columns of the tables the
-- metadata names (from the catalog), and the data services (Bestandsdienste) with the tables they select. The
-- table of the data services is inferred; it holds the service of the Telemodul's transmissions.
CREATE VIEW TORDEREL.v_irw_DzsView_VerwaltBmj AS
    SELECT m.MdtId, m.BerNr, m.MandNr, w.WJ, w.WJ AS WjId, w.WjBeg, w.WjEnd, m.Name
    FROM TORDEREL.u_dzs_MdtIdTab m JOIN TORDEREL.u_dzs_MdtWJ w ON w.MdtId = m.MdtId;

CREATE VIEW TORDEREL.v_dly_Metadata_TableInfo AS
    SELECT m.AliasName, m.Name AS TableName, tsql.orig(a.attname) AS ColumnName, a.attnum::integer AS FieldPosition
    FROM TORDEREL.u_dly_Meta_DbObjects m
    JOIN pg_class c ON c.relname = lower(m.Name) AND c.relnamespace = 'torderel'::regnamespace
    JOIN pg_attribute a ON a.attrelid = c.oid AND a.attnum > 0 AND NOT a.attisdropped
    WHERE m.ValidTo >= '9999-01-01';

CREATE TABLE TORDEREL.u_irw_DzsBestandsdienste (
    Context varchar(100) NOT NULL,
    SelectionList varchar(100) NOT NULL,
    Selection varchar(128) NOT NULL,
    ContextType varchar(20) NOT NULL,
    PRIMARY KEY (Context, SelectionList, Selection));
INSERT INTO TORDEREL.u_irw_DzsBestandsdienste (Context, SelectionList, Selection, ContextType) VALUES
    ('Telemodul', 'Übermittlungen', 'TmVerwaltung', 'StandardJu');

CREATE VIEW TORDEREL.v_irw_DzsView_Bestandsdienste_Meta AS
    SELECT Context, SelectionList, Selection, ContextType FROM TORDEREL.u_irw_DzsBestandsdienste;

-- The reports' packages (ReportServer: the edited reports of a client's year, or of all clients with MdtId and
-- WJ 0), versioned like the cases. The key and types are inferred from the report server's reads (by client, year,
-- user, application, name, cost system and version) and from IReportPackage.
CREATE TABLE TORDEREL.u_irw_ReportPackage (
    MdtId integer NOT NULL,
    WJ integer NOT NULL,
    InsVersion integer NOT NULL,
    DelVersion integer NOT NULL,
    Username varchar(100) NOT NULL DEFAULT '',
    Application varchar(100) NOT NULL,
    Name varchar(260) NOT NULL,
    Guid uuid NOT NULL,
    Version integer NOT NULL DEFAULT 0,
    DateChanged timestamp NOT NULL,
    Data text,
    KostSystemNr integer NOT NULL DEFAULT 0,
    PRIMARY KEY (MdtId, WJ, Username, Application, Name, KostSystemNr, Version, InsVersion));
INSERT INTO TORDEREL.u_dly_Meta_DbObjects (Name, AliasName) VALUES ('u_irw_ReportPackage', 'ReportPackage');

-- The text blocks of the reports (RdlBausteinService: the dunning texts and other blocks of an application, per
-- client and year, origin, categories, name, language and version), with the columns and types of ReportBausteine.
CREATE TABLE TORDEREL.u_irw_ReportBausteine (
    MdtId integer NOT NULL,
    WJ integer NOT NULL,
    SprachID char(5) NOT NULL,
    Herkunft char(1) NOT NULL,
    Anwendung varchar(30) NOT NULL,
    Kategorie1 varchar(60) NOT NULL,
    Kategorie2 varchar(60) NOT NULL,
    Kategorie3 varchar(60) NOT NULL,
    Versionsnummer integer NOT NULL,
    NameIntern varchar(200) NOT NULL,
    NameOfl varchar(200),
    GuidBaustein uuid NOT NULL,
    TypId smallint NOT NULL,
    AngelegtVon varchar(100),
    AngelegtAm timestamp,
    GeaendertVon varchar(100),
    GeaendertAm timestamp,
    Beschreibung varchar(1024),
    Rdl text,
    PRIMARY KEY (MdtId, WJ, GuidBaustein, SprachID, Versionsnummer));
INSERT INTO TORDEREL.u_dly_Meta_DbObjects (Name, AliasName) VALUES ('u_irw_ReportBausteine', 'ReportBausteine');

-- The stored report templates (RdlReportObjektService: an application's reports by evaluation type, document
-- type, origin and name, one row per language and groups), with the columns of ReportObjekte, versioned like the cases.
CREATE TABLE TORDEREL.u_irw_ReportObjekte (
    MdtId integer NOT NULL,
    WJ integer NOT NULL,
    InsVersion integer NOT NULL,
    DelVersion integer NOT NULL,
    ID integer NOT NULL,
    GUID uuid NOT NULL,
    HK char(1) NOT NULL,
    Name varchar(200) NOT NULL,
    Beschreibung varchar(1024),
    SprachID char(5) NOT NULL,
    Anwendung varchar(30) NOT NULL,
    Auswertungstyp varchar(60) NOT NULL,
    Dokumententyp varchar(10) NOT NULL,
    Gruppe1 integer NOT NULL,
    Gruppe2 integer NOT NULL,
    Gruppe3 integer NOT NULL,
    ObjektDaten text,
    MiniaturBild bytea,
    AngelegtVon varchar(100),
    AngelegtAm timestamp,
    GeaendertVon varchar(100),
    GeaendertAm timestamp,
    Schreibschutz smallint NOT NULL,
    Version varchar(20),
    Speicherung integer NOT NULL,
    KBasisName varchar(200),
    KBasisGUID uuid,
    KBasisVersion varchar(20),
    KBasisSpeicherung integer NOT NULL,
    SBasisName varchar(200),
    SBasisGUID uuid,
    SBasisVersion varchar(20),
    SBasisSpeicherung integer NOT NULL,
    GueltigVon timestamp,
    GueltigBis timestamp,
    Stichworte varchar(400),
    PRIMARY KEY (MdtId, WJ, GUID, SprachID, Gruppe1, Gruppe2, Gruppe3, InsVersion));
INSERT INTO TORDEREL.u_dly_Meta_DbObjects (Name, AliasName) VALUES ('u_irw_ReportObjekte', 'ReportObjekte');

-- The clients of the accounting program by consultant and client number, as the reports' diagnostics pages join them.
CREATE VIEW TORDEREL.v_irw_VerwaltBM AS
    SELECT MdtId, BerNr, MandNr, Name, RecyclerNr FROM TORDEREL.u_dzs_MdtIdTab;

-- The cover sheets and attestations (Deckblätter und Testate) of the cost accounting, which the reports' diagnostics
-- page lists: the columns that page reads; their types are inferred (the layout's XML as bytes, flags as bit).
CREATE TABLE TORDEREL.u_krw_6050 (
    MdtId integer NOT NULL,
    WJ integer NOT NULL,
    InsVersion integer NOT NULL,
    DelVersion integer NOT NULL,
    nr integer NOT NULL,
    Bezeichnung varchar(255),
    Name varchar(255),
    TabTyp integer,
    Herkunft varchar(100),
    SprachId integer,
    FileVersion integer,
    VersZaehler integer,
    AendDatumUhrzeit timestamp,
    NummerVers integer,
    BasisSprache integer,
    Basis integer,
    BasisBasis integer,
    BasisBezeichnung varchar(255),
    Kategorie integer,
    Kopierschutz tsql.bit,
    TestatEinschrVorh tsql.bit,
    LayoutVarianteAktiv tsql.bit,
    GrossSchreibung tsql.bit,
    AnzahlSeiten integer,
    XmlDaten bytea,
    PRIMARY KEY (MdtId, WJ, nr, InsVersion));

-- Access permits (AccessManager): a program registers a connection (its database session), then takes access
-- rights on lock objects under the permit's id and key; a right conflicts with one of another connection on the same
-- object whose rejected access meets the access taken, or whose access taken meets the access rejected. A
-- connection's registration stays when its session ends without unregistering (an orphaned process) until the
-- cleanup removes it. Tables, the conflict rule and the cleanup's limits (a connection active within five minutes is
-- not ended) are inferred from the callers; the session is the stand-in's backend and its start.
CREATE TABLE TORDEREL.u_irw_AccessConnections (
    connection_id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    session_id integer NOT NULL,
    session_start timestamptz NOT NULL,
    computer_name varchar(256),
    user_name varchar(256),
    nukouser varchar(25),
    login_time timestamp NOT NULL DEFAULT localtimestamp);

CREATE TABLE TORDEREL.u_irw_AccessRights (
    connection_id uuid NOT NULL REFERENCES TORDEREL.u_irw_AccessConnections ON DELETE CASCADE,
    id integer NOT NULL,
    "key" smallint NOT NULL,
    "object" varchar(256) NOT NULL,
    access tsql.tinyint NOT NULL,
    reject tsql.tinyint NOT NULL,
    "time" timestamp NOT NULL DEFAULT localtimestamp);

-- The calling session's registered connection, and whether a connection's session still runs.
CREATE FUNCTION TORDEREL.f_irw_AccessConnection() RETURNS uuid LANGUAGE sql STABLE AS $$
    SELECT c.connection_id FROM TORDEREL.u_irw_AccessConnections c JOIN pg_stat_activity a
        ON a.pid = c.session_id AND a.backend_start = c.session_start WHERE a.pid = pg_backend_pid()$$;

CREATE FUNCTION TORDEREL.p_irw_AccessManager_Register(computername text, username text, nukouser text)
    RETURNS integer LANGUAGE sql AS $$
    DELETE FROM TORDEREL.u_irw_AccessConnections WHERE connection_id = TORDEREL.f_irw_AccessConnection();
    INSERT INTO TORDEREL.u_irw_AccessConnections (session_id, session_start, computer_name, user_name, nukouser)
        SELECT pid, backend_start, $1, $2, $3 FROM pg_stat_activity WHERE pid = pg_backend_pid();
    SELECT 0$$;

CREATE FUNCTION TORDEREL.p_irw_AccessManager_Unregister() RETURNS integer LANGUAGE sql AS $$
    DELETE FROM TORDEREL.u_irw_AccessConnections WHERE connection_id = TORDEREL.f_irw_AccessConnection();
    SELECT 0$$;

CREATE FUNCTION TORDEREL.p_irw_AccessRights_Insert(id integer, "key" integer,
    obj0 text DEFAULT NULL, acc0 integer DEFAULT 0, rej0 integer DEFAULT 0, obj1 text DEFAULT NULL, acc1 integer DEFAULT 0, rej1 integer DEFAULT 0,
    obj2 text DEFAULT NULL, acc2 integer DEFAULT 0, rej2 integer DEFAULT 0, obj3 text DEFAULT NULL, acc3 integer DEFAULT 0, rej3 integer DEFAULT 0,
    obj4 text DEFAULT NULL, acc4 integer DEFAULT 0, rej4 integer DEFAULT 0, obj5 text DEFAULT NULL, acc5 integer DEFAULT 0, rej5 integer DEFAULT 0,
    obj6 text DEFAULT NULL, acc6 integer DEFAULT 0, rej6 integer DEFAULT 0, obj7 text DEFAULT NULL, acc7 integer DEFAULT 0, rej7 integer DEFAULT 0)
    RETURNS integer LANGUAGE plpgsql AS $$
DECLARE
    me uuid := TORDEREL.f_irw_AccessConnection();
    objs text[] := ARRAY[obj0, obj1, obj2, obj3, obj4, obj5, obj6, obj7];
    accs integer[] := ARRAY[acc0, acc1, acc2, acc3, acc4, acc5, acc6, acc7];
    rejs integer[] := ARRAY[rej0, rej1, rej2, rej3, rej4, rej5, rej6, rej7];
    holder record;
BEGIN
    IF me IS NULL THEN
        RAISE EXCEPTION 'NOT_REGISTERED';
    END IF;
    FOR i IN 1..8 LOOP
        CONTINUE WHEN objs[i] IS NULL;
        SELECT c.connection_id, c.computer_name, c.user_name, c.nukouser INTO holder
            FROM TORDEREL.u_irw_AccessRights r JOIN TORDEREL.u_irw_AccessConnections c ON c.connection_id = r.connection_id
            WHERE r."object" = objs[i] AND r.connection_id <> me AND ((r.reject & accs[i]) <> 0 OR (rejs[i] & r.access) <> 0) LIMIT 1;
        IF FOUND THEN
            RAISE EXCEPTION 'CONFLICT(connection_id=%, computer=%, user=%, nuko=%)', holder.connection_id, holder.computer_name, holder.user_name, holder.nukouser;
        END IF;
    END LOOP;
    INSERT INTO TORDEREL.u_irw_AccessRights (connection_id, id, "key", "object", access, reject)
        SELECT me, $1, $2, objs[i], accs[i], rejs[i] FROM generate_series(1, 8) i WHERE objs[i] IS NOT NULL;
    RETURN 0;
END$$;

CREATE FUNCTION TORDEREL.p_irw_AccessRights_Delete(id integer) RETURNS integer LANGUAGE sql AS $$
    DELETE FROM TORDEREL.u_irw_AccessRights WHERE connection_id = TORDEREL.f_irw_AccessConnection() AND id = $1;
    SELECT 0$$;

-- The access rights held, with their connections (the consultant and client of a lock are not recorded: null).
CREATE FUNCTION TORDEREL.f_irw_Access_SnapshotEx()
    RETURNS TABLE (BerNr integer, MdtNr integer, connection_id uuid, session_id integer, computer_name varchar(256), user_name varchar(256),
        nukouser varchar(25), group_id smallint, "key" smallint, "object" varchar(256), access tsql.tinyint, reject tsql.tinyint, "time" timestamp)
    LANGUAGE sql STABLE AS $$
    SELECT NULL::integer, NULL::integer, c.connection_id, c.session_id, c.computer_name, c.user_name, c.nukouser, 0::smallint,
        r."key", r."object", r.access, r.reject, r."time"
    FROM TORDEREL.u_irw_AccessRights r JOIN TORDEREL.u_irw_AccessConnections c ON c.connection_id = r.connection_id$$;

-- Ends the connection holding access rights (its session, when it still runs) and removes its registration.
CREATE FUNCTION TORDEREL.p_irw_OrphanedProcess_Cleanup(user_name text, connection_id text) RETURNS integer LANGUAGE plpgsql AS $$
DECLARE
    holder TORDEREL.u_irw_AccessConnections;
    holder_session record;
BEGIN
    SELECT * INTO holder FROM TORDEREL.u_irw_AccessConnections c WHERE c.connection_id = $2::uuid;
    IF NOT FOUND OR NOT EXISTS (SELECT 1 FROM TORDEREL.u_irw_AccessRights r WHERE r.connection_id = holder.connection_id) THEN
        RAISE EXCEPTION 'CONNECTION_MUST_HOLD_ACCESS_RIGHT';
    END IF;
    SELECT pid, state, state_change INTO holder_session FROM pg_stat_activity WHERE pid = holder.session_id AND backend_start = holder.session_start;
    IF FOUND THEN
        IF holder_session.pid = pg_backend_pid() THEN
            RAISE EXCEPTION 'MUST_NOT_KILL_OWN_PROCESS';
        ELSIF holder_session.state = 'active' THEN
            RAISE EXCEPTION 'MUST_NOT_KILL_RUNNING_PROCESS';
        ELSIF holder_session.state_change > now() - interval '5 minutes' THEN
            RAISE EXCEPTION 'MUST_NOT_KILL_RECENTLY_ACTIVE_PROCESS';
        END IF;
        PERFORM pg_terminate_backend(holder_session.pid);
    END IF;
    DELETE FROM TORDEREL.u_irw_AccessConnections c WHERE c.connection_id = holder.connection_id;
    RETURN 0;
END$$;

-- Posting sessions (BuchenSession) of a client's fiscal year: the first to enter starts the session under a new
-- transaction number (its InsVersion), later ones join it; the last to leave ends it (DelVersion: the transaction
-- number that ends it). A session left aborted, or one whose participant's database session ended without leaving,
-- is crashed: it can only be entered for cleanup, and a cleaner committing as the last to leave clears it. Each area
-- (Bereich) gets the next processing mark (Vkz) once per session. Tables and rules are inferred from the callers.
CREATE TABLE TORDEREL.u_irw_BuchenSession (
    MdtId integer NOT NULL,
    WJ integer NOT NULL,
    InsVersion integer NOT NULL,
    Aborted tsql.bit NOT NULL DEFAULT 0,
    Started timestamp NOT NULL DEFAULT localtimestamp,
    PRIMARY KEY (MdtId, WJ));

CREATE TABLE TORDEREL.u_irw_BuchenSessionUser (
    MdtId integer NOT NULL,
    WJ integer NOT NULL,
    session_id integer NOT NULL,
    session_start timestamptz NOT NULL,
    Cleanup tsql.bit NOT NULL,
    TransName varchar(32),
    computername varchar(256),
    username varchar(256),
    nukouser varchar(25),
    Entered timestamp NOT NULL DEFAULT localtimestamp,
    PRIMARY KEY (MdtId, WJ, session_id, session_start));

CREATE TABLE TORDEREL.u_irw_BuchenSessionVkz (
    MdtId integer NOT NULL,
    WJ integer NOT NULL,
    Bereich integer NOT NULL,
    Vkz smallint NOT NULL,
    InsVersion integer NOT NULL,
    PRIMARY KEY (MdtId, WJ, Bereich, Vkz));

-- Removes the participants whose database session ended and marks their session crashed.
CREATE FUNCTION TORDEREL.f_irw_BuchenSession_RemoveDead(mdtid integer, wj integer) RETURNS void LANGUAGE sql AS $$
    WITH dead AS (DELETE FROM TORDEREL.u_irw_BuchenSessionUser u WHERE u.MdtId = $1 AND u.WJ = $2 AND NOT EXISTS
        (SELECT 1 FROM pg_stat_activity a WHERE a.pid = u.session_id AND a.backend_start = u.session_start) RETURNING 1)
    UPDATE TORDEREL.u_irw_BuchenSession s SET Aborted = 1 WHERE s.MdtId = $1 AND s.WJ = $2 AND EXISTS (SELECT 1 FROM dead)$$;

CREATE FUNCTION TORDEREL.p_irw_BuchenSession_Enter(MdtId integer, WJ integer, ENTER_FOR_CLEANUP integer, TransName text,
    computername text, username text, nukouser text, OUT InsVersion integer, OUT IsNewSession integer, OUT return_status integer)
    LANGUAGE plpgsql AS $$
DECLARE
    s TORDEREL.u_irw_BuchenSession;
BEGIN
    InsVersion := 0;
    IsNewSession := 0;
    return_status := 0;
    PERFORM TORDEREL.f_irw_BuchenSession_RemoveDead($1, $2);
    SELECT * INTO s FROM TORDEREL.u_irw_BuchenSession b WHERE b.MdtId = $1 AND b.WJ = $2 FOR UPDATE;
    IF NOT FOUND THEN
        INSERT INTO TORDEREL.u_irw_Transactions (MdtId, WJ, TaName, WsName, UserName) VALUES ($1, $2, $4, $5, $6)
            RETURNING TransNo INTO InsVersion;
        INSERT INTO TORDEREL.u_irw_BuchenSession (MdtId, WJ, InsVersion) VALUES ($1, $2, InsVersion);
        IsNewSession := 1;
    ELSIF s.Aborted = 1 AND $3 = 0 THEN
        return_status := 1;
        RETURN;
    ELSE
        InsVersion := s.InsVersion;
    END IF;
    INSERT INTO TORDEREL.u_irw_BuchenSessionUser (MdtId, WJ, session_id, session_start, Cleanup, TransName, computername, username, nukouser)
        SELECT $1, $2, pid, backend_start, $3, $4, $5, $6, $7 FROM pg_stat_activity WHERE pid = pg_backend_pid()
        ON CONFLICT DO NOTHING;
END$$;

CREATE FUNCTION TORDEREL.p_irw_BuchenSession_Leave(MdtId integer, WJ integer, MarkAsAborted integer,
    OUT DelVersion integer, OUT IsLastInSession integer, OUT return_status integer) LANGUAGE plpgsql AS $$
DECLARE
    me TORDEREL.u_irw_BuchenSessionUser;
    s TORDEREL.u_irw_BuchenSession;
BEGIN
    DelVersion := 0;
    IsLastInSession := 0;
    return_status := 0;
    DELETE FROM TORDEREL.u_irw_BuchenSessionUser u USING pg_stat_activity a
        WHERE u.MdtId = $1 AND u.WJ = $2 AND a.pid = pg_backend_pid() AND u.session_id = a.pid AND u.session_start = a.backend_start
        RETURNING u.* INTO me;
    IF NOT FOUND THEN
        return_status := 1;
        RETURN;
    END IF;
    UPDATE TORDEREL.u_irw_BuchenSession b SET Aborted = 1 WHERE b.MdtId = $1 AND b.WJ = $2 AND $3 = 1;
    PERFORM TORDEREL.f_irw_BuchenSession_RemoveDead($1, $2);
    SELECT * INTO s FROM TORDEREL.u_irw_BuchenSession b WHERE b.MdtId = $1 AND b.WJ = $2;
    IF NOT EXISTS (SELECT 1 FROM TORDEREL.u_irw_BuchenSessionUser u WHERE u.MdtId = $1 AND u.WJ = $2) THEN
        IsLastInSession := 1;
        INSERT INTO TORDEREL.u_irw_Transactions (MdtId, WJ, TaName, Finished, Status) VALUES ($1, $2, me.TransName, localtimestamp, 1)
            RETURNING TransNo INTO DelVersion;
        UPDATE TORDEREL.u_irw_Transactions SET Finished = localtimestamp, Status = CASE WHEN s.Aborted = 1 THEN 2 ELSE 1 END
            WHERE TransNo = s.InsVersion;
        IF s.Aborted = 0 OR ($3 = 0 AND me.Cleanup = 1) THEN
            DELETE FROM TORDEREL.u_irw_BuchenSession b WHERE b.MdtId = $1 AND b.WJ = $2;
        END IF;
    END IF;
END$$;

CREATE FUNCTION TORDEREL.p_irw_BuchenSession_CheckAbort(MdtId integer, WJ integer, OUT isAborted integer) LANGUAGE plpgsql AS $$
BEGIN
    PERFORM TORDEREL.f_irw_BuchenSession_RemoveDead($1, $2);
    isAborted := CASE WHEN EXISTS (SELECT 1 FROM TORDEREL.u_irw_BuchenSession b WHERE b.MdtId = $1 AND b.WJ = $2 AND b.Aborted = 1) THEN 1 ELSE 0 END;
END$$;

CREATE FUNCTION TORDEREL.p_irw_BuchenSession_Vkz(MdtId integer, WJ integer, Bereich integer, OUT Vkz smallint, OUT InsVerVkz integer,
    OUT return_status integer) LANGUAGE plpgsql AS $$
DECLARE
    session_version integer;
BEGIN
    return_status := 0;
    SELECT b.InsVersion INTO session_version FROM TORDEREL.u_irw_BuchenSession b JOIN TORDEREL.u_irw_BuchenSessionUser u ON u.MdtId = b.MdtId AND u.WJ = b.WJ
        JOIN pg_stat_activity a ON a.pid = u.session_id AND a.backend_start = u.session_start
        WHERE b.MdtId = $1 AND b.WJ = $2 AND a.pid = pg_backend_pid();
    IF NOT FOUND THEN
        return_status := 1;
        RETURN;
    END IF;
    SELECT v.Vkz, v.InsVersion INTO Vkz, InsVerVkz FROM TORDEREL.u_irw_BuchenSessionVkz v
        WHERE v.MdtId = $1 AND v.WJ = $2 AND v.Bereich = $3 AND v.InsVersion = session_version;
    IF NOT FOUND THEN
        INSERT INTO TORDEREL.u_irw_BuchenSessionVkz (MdtId, WJ, Bereich, Vkz, InsVersion)
            SELECT $1, $2, $3, COALESCE(MAX(v.Vkz), 0) + 1, session_version FROM TORDEREL.u_irw_BuchenSessionVkz v WHERE v.MdtId = $1 AND v.WJ = $2 AND v.Bereich = $3
            RETURNING u_irw_BuchenSessionVkz.Vkz, u_irw_BuchenSessionVkz.InsVersion INTO Vkz, InsVerVkz;
    END IF;
END$$;
