-- Stand-in for Microsoft SQL Server (see Program.cs): what T-SQL has and PostgreSQL lacks, created in
-- every database of the stand-in before its schema. Schema tsql comes first on the search path: the types
-- tinyint and bit (domains, sent as SQL Server's tinyint and bit), the built-in functions T-SQL statements
-- call, "+" on strings, and the names of the objects in their original spelling (tsql.names). Schema sys
-- holds the catalog views SQL Server's clients read, built on PostgreSQL's catalog.
CREATE SCHEMA tsql;
CREATE EXTENSION citext SCHEMA tsql;
SET search_path = tsql, pg_catalog, public;

CREATE TABLE tsql.names (lower_name text PRIMARY KEY, name text NOT NULL);
CREATE DOMAIN tsql.tinyint AS integer CHECK (VALUE BETWEEN 0 AND 255);
CREATE DOMAIN tsql.bit AS integer CHECK (VALUE IN (0, 1));

CREATE FUNCTION tsql.orig(text) RETURNS citext LANGUAGE sql STABLE
    AS $$SELECT COALESCE((SELECT name FROM tsql.names WHERE lower_name = lower($1)), $1)::citext$$;

CREATE FUNCTION tsql.concat_text(text, text) RETURNS text LANGUAGE sql IMMUTABLE AS 'SELECT $1 || $2';
CREATE OPERATOR tsql.+ (LEFTARG = text, RIGHTARG = text, FUNCTION = tsql.concat_text);

-- Dates and times
CREATE FUNCTION tsql.getdate() RETURNS timestamp LANGUAGE sql STABLE AS 'SELECT localtimestamp';
CREATE FUNCTION tsql.sysdatetime() RETURNS timestamp LANGUAGE sql STABLE AS 'SELECT localtimestamp';
CREATE FUNCTION tsql.getutcdate() RETURNS timestamp LANGUAGE sql STABLE AS $$SELECT now() AT TIME ZONE 'UTC'$$;
CREATE FUNCTION tsql.sysutcdatetime() RETURNS timestamp LANGUAGE sql STABLE AS $$SELECT now() AT TIME ZONE 'UTC'$$;
CREATE FUNCTION tsql.date_unit(text) RETURNS text LANGUAGE sql IMMUTABLE AS $$
    SELECT CASE lower($1) WHEN 'yyyy' THEN 'year' WHEN 'yy' THEN 'year' WHEN 'qq' THEN 'quarter' WHEN 'q' THEN 'quarter'
        WHEN 'mm' THEN 'month' WHEN 'm' THEN 'month' WHEN 'dd' THEN 'day' WHEN 'd' THEN 'day' WHEN 'dayofyear' THEN 'doy'
        WHEN 'dy' THEN 'doy' WHEN 'y' THEN 'doy' WHEN 'wk' THEN 'week' WHEN 'ww' THEN 'week' WHEN 'weekday' THEN 'isodow'
        WHEN 'dw' THEN 'isodow' WHEN 'hh' THEN 'hour' WHEN 'mi' THEN 'minute' WHEN 'n' THEN 'minute' WHEN 'ss' THEN 'second'
        WHEN 's' THEN 'second' WHEN 'ms' THEN 'milliseconds' ELSE lower($1) END$$;
CREATE FUNCTION tsql.datepart(text, timestamp) RETURNS integer LANGUAGE sql IMMUTABLE
    AS 'SELECT floor(date_part(tsql.date_unit($1), $2))::integer';
CREATE FUNCTION tsql.datename(text, timestamp) RETURNS text LANGUAGE sql IMMUTABLE
    AS $$SELECT CASE tsql.date_unit($1) WHEN 'month' THEN trim(to_char($2, 'Month')) WHEN 'isodow' THEN trim(to_char($2, 'Day'))
        ELSE tsql.datepart($1, $2)::text END$$;
CREATE FUNCTION tsql.dateadd(text, integer, timestamp) RETURNS timestamp LANGUAGE sql IMMUTABLE
    AS $$SELECT $3 + CASE tsql.date_unit($1) WHEN 'quarter' THEN make_interval(months => 3 * $2) WHEN 'doy' THEN make_interval(days => $2)
        WHEN 'isodow' THEN make_interval(days => $2) ELSE ($2 || ' ' || tsql.date_unit($1))::interval END$$;
CREATE FUNCTION tsql.datediff(text, timestamp, timestamp) RETURNS integer LANGUAGE sql IMMUTABLE
    AS $$SELECT CASE tsql.date_unit($1)
        WHEN 'year' THEN date_part('year', $3) - date_part('year', $2)
        WHEN 'quarter' THEN (date_part('year', $3) - date_part('year', $2)) * 4 + date_part('quarter', $3) - date_part('quarter', $2)
        WHEN 'month' THEN (date_part('year', $3) - date_part('year', $2)) * 12 + date_part('month', $3) - date_part('month', $2)
        WHEN 'week' THEN floor((date_trunc('day', $3)::date - date_trunc('day', $2)::date + extract(isodow FROM $2) - 1) / 7.0)
        ELSE floor(extract(epoch FROM date_trunc(CASE tsql.date_unit($1) WHEN 'doy' THEN 'day' WHEN 'isodow' THEN 'day' ELSE tsql.date_unit($1) END, $3)
            - date_trunc(CASE tsql.date_unit($1) WHEN 'doy' THEN 'day' WHEN 'isodow' THEN 'day' ELSE tsql.date_unit($1) END, $2))
            / CASE tsql.date_unit($1) WHEN 'hour' THEN 3600 WHEN 'minute' THEN 60 WHEN 'second' THEN 1 WHEN 'milliseconds' THEN 0.001 ELSE 86400 END)
        END::integer$$;
CREATE FUNCTION tsql.year(timestamp) RETURNS integer LANGUAGE sql IMMUTABLE AS $$SELECT tsql.datepart('year', $1)$$;
CREATE FUNCTION tsql.month(timestamp) RETURNS integer LANGUAGE sql IMMUTABLE AS $$SELECT tsql.datepart('month', $1)$$;
CREATE FUNCTION tsql.day(timestamp) RETURNS integer LANGUAGE sql IMMUTABLE AS $$SELECT tsql.datepart('day', $1)$$;

-- Strings and numbers
CREATE FUNCTION tsql.len(text) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT length(rtrim($1))';
CREATE FUNCTION tsql.charindex(text, text) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT strpos($2, $1)';
CREATE FUNCTION tsql.charindex(text, text, integer) RETURNS integer LANGUAGE sql IMMUTABLE
    AS 'SELECT CASE WHEN strpos(substr($2, $3), $1) = 0 THEN 0 ELSE strpos(substr($2, $3), $1) + $3 - 1 END';
CREATE FUNCTION tsql.replicate(text, integer) RETURNS text LANGUAGE sql IMMUTABLE AS 'SELECT repeat($1, $2)';
CREATE FUNCTION tsql.space(integer) RETURNS text LANGUAGE sql IMMUTABLE AS $$SELECT repeat(' ', $1)$$;
CREATE FUNCTION tsql.quotename(text) RETURNS text LANGUAGE sql IMMUTABLE AS $$SELECT '[' || replace($1, ']', ']]') || ']'$$;
CREATE FUNCTION tsql.quotename(text, text) RETURNS text LANGUAGE sql IMMUTABLE AS
    $$SELECT CASE $2 WHEN '[' THEN tsql.quotename($1) ELSE $2 || replace($1, $2, $2 || $2) || $2 END$$;
CREATE FUNCTION tsql.isnumeric(text) RETURNS integer LANGUAGE sql IMMUTABLE
    AS $$SELECT CASE WHEN $1 ~ '^\s*[-+]?([0-9]+\.?[0-9]*|\.[0-9]+)\s*$' THEN 1 ELSE 0 END$$;
CREATE FUNCTION tsql.iif(boolean, anycompatible, anycompatible) RETURNS anycompatible LANGUAGE sql IMMUTABLE
    AS 'SELECT CASE WHEN $1 THEN $2 ELSE $3 END';
CREATE FUNCTION tsql.round(double precision, integer) RETURNS double precision LANGUAGE sql IMMUTABLE AS 'SELECT round($1::numeric, $2)::double precision';
CREATE FUNCTION tsql.trunc(double precision, integer) RETURNS double precision LANGUAGE sql IMMUTABLE AS 'SELECT trunc($1::numeric, $2)::double precision';
CREATE FUNCTION tsql.newid() RETURNS uuid LANGUAGE sql VOLATILE AS 'SELECT gen_random_uuid()';
CREATE FUNCTION tsql.scope_identity() RETURNS numeric LANGUAGE sql VOLATILE AS 'SELECT lastval()::numeric';

-- Names and ids of objects
CREATE FUNCTION tsql.pg_name(text) RETURNS text LANGUAGE sql IMMUTABLE AS $$
    SELECT string_agg(quote_ident(CASE WHEN p = 'dbo' THEN 'public' ELSE p END), '.' ORDER BY n)
    FROM (SELECT lower(btrim(part, '[]"')) AS p, n, count(*) OVER () AS total
          FROM unnest(string_to_array($1, '.')) WITH ORDINALITY AS x(part, n)) parts
    WHERE n > total - 2 AND p <> ''$$;
CREATE FUNCTION tsql.object_id(text, text DEFAULT NULL) RETURNS integer LANGUAGE sql STABLE AS $$
    SELECT COALESCE(to_regclass(tsql.pg_name($1))::oid,
        (SELECT p.oid FROM pg_proc p WHERE p.oid = to_regproc(tsql.pg_name($1)))) ::integer$$;
CREATE FUNCTION tsql.schema_name(integer) RETURNS citext LANGUAGE sql STABLE AS 'SELECT tsql.orig(nspname) FROM pg_namespace WHERE oid = $1';
CREATE FUNCTION tsql.schema_id(text) RETURNS integer LANGUAGE sql STABLE AS 'SELECT oid::integer FROM pg_namespace WHERE nspname = lower($1)';
CREATE FUNCTION tsql.db_name() RETURNS citext LANGUAGE sql STABLE AS 'SELECT tsql.orig(current_database())';
CREATE FUNCTION tsql.db_name(integer) RETURNS citext LANGUAGE sql STABLE AS 'SELECT tsql.orig(datname) FROM pg_database WHERE oid = $1';
CREATE FUNCTION tsql.db_id() RETURNS integer LANGUAGE sql STABLE AS 'SELECT oid::integer FROM pg_database WHERE datname = current_database()';
CREATE FUNCTION tsql.user_name() RETURNS text LANGUAGE sql STABLE AS $$SELECT 'dbo'::text$$;
CREATE FUNCTION tsql.suser_sname() RETURNS text LANGUAGE sql STABLE AS 'SELECT current_user::text';
CREATE FUNCTION tsql.host_name() RETURNS text LANGUAGE sql STABLE AS $$SELECT 'localhost'::text$$;
CREATE FUNCTION tsql.app_name() RETURNS text LANGUAGE sql STABLE AS $$SELECT current_setting('application_name')$$;

-- The catalog views
CREATE SCHEMA sys;
CREATE VIEW sys.types (system_type_id, user_type_id, name, max_length) AS
    SELECT id::tsql.tinyint, id, name::citext, len::smallint FROM (VALUES (56, 'int', 4), (127, 'bigint', 8), (52, 'smallint', 2),
        (48, 'tinyint', 1), (104, 'bit', 1), (106, 'decimal', 17), (62, 'float', 8), (59, 'real', 4), (231, 'nvarchar', 8000),
        (239, 'nchar', 8000), (61, 'datetime', 8), (43, 'datetimeoffset', 10), (40, 'date', 3), (41, 'time', 5),
        (36, 'uniqueidentifier', 16), (165, 'varbinary', 8000), (241, 'xml', -1)) AS t(id, name, len);
CREATE FUNCTION tsql.type_name(integer) RETURNS citext LANGUAGE sql STABLE AS 'SELECT name FROM sys.types WHERE user_type_id = $1';
CREATE FUNCTION tsql.sys_type_id(oid) RETURNS integer LANGUAGE sql STABLE AS $$
    SELECT CASE typname WHEN 'int4' THEN 56 WHEN 'int8' THEN 127 WHEN 'int2' THEN 52 WHEN 'tinyint' THEN 48 WHEN 'bit' THEN 104
        WHEN 'bool' THEN 104 WHEN 'numeric' THEN 106 WHEN 'float8' THEN 62 WHEN 'float4' THEN 59 WHEN 'bpchar' THEN 239
        WHEN 'timestamp' THEN 61 WHEN 'timestamptz' THEN 43 WHEN 'date' THEN 40 WHEN 'time' THEN 41 WHEN 'uuid' THEN 36
        WHEN 'bytea' THEN 165 WHEN 'xml' THEN 241 ELSE 231 END FROM pg_type WHERE oid = $1$$;
CREATE FUNCTION tsql.max_length(oid, integer) RETURNS integer LANGUAGE sql STABLE AS $$
    SELECT CASE WHEN typname IN ('varchar', 'bpchar') AND $2 > 4 THEN ($2 - 4) * 2 WHEN typname IN ('text', 'bytea', 'xml', 'citext') THEN -1
        WHEN typname = 'numeric' THEN 9 WHEN typname IN ('tinyint', 'bit') THEN 1 WHEN typlen > 0 THEN typlen ELSE -1 END
        FROM pg_type WHERE oid = $1$$;
CREATE VIEW sys.schemas AS SELECT oid::integer AS schema_id, tsql.orig(nspname) AS name FROM pg_namespace;
CREATE VIEW sys.objects AS
    SELECT c.oid::integer AS object_id, tsql.orig(c.relname) AS name, c.relnamespace::integer AS schema_id, 0 AS parent_object_id,
        (CASE c.relkind WHEN 'v' THEN 'V ' ELSE 'U ' END)::char(2) AS type,
        (CASE c.relkind WHEN 'v' THEN 'VIEW' ELSE 'USER_TABLE' END)::citext AS type_desc
    FROM pg_class c WHERE c.relkind IN ('r', 'v', 'p')
    UNION ALL
    SELECT p.oid::integer, tsql.orig(p.proname), p.pronamespace::integer, 0, (CASE WHEN p.proretset THEN 'TF' ELSE 'FN' END)::char(2),
        (CASE WHEN p.proretset THEN 'SQL_TABLE_VALUED_FUNCTION' ELSE 'SQL_SCALAR_FUNCTION' END)::citext
    FROM pg_proc p WHERE p.prokind = 'f';
CREATE VIEW sys.tables AS SELECT object_id, name, schema_id, type, type_desc FROM sys.objects WHERE type = 'U ';
CREATE VIEW sys.views AS SELECT object_id, name, schema_id, type, type_desc FROM sys.objects WHERE type = 'V ';
CREATE VIEW sys.columns AS
    SELECT a.attrelid::integer AS object_id, tsql.orig(a.attname) AS name, a.attnum::integer AS column_id,
        tsql.sys_type_id(a.atttypid)::tsql.tinyint AS system_type_id, tsql.sys_type_id(a.atttypid) AS user_type_id,
        tsql.max_length(a.atttypid, a.atttypmod)::smallint AS max_length,
        (CASE WHEN a.atttypmod > 4 AND a.atttypid = 'numeric'::regtype THEN ((a.atttypmod - 4) >> 16) & 255 ELSE 0 END)::tsql.tinyint AS precision,
        (CASE WHEN a.atttypmod > 4 AND a.atttypid = 'numeric'::regtype THEN (a.atttypmod - 4) & 255 ELSE 0 END)::tsql.tinyint AS scale,
        (CASE WHEN a.attnotnull THEN 0 ELSE 1 END)::tsql.bit AS is_nullable,
        (CASE WHEN a.attidentity <> '' THEN 1 ELSE 0 END)::tsql.bit AS is_identity,
        COALESCE(d.oid::integer, 0) AS default_object_id
    FROM pg_attribute a LEFT JOIN pg_attrdef d ON d.adrelid = a.attrelid AND d.adnum = a.attnum
    WHERE a.attnum > 0 AND NOT a.attisdropped
    UNION ALL
    SELECT p.oid::integer, tsql.orig(x.name), (row_number() OVER (PARTITION BY p.oid ORDER BY x.n))::integer,
        tsql.sys_type_id(x.type)::tsql.tinyint, tsql.sys_type_id(x.type), tsql.max_length(x.type, -1)::smallint, 0::tsql.tinyint,
        0::tsql.tinyint, 1::tsql.bit, 0::tsql.bit, 0
    FROM pg_proc p CROSS JOIN LATERAL unnest(p.proargnames, p.proargmodes::text[], p.proallargtypes) WITH ORDINALITY AS x(name, mode, type, n)
    WHERE p.proretset AND x.mode = 't';
CREATE VIEW sys.indexes AS
    SELECT i.indrelid::integer AS object_id, i.indexrelid::integer AS index_id, tsql.orig(c.relname) AS name,
        (CASE WHEN i.indisprimary THEN 1 ELSE 0 END)::tsql.bit AS is_primary_key, (CASE WHEN i.indisunique THEN 1 ELSE 0 END)::tsql.bit AS is_unique,
        2::tsql.tinyint AS type
    FROM pg_index i JOIN pg_class c ON c.oid = i.indexrelid;
CREATE VIEW sys.index_columns AS
    SELECT i.indrelid::integer AS object_id, i.indexrelid::integer AS index_id, k.n::integer AS index_column_id,
        k.attnum::integer AS column_id, k.n::tsql.tinyint AS key_ordinal, 0::tsql.bit AS is_included_column
    FROM pg_index i CROSS JOIN LATERAL unnest(i.indkey::smallint[]) WITH ORDINALITY AS k(attnum, n);
CREATE VIEW sys.default_constraints AS
    SELECT d.oid::integer AS object_id, ('DF_' || c.relname || '_' || a.attname)::citext AS name, d.adrelid::integer AS parent_object_id,
        d.adnum::integer AS parent_column_id, ('(' || pg_get_expr(d.adbin, d.adrelid) || ')')::text AS definition
    FROM pg_attrdef d JOIN pg_class c ON c.oid = d.adrelid JOIN pg_attribute a ON a.attrelid = d.adrelid AND a.attnum = d.adnum;
-- PostgreSQL reads committed rows from snapshots: read-committed snapshot isolation is on in every database.
-- A detached database is kept without connections (datallowconn) until it is attached again: it is not listed.
CREATE VIEW sys.databases AS SELECT tsql.orig(datname) AS name, oid::integer AS database_id, 1::tsql.bit AS is_read_committed_snapshot_on
    FROM pg_database WHERE NOT datistemplate AND datallowconn;
-- The files of the databases created with files (CREATE DATABASE ... ON (FILENAME = ...)), held in master's table; the
-- row of a detached database names the database it is kept as (kept_as) until it is attached again.
CREATE TABLE tsql.master_files (database_name text NOT NULL, file_id integer NOT NULL, type integer NOT NULL, name text,
    physical_name text NOT NULL, kept_as text);
CREATE VIEW sys.master_files AS SELECT d.oid::integer AS database_id, f.file_id, f.type::tsql.tinyint AS type, f.name::citext AS name,
    f.physical_name::citext AS physical_name FROM tsql.master_files f JOIN pg_database d ON d.datname = lower(f.database_name) WHERE f.kept_as IS NULL;

-- INFORMATION_SCHEMA in T-SQL's form (the translator reads it here): the tables and views of the database.
CREATE SCHEMA information_schema_tsql;
CREATE VIEW information_schema_tsql.tables AS
    SELECT tsql.db_name() AS table_catalog, tsql.orig(n.nspname) AS table_schema, tsql.orig(c.relname) AS table_name,
        (CASE c.relkind WHEN 'v' THEN 'VIEW' ELSE 'BASE TABLE' END)::varchar(10) AS table_type
    FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace
    WHERE c.relkind IN ('r', 'v', 'p') AND n.nspname NOT IN ('pg_catalog', 'information_schema', 'information_schema_tsql', 'tsql', 'sys')
        AND n.nspname NOT LIKE 'pg\_%';
INSERT INTO tsql.names VALUES ('table_catalog', 'TABLE_CATALOG'), ('table_schema', 'TABLE_SCHEMA'), ('table_name', 'TABLE_NAME'),
    ('table_type', 'TABLE_TYPE');

-- The parameters of the procedures (functions) of the database, in their order, as INFORMATION_SCHEMA.PARAMETERS
-- names them (with @; the result of a function returning a table is no parameter).
CREATE VIEW information_schema_tsql.parameters AS
    SELECT tsql.db_name() AS specific_catalog, tsql.orig(n.nspname) AS specific_schema, tsql.orig(p.proname) AS specific_name,
        a.i::integer AS ordinal_position, ('@' || tsql.orig(a.name))::citext AS parameter_name,
        (CASE WHEN p.proargmodes IS NULL OR p.proargmodes[a.i] = 'i' THEN 'IN' ELSE 'INOUT' END)::varchar(10) AS parameter_mode
    FROM pg_proc p JOIN pg_namespace n ON n.oid = p.pronamespace CROSS JOIN LATERAL unnest(p.proargnames) WITH ORDINALITY AS a(name, i)
    WHERE n.nspname NOT IN ('pg_catalog', 'information_schema', 'information_schema_tsql', 'tsql', 'sys') AND n.nspname NOT LIKE 'pg\_%'
        AND (p.proargmodes IS NULL OR p.proargmodes[a.i] IN ('i', 'o', 'b'));
INSERT INTO tsql.names VALUES ('specific_catalog', 'SPECIFIC_CATALOG'), ('specific_schema', 'SPECIFIC_SCHEMA'),
    ('specific_name', 'SPECIFIC_NAME'), ('ordinal_position', 'ORDINAL_POSITION'), ('parameter_name', 'PARAMETER_NAME'),
    ('parameter_mode', 'PARAMETER_MODE');

-- The columns of a table and their collations, as a bulk copy reads them (EXEC tempdb..sp_tablecollations_100 N'name';
-- the stand-in keeps no collation: none is named).
CREATE FUNCTION public.sp_tablecollations_100(object text)
    RETURNS TABLE (colid integer, name text, tds_collation bytea, collation_name text) LANGUAGE sql STABLE AS $$
    SELECT a.attnum::integer, tsql.orig(a.attname)::text, NULL::bytea, NULL::text FROM pg_attribute a
    WHERE a.attrelid = to_regclass(tsql.pg_name(CASE WHEN $1 LIKE '.%' THEN substr($1, 2) ELSE $1 END)) AND a.attnum > 0 AND NOT a.attisdropped
    ORDER BY a.attnum$$;
