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
