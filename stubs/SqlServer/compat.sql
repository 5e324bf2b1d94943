-- Stand-in for SQL Server: compatibility objects that the T-SQL translation relies on in
-- PostgreSQL (case-insensitive strings, string + string, T-SQL built-in functions, catalog views).
-- Run by the stand-in on its database at start and at load; safe to run again.
CREATE EXTENSION IF NOT EXISTS citext;

DO $$ BEGIN CREATE DOMAIN tsql_bit AS smallint; EXCEPTION WHEN duplicate_object THEN NULL; END $$;

CREATE TABLE IF NOT EXISTS tds_procedures (name text PRIMARY KEY, definition text NOT NULL);
CREATE TABLE IF NOT EXISTS tds_names (lname text PRIMARY KEY, name text NOT NULL, isbit boolean NOT NULL DEFAULT false);
ALTER TABLE tds_names ADD COLUMN IF NOT EXISTS blank text;

-- int -> bit domain assignment (INSERT ... VALUES (1) into a bit column works already: smallint)

-- string + string
CREATE OR REPLACE FUNCTION tds_concat(a text, b text) RETURNS citext LANGUAGE sql IMMUTABLE STRICT
AS $$ SELECT (a || b)::citext $$;
DO $$ BEGIN
  CREATE OPERATOR + (LEFTARG = text, RIGHTARG = text, FUNCTION = tds_concat);
EXCEPTION WHEN duplicate_function OR duplicate_object THEN NULL; END $$;

-- datetime + days, datetime - days
CREATE OR REPLACE FUNCTION tds_ts_add(a timestamp, b numeric) RETURNS timestamp LANGUAGE sql IMMUTABLE STRICT
AS $$ SELECT a + b * interval '1 day' $$;
CREATE OR REPLACE FUNCTION tds_ts_sub(a timestamp, b numeric) RETURNS timestamp LANGUAGE sql IMMUTABLE STRICT
AS $$ SELECT a - b * interval '1 day' $$;
DO $$ BEGIN
  CREATE OPERATOR + (LEFTARG = timestamp, RIGHTARG = numeric, FUNCTION = tds_ts_add);
EXCEPTION WHEN duplicate_function OR duplicate_object THEN NULL; END $$;
DO $$ BEGIN
  CREATE OPERATOR - (LEFTARG = timestamp, RIGHTARG = numeric, FUNCTION = tds_ts_sub);
EXCEPTION WHEN duplicate_function OR duplicate_object THEN NULL; END $$;
CREATE OR REPLACE FUNCTION tds_ts_addi(a timestamp, b integer) RETURNS timestamp LANGUAGE sql IMMUTABLE STRICT
AS $$ SELECT a + b * interval '1 day' $$;
CREATE OR REPLACE FUNCTION tds_ts_subi(a timestamp, b integer) RETURNS timestamp LANGUAGE sql IMMUTABLE STRICT
AS $$ SELECT a - b * interval '1 day' $$;
DO $$ BEGIN
  CREATE OPERATOR + (LEFTARG = timestamp, RIGHTARG = integer, FUNCTION = tds_ts_addi);
EXCEPTION WHEN duplicate_function OR duplicate_object THEN NULL; END $$;
DO $$ BEGIN
  CREATE OPERATOR - (LEFTARG = timestamp, RIGHTARG = integer, FUNCTION = tds_ts_subi);
EXCEPTION WHEN duplicate_function OR duplicate_object THEN NULL; END $$;

-- citext-keeping string functions (SQL Server compares their results case-insensitively too)
CREATE OR REPLACE FUNCTION "substring"(s citext, start integer, len integer) RETURNS citext LANGUAGE sql IMMUTABLE
AS $$ SELECT pg_catalog.substr(s::text, GREATEST(start, 1), GREATEST(len - (GREATEST(1 - start, 0)), 0))::citext $$;
CREATE OR REPLACE FUNCTION "left"(s citext, n integer) RETURNS citext LANGUAGE sql IMMUTABLE
AS $$ SELECT pg_catalog."left"(s::text, GREATEST(n, 0))::citext $$;
CREATE OR REPLACE FUNCTION "right"(s citext, n integer) RETURNS citext LANGUAGE sql IMMUTABLE
AS $$ SELECT pg_catalog."right"(s::text, GREATEST(n, 0))::citext $$;
CREATE OR REPLACE FUNCTION ltrim(s citext) RETURNS citext LANGUAGE sql IMMUTABLE
AS $$ SELECT pg_catalog.ltrim(s::text)::citext $$;
CREATE OR REPLACE FUNCTION rtrim(s citext) RETURNS citext LANGUAGE sql IMMUTABLE
AS $$ SELECT pg_catalog.rtrim(s::text)::citext $$;

-- date and time
CREATE OR REPLACE FUNCTION getdate() RETURNS timestamp LANGUAGE sql VOLATILE
AS $$ SELECT clock_timestamp()::timestamp(3) $$;
CREATE OR REPLACE FUNCTION getutcdate() RETURNS timestamp LANGUAGE sql VOLATILE
AS $$ SELECT (clock_timestamp() AT TIME ZONE 'UTC')::timestamp(3) $$;

CREATE OR REPLACE FUNCTION tds_unit(u text) RETURNS text LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE lower(u)
    WHEN 'year' THEN 'year' WHEN 'yy' THEN 'year' WHEN 'yyyy' THEN 'year'
    WHEN 'quarter' THEN 'quarter' WHEN 'qq' THEN 'quarter' WHEN 'q' THEN 'quarter'
    WHEN 'month' THEN 'month' WHEN 'mm' THEN 'month' WHEN 'm' THEN 'month'
    WHEN 'dayofyear' THEN 'dayofyear' WHEN 'dy' THEN 'dayofyear' WHEN 'y' THEN 'dayofyear'
    WHEN 'day' THEN 'day' WHEN 'dd' THEN 'day' WHEN 'd' THEN 'day'
    WHEN 'week' THEN 'week' WHEN 'wk' THEN 'week' WHEN 'ww' THEN 'week'
    WHEN 'weekday' THEN 'weekday' WHEN 'dw' THEN 'weekday' WHEN 'w' THEN 'weekday'
    WHEN 'hour' THEN 'hour' WHEN 'hh' THEN 'hour'
    WHEN 'minute' THEN 'minute' WHEN 'mi' THEN 'minute' WHEN 'n' THEN 'minute'
    WHEN 'second' THEN 'second' WHEN 'ss' THEN 'second' WHEN 's' THEN 'second'
    WHEN 'millisecond' THEN 'millisecond' WHEN 'ms' THEN 'millisecond'
    ELSE lower(u) END $$;

CREATE OR REPLACE FUNCTION dateadd(u text, n numeric, d timestamp) RETURNS timestamp LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE tds_unit(u)
    WHEN 'year' THEN d + trunc(n) * interval '1 year'
    WHEN 'quarter' THEN d + trunc(n) * interval '3 month'
    WHEN 'month' THEN d + trunc(n) * interval '1 month'
    WHEN 'week' THEN d + trunc(n) * interval '7 day'
    WHEN 'hour' THEN d + trunc(n) * interval '1 hour'
    WHEN 'minute' THEN d + trunc(n) * interval '1 minute'
    WHEN 'second' THEN d + trunc(n) * interval '1 second'
    WHEN 'millisecond' THEN d + trunc(n) * interval '1 millisecond'
    ELSE d + trunc(n) * interval '1 day' END $$;
-- a float count (DATEADD(dd, -convert(float, '3'), d)) is truncated to a whole number, as SQL Server does
CREATE OR REPLACE FUNCTION dateadd(u text, n double precision, d timestamp) RETURNS timestamp LANGUAGE sql IMMUTABLE AS $$ SELECT dateadd(u, n::numeric, d) $$;

CREATE OR REPLACE FUNCTION datediff(u text, a timestamp, b timestamp) RETURNS integer LANGUAGE sql IMMUTABLE AS $$
  SELECT (CASE tds_unit(u)
    WHEN 'year' THEN extract(year FROM b) - extract(year FROM a)
    WHEN 'quarter' THEN (extract(year FROM b) - extract(year FROM a)) * 4 + extract(quarter FROM b) - extract(quarter FROM a)
    WHEN 'month' THEN (extract(year FROM b) - extract(year FROM a)) * 12 + extract(month FROM b) - extract(month FROM a)
    WHEN 'week' THEN ((b::date - extract(dow FROM b)::int) - (a::date - extract(dow FROM a)::int)) / 7
    WHEN 'hour' THEN floor(extract(epoch FROM date_trunc('hour', b) - date_trunc('hour', a)) / 3600)
    WHEN 'minute' THEN floor(extract(epoch FROM date_trunc('minute', b) - date_trunc('minute', a)) / 60)
    WHEN 'second' THEN floor(extract(epoch FROM date_trunc('second', b) - date_trunc('second', a)))
    WHEN 'millisecond' THEN floor(extract(epoch FROM b - a) * 1000)
    ELSE b::date - a::date END)::integer $$;

CREATE OR REPLACE FUNCTION datepart(u text, d timestamp) RETURNS integer LANGUAGE sql IMMUTABLE AS $$
  SELECT (CASE tds_unit(u)
    WHEN 'year' THEN extract(year FROM d) WHEN 'quarter' THEN extract(quarter FROM d)
    WHEN 'month' THEN extract(month FROM d) WHEN 'dayofyear' THEN extract(doy FROM d)
    WHEN 'week' THEN floor((extract(doy FROM d) + extract(dow FROM date_trunc('year', d)) - 1) / 7) + 1
    WHEN 'weekday' THEN extract(dow FROM d) + 1
    WHEN 'hour' THEN extract(hour FROM d) WHEN 'minute' THEN extract(minute FROM d)
    WHEN 'second' THEN floor(extract(second FROM d))
    WHEN 'millisecond' THEN floor(extract(milliseconds FROM d)) - floor(extract(second FROM d)) * 1000
    ELSE extract(day FROM d) END)::integer $$;

CREATE OR REPLACE FUNCTION datename(u text, d timestamp) RETURNS citext LANGUAGE sql IMMUTABLE AS $$
  SELECT (CASE tds_unit(u) WHEN 'month' THEN trim(to_char(d, 'Month')) WHEN 'weekday' THEN trim(to_char(d, 'Day'))
    ELSE datepart(u, d)::text END)::citext $$;

CREATE OR REPLACE FUNCTION year(d timestamp) RETURNS integer LANGUAGE sql IMMUTABLE AS $$ SELECT extract(year FROM d)::integer $$;
CREATE OR REPLACE FUNCTION month(d timestamp) RETURNS integer LANGUAGE sql IMMUTABLE AS $$ SELECT extract(month FROM d)::integer $$;
CREATE OR REPLACE FUNCTION day(d timestamp) RETURNS integer LANGUAGE sql IMMUTABLE AS $$ SELECT extract(day FROM d)::integer $$;
CREATE OR REPLACE FUNCTION eomonth(d timestamp, add integer DEFAULT 0) RETURNS date LANGUAGE sql IMMUTABLE AS $$
  SELECT (date_trunc('month', d) + (add + 1) * interval '1 month' - interval '1 day')::date $$;
CREATE OR REPLACE FUNCTION isdate(s text) RETURNS integer LANGUAGE plpgsql IMMUTABLE AS $$
BEGIN
  IF s IS NULL OR trim(s) = '' THEN RETURN 0; END IF;
  PERFORM s::timestamp; RETURN 1;
EXCEPTION WHEN others THEN RETURN 0;
END $$;

-- strings
CREATE OR REPLACE FUNCTION len(s text) RETURNS integer LANGUAGE sql IMMUTABLE AS $$ SELECT length(rtrim(s)) $$;
CREATE OR REPLACE FUNCTION len(n numeric) RETURNS integer LANGUAGE sql IMMUTABLE AS $$ SELECT length(n::text) $$;
CREATE OR REPLACE FUNCTION datalength(s text) RETURNS integer LANGUAGE sql IMMUTABLE AS $$ SELECT octet_length(s) $$;
CREATE OR REPLACE FUNCTION datalength(b bytea) RETURNS integer LANGUAGE sql IMMUTABLE AS $$ SELECT octet_length(b) $$;
CREATE OR REPLACE FUNCTION charindex(sub text, s text, start integer DEFAULT 1) RETURNS integer LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE WHEN sub IS NULL OR s IS NULL THEN NULL
    WHEN strpos(lower(substr(s, GREATEST(start, 1))), lower(sub)) = 0 THEN 0
    ELSE strpos(lower(substr(s, GREATEST(start, 1))), lower(sub)) + GREATEST(start, 1) - 1 END $$;
CREATE OR REPLACE FUNCTION patindex(pattern text, s text) RETURNS integer LANGUAGE sql IMMUTABLE AS $$
  SELECT COALESCE(regexp_instr(s, (CASE WHEN left(pattern, 1) = '%' THEN '' ELSE '^' END)
    || replace(replace(regexp_replace(trim(both '%' FROM pattern), '([.^$*+?(){}|\\])', '\\\1', 'g'), '%', '.*'), '_', '.')
    || (CASE WHEN right(pattern, 1) = '%' THEN '' ELSE '$' END), 1, 1, 0, 'i'), 0) $$;
CREATE OR REPLACE FUNCTION stuff(s text, start integer, len integer, repl text) RETURNS citext LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE WHEN start < 1 OR start > length(s) + 1 THEN NULL
    ELSE (substr(s, 1, start - 1) || COALESCE(repl, '') || substr(s, start + len))::citext END $$;
CREATE OR REPLACE FUNCTION space(n integer) RETURNS text LANGUAGE sql IMMUTABLE AS $$ SELECT repeat(' ', n) $$;
CREATE OR REPLACE FUNCTION str(x double precision, len integer DEFAULT 10, decimals integer DEFAULT 0) RETURNS text LANGUAGE sql IMMUTABLE AS $$
  SELECT lpad(round(x::numeric, decimals)::text, len) $$;
CREATE OR REPLACE FUNCTION isnumeric(s text) RETURNS integer LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE WHEN s ~ '^\s*[-+]?(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?\s*$' THEN 1 ELSE 0 END $$;
CREATE OR REPLACE FUNCTION isnumeric(n numeric) RETURNS integer LANGUAGE sql IMMUTABLE AS $$ SELECT CASE WHEN n IS NULL THEN 0 ELSE 1 END $$;

-- numbers
CREATE OR REPLACE FUNCTION round(x double precision, n integer) RETURNS double precision LANGUAGE sql IMMUTABLE AS $$
  SELECT round(x::numeric, n)::double precision $$;
CREATE OR REPLACE FUNCTION round(x numeric, n integer, f integer) RETURNS numeric LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE WHEN f = 0 THEN round(x, n) ELSE trunc(x, n) END $$;
CREATE OR REPLACE FUNCTION square(x double precision) RETURNS double precision LANGUAGE sql IMMUTABLE AS $$ SELECT x * x $$;

-- conversions used by CONVERT/CAST
CREATE OR REPLACE FUNCTION tds_datestyle(d timestamp, style integer) RETURNS text LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE COALESCE(style, 0)
    WHEN 1 THEN to_char(d, 'MM/DD/YY') WHEN 101 THEN to_char(d, 'MM/DD/YYYY')
    WHEN 2 THEN to_char(d, 'YY.MM.DD') WHEN 102 THEN to_char(d, 'YYYY.MM.DD')
    WHEN 3 THEN to_char(d, 'DD/MM/YY') WHEN 103 THEN to_char(d, 'DD/MM/YYYY')
    WHEN 4 THEN to_char(d, 'DD.MM.YY') WHEN 104 THEN to_char(d, 'DD.MM.YYYY')
    WHEN 5 THEN to_char(d, 'DD-MM-YY') WHEN 105 THEN to_char(d, 'DD-MM-YYYY')
    WHEN 6 THEN to_char(d, 'DD Mon YY') WHEN 106 THEN to_char(d, 'DD Mon YYYY')
    WHEN 7 THEN to_char(d, 'Mon DD, YY') WHEN 107 THEN to_char(d, 'Mon DD, YYYY')
    WHEN 8 THEN to_char(d, 'HH24:MI:SS') WHEN 108 THEN to_char(d, 'HH24:MI:SS') WHEN 24 THEN to_char(d, 'HH24:MI:SS')
    WHEN 10 THEN to_char(d, 'MM-DD-YY') WHEN 110 THEN to_char(d, 'MM-DD-YYYY')
    WHEN 11 THEN to_char(d, 'YY/MM/DD') WHEN 111 THEN to_char(d, 'YYYY/MM/DD')
    WHEN 12 THEN to_char(d, 'YYMMDD') WHEN 112 THEN to_char(d, 'YYYYMMDD')
    WHEN 13 THEN to_char(d, 'DD Mon YYYY HH24:MI:SS:MS') WHEN 113 THEN to_char(d, 'DD Mon YYYY HH24:MI:SS:MS')
    WHEN 14 THEN to_char(d, 'HH24:MI:SS:MS') WHEN 114 THEN to_char(d, 'HH24:MI:SS:MS')
    WHEN 20 THEN to_char(d, 'YYYY-MM-DD HH24:MI:SS') WHEN 120 THEN to_char(d, 'YYYY-MM-DD HH24:MI:SS')
    WHEN 21 THEN to_char(d, 'YYYY-MM-DD HH24:MI:SS.MS') WHEN 121 THEN to_char(d, 'YYYY-MM-DD HH24:MI:SS.MS')
    WHEN 25 THEN to_char(d, 'YYYY-MM-DD HH24:MI:SS.MS')
    WHEN 23 THEN to_char(d, 'YYYY-MM-DD')
    WHEN 126 THEN to_char(d, 'YYYY-MM-DD"T"HH24:MI:SS.MS') WHEN 127 THEN to_char(d, 'YYYY-MM-DD"T"HH24:MI:SS.MS')
    WHEN 9 THEN to_char(d, 'Mon DD YYYY HH12:MI:SS:MSAM') WHEN 109 THEN to_char(d, 'Mon DD YYYY HH12:MI:SS:MSAM')
    ELSE replace(to_char(d, 'Mon DD YYYY HH12:MIAM'), ' 0', '  ') END $$;

CREATE OR REPLACE FUNCTION tds_str(v anyelement, style integer DEFAULT 0, len integer DEFAULT NULL) RETURNS citext LANGUAGE plpgsql STABLE AS $$
DECLARE r text; t regtype := pg_typeof(v);
BEGIN
  IF v IS NULL THEN RETURN NULL; END IF;
  IF t IN ('timestamp without time zone'::regtype, 'timestamp with time zone'::regtype, 'date'::regtype) THEN
    r := tds_datestyle(v::timestamp, style);
  ELSIF t = 'uuid'::regtype THEN r := upper(v::text);
  ELSIF t = 'boolean'::regtype THEN r := CASE WHEN v::text = 'true' THEN '1' ELSE '0' END;
  ELSIF t IN ('double precision'::regtype, 'real'::regtype) AND style = 0 THEN
    r := CASE WHEN abs(v::double precision) >= 1e6 OR (v::double precision <> 0 AND abs(v::double precision) < 1e-4)
              THEN to_char(v::double precision, '9.99999EEEE') ELSE round(v::numeric, 4)::double precision::text END;
  ELSE r := v::text;
  END IF;
  IF len IS NOT NULL AND len > 0 THEN r := substr(r, 1, len); END IF;
  RETURN r::citext;
END $$;
CREATE OR REPLACE FUNCTION tds_str(v text, style integer DEFAULT 0, len integer DEFAULT NULL) RETURNS citext LANGUAGE sql IMMUTABLE AS $$
  SELECT (CASE WHEN len IS NOT NULL AND len > 0 THEN substr(v, 1, len) ELSE v END)::citext $$;

CREATE OR REPLACE FUNCTION tds_todate(s text, style integer) RETURNS timestamp LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE WHEN s IS NULL THEN NULL::timestamp WHEN trim(s) = '' THEN '1900-01-01'::timestamp
    WHEN style IN (101, 1) THEN to_timestamp(s, 'MM/DD/YYYY HH24:MI:SS')::timestamp
    WHEN style IN (103, 3) THEN to_timestamp(s, 'DD/MM/YYYY HH24:MI:SS')::timestamp
    WHEN style IN (104, 4) THEN to_timestamp(s, 'DD.MM.YYYY HH24:MI:SS')::timestamp
    WHEN style IN (105, 5) THEN to_timestamp(s, 'DD-MM-YYYY HH24:MI:SS')::timestamp
    WHEN style IN (112, 12) THEN to_timestamp(s, 'YYYYMMDD')::timestamp
    ELSE s::timestamp END $$;

CREATE OR REPLACE FUNCTION tds_bit(v anyelement) RETURNS smallint LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE WHEN v IS NULL THEN NULL WHEN lower(v::text) IN ('0', 'false', 'f', '') THEN 0 ELSE 1 END::smallint $$;
CREATE OR REPLACE FUNCTION tds_bit(v text) RETURNS smallint LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE WHEN v IS NULL THEN NULL WHEN lower(v) IN ('0', 'false', 'f', '') THEN 0 ELSE 1 END::smallint $$;

-- identity and objects
CREATE OR REPLACE FUNCTION scope_identity() RETURNS numeric LANGUAGE plpgsql VOLATILE AS $$
BEGIN RETURN lastval(); EXCEPTION WHEN others THEN RETURN NULL; END $$;
CREATE OR REPLACE FUNCTION ident_current(t text) RETURNS numeric LANGUAGE plpgsql VOLATILE AS $$
DECLARE s text; r numeric;
BEGIN
  SELECT pg_get_serial_sequence(quote_ident(lower(regexp_replace(t, '^.*\.|\[|\]', '', 'g'))), a.attname) INTO s
    FROM pg_attribute a WHERE a.attrelid = to_regclass(quote_ident(lower(regexp_replace(t, '^.*\.|\[|\]', '', 'g')))) AND a.attidentity <> '' LIMIT 1;
  IF s IS NULL THEN RETURN NULL; END IF;
  EXECUTE 'SELECT last_value FROM ' || s INTO r;
  RETURN r;
END $$;
CREATE OR REPLACE FUNCTION object_id(name text, kind text DEFAULT NULL) RETURNS integer LANGUAGE plpgsql STABLE AS $$
DECLARE n text := lower(regexp_replace(regexp_replace(name, '\[|\]|"', '', 'g'), '^.*\.', '')); r oid;
BEGIN
  IF n LIKE '#%' THEN
    SELECT c.oid INTO r FROM pg_class c WHERE c.relname = n AND c.relnamespace = pg_my_temp_schema();
  ELSE
    SELECT c.oid INTO r FROM pg_class c WHERE c.relname = n AND c.relnamespace = 'public'::regnamespace
      AND c.relkind IN ('r', 'v', 'm', 'p', 'i', 'S');
  END IF;
  IF r IS NOT NULL THEN RETURN r::integer; END IF;
  IF EXISTS (SELECT 1 FROM tds_procedures p WHERE p.name = n) THEN RETURN hashtext(n) & 2147483647; END IF;
  SELECT p.oid INTO r FROM pg_proc p WHERE p.proname = n AND p.pronamespace = 'public'::regnamespace LIMIT 1;
  RETURN r::integer;
END $$;
CREATE OR REPLACE FUNCTION object_name(id integer) RETURNS citext LANGUAGE sql STABLE AS $$
  SELECT relname::citext FROM pg_class WHERE oid = id::oid $$;
CREATE OR REPLACE FUNCTION db_name() RETURNS citext LANGUAGE sql STABLE AS $$ SELECT current_database()::citext $$;
CREATE OR REPLACE FUNCTION user_name() RETURNS citext LANGUAGE sql STABLE AS $$ SELECT 'dbo'::citext $$;
CREATE OR REPLACE FUNCTION suser_sname() RETURNS citext LANGUAGE sql STABLE AS $$ SELECT 'sa'::citext $$;
CREATE OR REPLACE FUNCTION host_name() RETURNS citext LANGUAGE sql STABLE AS $$ SELECT 'localhost'::citext $$;
CREATE OR REPLACE FUNCTION app_name() RETURNS citext LANGUAGE sql STABLE AS $$ SELECT ''::citext $$;
CREATE OR REPLACE FUNCTION col_length(t text, c text) RETURNS integer LANGUAGE sql STABLE AS $$
  SELECT CASE WHEN EXISTS (SELECT 1 FROM pg_attribute a WHERE a.attrelid = to_regclass(quote_ident(lower(regexp_replace(t, '^.*\.|\[|\]', '', 'g'))))
    AND a.attname = lower(c) AND NOT a.attisdropped) THEN 8000 END $$;

-- catalog views that T-SQL scripts ask
CREATE SCHEMA IF NOT EXISTS sys;
CREATE OR REPLACE VIEW sys.objects AS
  SELECT c.oid::integer AS object_id, c.relname::citext AS name, 1 AS schema_id,
         (CASE c.relkind WHEN 'v' THEN 'V' ELSE 'U' END)::citext AS type,
         (CASE c.relkind WHEN 'v' THEN 'VIEW' ELSE 'USER_TABLE' END)::citext AS type_desc
    FROM pg_class c WHERE c.relnamespace = 'public'::regnamespace AND c.relkind IN ('r', 'v', 'p')
  UNION ALL
  SELECT hashtext(p.name) & 2147483647, p.name::citext, 1, 'P'::citext, 'SQL_STORED_PROCEDURE'::citext FROM tds_procedures p
  UNION ALL
  SELECT f.oid::integer, f.proname::citext, 1, 'FN'::citext, 'SQL_SCALAR_FUNCTION'::citext
    FROM pg_proc f WHERE f.pronamespace = 'public'::regnamespace AND f.proname NOT LIKE 'tds\_%';
CREATE OR REPLACE VIEW sys.tables AS SELECT object_id, name, schema_id FROM sys.objects WHERE type = 'U';
CREATE OR REPLACE VIEW sys.views AS SELECT object_id, name, schema_id FROM sys.objects WHERE type = 'V';
CREATE OR REPLACE VIEW sys.procedures AS SELECT object_id, name, schema_id FROM sys.objects WHERE type = 'P';
CREATE OR REPLACE VIEW sys.columns AS
  SELECT a.attrelid::integer AS object_id, a.attname::citext AS name, a.attnum::integer AS column_id
    FROM pg_attribute a JOIN pg_class c ON c.oid = a.attrelid
   WHERE c.relnamespace = 'public'::regnamespace AND a.attnum > 0 AND NOT a.attisdropped;
-- descriptions (sp_addextendedproperty 'MS_Description') are the tables' and columns' comments
CREATE OR REPLACE VIEW sys.extended_properties AS
  SELECT 1 AS class, 'OBJECT_OR_COLUMN'::citext AS class_desc, d.objoid::integer AS major_id, d.objsubid AS minor_id,
         'MS_Description'::citext AS name, d.description::citext AS value
    FROM pg_description d JOIN pg_class c ON c.oid = d.objoid
   WHERE d.classoid = 'pg_class'::regclass AND c.relnamespace = 'public'::regnamespace;
CREATE OR REPLACE VIEW sysobjects AS SELECT object_id AS id, name, type AS xtype, type FROM sys.objects;

-- uniqueidentifier compared with strings (SQL Server converts implicitly)
CREATE OR REPLACE FUNCTION tds_uuid_eq(a uuid, b citext) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT a::text = lower(b::text) $$;
CREATE OR REPLACE FUNCTION tds_uuid_eq(a citext, b uuid) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT lower(a::text) = b::text $$;
CREATE OR REPLACE FUNCTION tds_uuid_ne(a uuid, b citext) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT a::text <> lower(b::text) $$;
CREATE OR REPLACE FUNCTION tds_uuid_ne(a citext, b uuid) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT lower(a::text) <> b::text $$;
DO $$ BEGIN
  CREATE OPERATOR = (LEFTARG = uuid, RIGHTARG = citext, FUNCTION = tds_uuid_eq);
  CREATE OPERATOR = (LEFTARG = citext, RIGHTARG = uuid, FUNCTION = tds_uuid_eq);
  CREATE OPERATOR <> (LEFTARG = uuid, RIGHTARG = citext, FUNCTION = tds_uuid_ne);
  CREATE OPERATOR <> (LEFTARG = citext, RIGHTARG = uuid, FUNCTION = tds_uuid_ne);
EXCEPTION WHEN duplicate_function OR duplicate_object THEN NULL; END $$;

-- strings compared with numbers (SQL Server converts the string to the number's type; '' is 0, 'True'/'False' for a bit 1/0).
-- A string that is no number compares as unknown here (SQL Server stops with a conversion error).
CREATE OR REPLACE FUNCTION tds_try_num(s text) RETURNS numeric LANGUAGE sql IMMUTABLE STRICT AS $$
  SELECT CASE WHEN s ~ '^\s*[-+]?(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?\s*$' THEN numeric_in(trim(s)::cstring, 0, -1) WHEN trim(s) = '' THEN 0
    WHEN lower(trim(s)) = 'true' THEN 1 WHEN lower(trim(s)) = 'false' THEN 0 END $$;
CREATE OR REPLACE FUNCTION tds_num_eq(a citext, b numeric) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT tds_try_num(a::text) = b $$;
CREATE OR REPLACE FUNCTION tds_num_eq(a numeric, b citext) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT a = tds_try_num(b::text) $$;
CREATE OR REPLACE FUNCTION tds_num_ne(a citext, b numeric) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT tds_try_num(a::text) <> b $$;
CREATE OR REPLACE FUNCTION tds_num_ne(a numeric, b citext) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT a <> tds_try_num(b::text) $$;
CREATE OR REPLACE FUNCTION tds_num_lt(a citext, b numeric) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT tds_try_num(a::text) < b $$;
CREATE OR REPLACE FUNCTION tds_num_lt(a numeric, b citext) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT a < tds_try_num(b::text) $$;
CREATE OR REPLACE FUNCTION tds_num_le(a citext, b numeric) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT tds_try_num(a::text) <= b $$;
CREATE OR REPLACE FUNCTION tds_num_le(a numeric, b citext) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT a <= tds_try_num(b::text) $$;
CREATE OR REPLACE FUNCTION tds_num_gt(a citext, b numeric) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT tds_try_num(a::text) > b $$;
CREATE OR REPLACE FUNCTION tds_num_gt(a numeric, b citext) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT a > tds_try_num(b::text) $$;
CREATE OR REPLACE FUNCTION tds_num_ge(a citext, b numeric) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT tds_try_num(a::text) >= b $$;
CREATE OR REPLACE FUNCTION tds_num_ge(a numeric, b citext) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT a >= tds_try_num(b::text) $$;
DO $$ DECLARE o record; BEGIN
  FOR o IN SELECT * FROM (VALUES ('=', 'eq', '=', '<>'), ('<>', 'ne', '<>', '='), ('<', 'lt', '>', '>='), ('<=', 'le', '>=', '>'),
                                 ('>', 'gt', '<', '<='), ('>=', 'ge', '<=', '<')) v(op, f, com, neg) LOOP
    IF NOT EXISTS (SELECT 1 FROM pg_operator WHERE oprname = o.op AND oprleft = 'citext'::regtype AND oprright = 'numeric'::regtype) THEN
      EXECUTE format('CREATE OPERATOR %s (LEFTARG = citext, RIGHTARG = numeric, FUNCTION = tds_num_%s)', o.op, o.f);
    END IF;
    IF NOT EXISTS (SELECT 1 FROM pg_operator WHERE oprname = o.op AND oprleft = 'numeric'::regtype AND oprright = 'citext'::regtype) THEN
      EXECUTE format('CREATE OPERATOR %s (LEFTARG = numeric, RIGHTARG = citext, FUNCTION = tds_num_%s)', o.op, o.f);
    END IF;
  END LOOP;
END $$;

-- arithmetic between strings and numbers: the string is taken as a number, as SQL Server converts it
CREATE OR REPLACE FUNCTION tds_to_num(s text) RETURNS numeric LANGUAGE plpgsql IMMUTABLE STRICT AS $$
BEGIN
  IF trim(s) = '' THEN RETURN 0; END IF;
  RETURN numeric_in(trim(s)::cstring, 0, -1);
EXCEPTION WHEN invalid_text_representation THEN
  RAISE EXCEPTION 'Conversion failed when converting the nvarchar value ''%'' to data type numeric.', s USING ERRCODE = '22P02';
END $$;
CREATE OR REPLACE FUNCTION tds_sub(a citext, b numeric) RETURNS numeric LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT tds_to_num(a::text) - b $$;
CREATE OR REPLACE FUNCTION tds_sub(a numeric, b citext) RETURNS numeric LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT a - tds_to_num(b::text) $$;
CREATE OR REPLACE FUNCTION tds_sub(a citext, b citext) RETURNS numeric LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT tds_to_num(a::text) - tds_to_num(b::text) $$;
CREATE OR REPLACE FUNCTION tds_mul(a citext, b numeric) RETURNS numeric LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT tds_to_num(a::text) * b $$;
CREATE OR REPLACE FUNCTION tds_mul(a numeric, b citext) RETURNS numeric LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT a * tds_to_num(b::text) $$;
CREATE OR REPLACE FUNCTION tds_mul(a citext, b citext) RETURNS numeric LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT tds_to_num(a::text) * tds_to_num(b::text) $$;
CREATE OR REPLACE FUNCTION tds_div(a citext, b numeric) RETURNS numeric LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT tds_to_num(a::text) / b $$;
CREATE OR REPLACE FUNCTION tds_div(a numeric, b citext) RETURNS numeric LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT a / tds_to_num(b::text) $$;
CREATE OR REPLACE FUNCTION tds_div(a citext, b citext) RETURNS numeric LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT tds_to_num(a::text) / tds_to_num(b::text) $$;
CREATE OR REPLACE FUNCTION tds_add(a citext, b numeric) RETURNS numeric LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT tds_to_num(a::text) + b $$;
CREATE OR REPLACE FUNCTION tds_add(a numeric, b citext) RETURNS numeric LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT a + tds_to_num(b::text) $$;
-- citext + citext is string concatenation (it must win over citext + numeric for a string literal)
CREATE OR REPLACE FUNCTION tds_concat(a citext, b citext) RETURNS citext LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT (a::text || b::text)::citext $$;
DO $$ DECLARE o record; BEGIN
  FOR o IN SELECT * FROM (VALUES ('-', 'tds_sub', 'citext', 'numeric'), ('-', 'tds_sub', 'numeric', 'citext'), ('-', 'tds_sub', 'citext', 'citext'),
                                 ('*', 'tds_mul', 'citext', 'numeric'), ('*', 'tds_mul', 'numeric', 'citext'), ('*', 'tds_mul', 'citext', 'citext'),
                                 ('/', 'tds_div', 'citext', 'numeric'), ('/', 'tds_div', 'numeric', 'citext'), ('/', 'tds_div', 'citext', 'citext'),
                                 ('+', 'tds_add', 'citext', 'numeric'), ('+', 'tds_add', 'numeric', 'citext'), ('+', 'tds_concat', 'citext', 'citext')) v(op, f, l, r) LOOP
    IF NOT EXISTS (SELECT 1 FROM pg_operator WHERE oprname = o.op AND oprleft = o.l::regtype AND oprright = o.r::regtype) THEN
      EXECUTE format('CREATE OPERATOR %s (LEFTARG = %s, RIGHTARG = %s, FUNCTION = %s)', o.op, o.l, o.r, o.f);
    END IF;
  END LOOP;
END $$;
-- T-SQL's POWER keeps its first argument's type: POWER(2, n) is an int, so `flags & POWER(2, n)` works.
CREATE OR REPLACE FUNCTION power(a integer, b integer) RETURNS integer LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT pg_catalog.power(a::numeric, b::numeric)::integer $$;
CREATE OR REPLACE FUNCTION power(a bigint, b integer) RETURNS bigint LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT pg_catalog.power(a::numeric, b::numeric)::bigint $$;
CREATE OR REPLACE FUNCTION power(a numeric, b citext) RETURNS numeric LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT power(a, tds_to_num(b::text)) $$;
CREATE OR REPLACE FUNCTION power(a citext, b numeric) RETURNS numeric LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT power(tds_to_num(a::text), b) $$;
CREATE OR REPLACE FUNCTION tds_avg_acc(acc numeric[], v citext) RETURNS numeric[] LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE WHEN v IS NULL THEN acc ELSE ARRAY[COALESCE(acc[1], 0) + tds_to_num(v::text), COALESCE(acc[2], 0) + 1] END $$;
CREATE OR REPLACE FUNCTION tds_avg_final(acc numeric[]) RETURNS numeric LANGUAGE sql IMMUTABLE AS $$ SELECT acc[1] / NULLIF(acc[2], 0) $$;
CREATE OR REPLACE FUNCTION tds_sum_num(acc numeric, v citext) RETURNS numeric LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE WHEN v IS NULL THEN acc ELSE COALESCE(acc, 0) + tds_to_num(v::text) END $$;
CREATE OR REPLACE AGGREGATE sum(citext) (SFUNC = tds_sum_num, STYPE = numeric);
CREATE OR REPLACE AGGREGATE tds_sum(citext) (SFUNC = tds_sum_num, STYPE = numeric);
CREATE OR REPLACE AGGREGATE avg(citext) (SFUNC = tds_avg_acc, STYPE = numeric[], FINALFUNC = tds_avg_final);

-- strings given to number, date and uniqueidentifier columns (INSERT, UPDATE SET) and CAST from a string:
-- '' is 0 or 1900-01-01, 'True'/'False' are 1/0 for bit (a smallint domain), as SQL Server converts them.
-- The functions call the input functions: a cast inside them would call them again.
CREATE OR REPLACE FUNCTION tds_as_int(s text) RETURNS integer LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT CASE WHEN trim(s) = '' THEN 0 ELSE int4in(trim(s)::cstring) END $$;
CREATE OR REPLACE FUNCTION tds_as_bigint(s text) RETURNS bigint LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT CASE WHEN trim(s) = '' THEN 0 ELSE int8in(trim(s)::cstring) END $$;
CREATE OR REPLACE FUNCTION tds_as_smallint(s text) RETURNS smallint LANGUAGE sql IMMUTABLE STRICT AS $$
  SELECT CASE WHEN trim(s) = '' OR lower(trim(s)) = 'false' THEN 0 WHEN lower(trim(s)) = 'true' THEN 1 ELSE int2in(trim(s)::cstring) END $$;
CREATE OR REPLACE FUNCTION tds_as_numeric(s text) RETURNS numeric LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT CASE WHEN trim(s) = '' THEN 0 ELSE numeric_in(trim(s)::cstring, 0, -1) END $$;
CREATE OR REPLACE FUNCTION tds_as_float8(s text) RETURNS double precision LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT CASE WHEN trim(s) = '' THEN 0 ELSE float8in(trim(s)::cstring) END $$;
CREATE OR REPLACE FUNCTION tds_as_float4(s text) RETURNS real LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT CASE WHEN trim(s) = '' THEN 0 ELSE float4in(trim(s)::cstring) END $$;
CREATE OR REPLACE FUNCTION tds_as_timestamp(s text) RETURNS timestamp LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT CASE WHEN trim(s) = '' THEN '1900-01-01'::timestamp ELSE timestamp_in(trim(s)::cstring, 0, -1) END $$;
CREATE OR REPLACE FUNCTION tds_as_timestamptz(s text) RETURNS timestamptz LANGUAGE sql STABLE STRICT AS $$ SELECT CASE WHEN trim(s) = '' THEN '1900-01-01'::timestamptz ELSE timestamptz_in(trim(s)::cstring, 0, -1) END $$;
CREATE OR REPLACE FUNCTION tds_as_date(s text) RETURNS date LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT CASE WHEN trim(s) = '' THEN '1900-01-01'::date ELSE timestamp_in(trim(s)::cstring, 0, -1)::date END $$;
CREATE OR REPLACE FUNCTION tds_as_time(s text) RETURNS time LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT CASE WHEN trim(s) = '' THEN '00:00'::time ELSE time_in(trim(s)::cstring, 0, -1) END $$;
CREATE OR REPLACE FUNCTION tds_as_uuid(s text) RETURNS uuid LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT uuid_in(trim(s)::cstring) $$;
DO $$ DECLARE o record; src text; BEGIN
  FOR o IN SELECT * FROM (VALUES ('integer', 'tds_as_int'), ('bigint', 'tds_as_bigint'), ('smallint', 'tds_as_smallint'), ('numeric', 'tds_as_numeric'),
                                 ('double precision', 'tds_as_float8'), ('real', 'tds_as_float4'), ('timestamp', 'tds_as_timestamp'),
                                 ('timestamptz', 'tds_as_timestamptz'), ('date', 'tds_as_date'), ('time', 'tds_as_time'), ('uuid', 'tds_as_uuid')) v(t, f) LOOP
    FOREACH src IN ARRAY ARRAY['text', 'citext'] LOOP
      IF NOT EXISTS (SELECT 1 FROM pg_cast WHERE castsource = src::regtype AND casttarget = o.t::regtype) THEN
        EXECUTE format('CREATE CAST (%s AS %s) WITH FUNCTION %s(text) AS ASSIGNMENT', src, o.t, o.f);
      END IF;
    END LOOP;
  END LOOP;
END $$;

-- a uniqueidentifier given to a string column is upper case text, as SQL Server writes it
CREATE OR REPLACE FUNCTION tds_uuid_citext(u uuid) RETURNS citext LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT upper(uuid_out(u)::text)::citext $$;
DO $$ BEGIN
  IF NOT EXISTS (SELECT 1 FROM pg_cast WHERE castsource = 'uuid'::regtype AND casttarget = 'citext'::regtype) THEN
    CREATE CAST (uuid AS citext) WITH FUNCTION tds_uuid_citext(uuid) AS ASSIGNMENT;
  END IF;
END $$;

-- a datetime compared with LIKE: SQL Server compares its default text form ('Dec 13 2026 11:49AM'; a date: 2026-12-13)
CREATE OR REPLACE FUNCTION tds_ts_like(d timestamp, p text) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT tds_datestyle(d, 0) ILIKE p $$;
CREATE OR REPLACE FUNCTION tds_ts_notlike(d timestamp, p text) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT tds_datestyle(d, 0) NOT ILIKE p $$;
CREATE OR REPLACE FUNCTION tds_date_like(d date, p text) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT to_char(d, 'YYYY-MM-DD') ILIKE p $$;
CREATE OR REPLACE FUNCTION tds_date_notlike(d date, p text) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT to_char(d, 'YYYY-MM-DD') NOT ILIKE p $$;
DO $$ BEGIN
  CREATE OPERATOR ~~ (LEFTARG = timestamp, RIGHTARG = text, FUNCTION = tds_ts_like);
  CREATE OPERATOR !~~ (LEFTARG = timestamp, RIGHTARG = text, FUNCTION = tds_ts_notlike);
  CREATE OPERATOR ~~ (LEFTARG = date, RIGHTARG = text, FUNCTION = tds_date_like);
  CREATE OPERATOR !~~ (LEFTARG = date, RIGHTARG = text, FUNCTION = tds_date_notlike);
EXCEPTION WHEN duplicate_function OR duplicate_object THEN NULL; END $$;

-- ISNULL(x, '') on a non-string x: SQL Server converts '' to x's type (0, 1900-01-01)
CREATE OR REPLACE FUNCTION tds_isnull_blank(v anyelement) RETURNS anyelement LANGUAGE plpgsql IMMUTABLE AS $$
DECLARE t regtype := pg_typeof(v);
BEGIN
  IF v IS NOT NULL THEN RETURN v; END IF;
  IF t IN ('timestamp without time zone'::regtype, 'timestamp with time zone'::regtype, 'date'::regtype) THEN
    RETURN '1900-01-01'::text;
  ELSIF t IN ('smallint'::regtype, 'integer'::regtype, 'bigint'::regtype, 'numeric'::regtype, 'real'::regtype,
              'double precision'::regtype, 'tsql_bit'::regtype) THEN
    RETURN '0'::text;
  ELSIF t = 'uuid'::regtype THEN RETURN NULL;
  END IF;
  RETURN ''::text;
END $$;
CREATE OR REPLACE FUNCTION tds_isnull_blank(v text) RETURNS citext LANGUAGE sql IMMUTABLE AS $$ SELECT COALESCE(v, '')::citext $$;

-- SUM keeps SQL Server's result types: int for int (smallint, tinyint, bit too), bigint for bigint
-- (PostgreSQL's own sum widens them to bigint and numeric, which readers' GetInt32 refuse)
CREATE OR REPLACE AGGREGATE tds_sum(integer) (SFUNC = int4pl, STYPE = integer);
CREATE OR REPLACE AGGREGATE tds_sum(bigint) (SFUNC = int8pl, STYPE = bigint);
CREATE OR REPLACE AGGREGATE tds_sum(numeric) (SFUNC = numeric_add, STYPE = numeric);
CREATE OR REPLACE AGGREGATE tds_sum(double precision) (SFUNC = float8pl, STYPE = double precision);

-- number LIKE 'pattern': SQL Server compares the number's text
DO $$ DECLARE t text; BEGIN
  FOREACH t IN ARRAY ARRAY['smallint', 'integer', 'bigint', 'numeric'] LOOP
    EXECUTE format('CREATE OR REPLACE FUNCTION tds_num_like(a %s, b text) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS $f$ SELECT a::text LIKE b $f$', t);
    EXECUTE format('CREATE OR REPLACE FUNCTION tds_num_not_like(a %s, b text) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS $f$ SELECT a::text NOT LIKE b $f$', t);
    BEGIN EXECUTE format('CREATE OPERATOR ~~ (LEFTARG = %s, RIGHTARG = text, FUNCTION = tds_num_like)', t);
    EXCEPTION WHEN duplicate_function OR duplicate_object THEN NULL; END;
    BEGIN EXECUTE format('CREATE OPERATOR !~~ (LEFTARG = %s, RIGHTARG = text, FUNCTION = tds_num_not_like)', t);
    EXCEPTION WHEN duplicate_function OR duplicate_object THEN NULL; END;
  END LOOP;
END $$;

-- '' in the type of v (compared with ISNULL(v, '')): 1900-01-01 for a date, 0 for a number, '' for a string
CREATE OR REPLACE FUNCTION tds_blank_of(v anyelement) RETURNS anyelement LANGUAGE plpgsql IMMUTABLE AS $$
DECLARE t regtype := pg_typeof(v);
BEGIN
  IF t IN ('timestamp without time zone'::regtype, 'timestamp with time zone'::regtype, 'date'::regtype) THEN
    RETURN '1900-01-01'::text;
  ELSIF t IN ('smallint'::regtype, 'integer'::regtype, 'bigint'::regtype, 'numeric'::regtype, 'real'::regtype,
              'double precision'::regtype, 'tsql_bit'::regtype) THEN
    RETURN '0'::text;
  ELSIF t = 'uuid'::regtype THEN RETURN NULL;
  END IF;
  RETURN ''::text;
END $$;
CREATE OR REPLACE FUNCTION tds_blank_of(v text) RETURNS citext LANGUAGE sql IMMUTABLE AS $$ SELECT ''::citext $$;

-- rowversion/timestamp columns: binary(8) holding a database-wide counter that SQL Server sets on every
-- insert and update of the row. The translator gives such columns the domain tsql_rowversion; the event
-- trigger below puts a row trigger on each table that has one (CREATE TABLE, ALTER TABLE ADD, SELECT INTO),
-- and the domain's default fills the rows already there when the column is added.
CREATE SEQUENCE IF NOT EXISTS tds_rowversion START WITH 2001;
DO $$ BEGIN CREATE DOMAIN tsql_rowversion AS bytea DEFAULT int8send(nextval('tds_rowversion'));
EXCEPTION WHEN duplicate_object THEN NULL; END $$;
CREATE OR REPLACE FUNCTION tds_rowversion_fill() RETURNS trigger LANGUAGE plpgsql AS $$
BEGIN
  NEW := jsonb_populate_record(NEW, jsonb_build_object(TG_ARGV[0], int8send(nextval('tds_rowversion'))));
  RETURN NEW;
END $$;
CREATE OR REPLACE FUNCTION tds_rowversion_ddl() RETURNS event_trigger LANGUAGE plpgsql AS $$
DECLARE r record;
BEGIN
  FOR r IN SELECT DISTINCT a.attrelid, a.attname FROM pg_event_trigger_ddl_commands() d
           JOIN pg_attribute a ON a.attrelid = d.objid
           WHERE d.classid = 'pg_class'::regclass AND a.atttypid = 'tsql_rowversion'::regtype AND a.attnum > 0 AND NOT a.attisdropped LOOP
    EXECUTE format('CREATE OR REPLACE TRIGGER %I BEFORE INSERT OR UPDATE ON %s FOR EACH ROW EXECUTE FUNCTION tds_rowversion_fill(%L)',
                   'tds_rowversion_' || r.attname, r.attrelid::regclass, r.attname);
  END LOOP;
END $$;
DROP EVENT TRIGGER IF EXISTS tds_rowversion;
CREATE EVENT TRIGGER tds_rowversion ON ddl_command_end WHEN TAG IN ('CREATE TABLE', 'ALTER TABLE', 'SELECT INTO', 'CREATE TABLE AS')
  EXECUTE FUNCTION tds_rowversion_ddl();

-- CONVERT(bigint/int, binary): the rightmost 8 or 4 bytes, big-endian, as SQL Server reads them
CREATE OR REPLACE FUNCTION tds_binary_bigint(b bytea) RETURNS bigint LANGUAGE sql IMMUTABLE STRICT AS $$
  SELECT ('x' || lpad(encode(substring(b from greatest(length(b) - 7, 1)), 'hex'), 16, '0'))::bit(64)::bigint $$;
CREATE OR REPLACE FUNCTION tds_binary_int(b bytea) RETURNS integer LANGUAGE sql IMMUTABLE STRICT AS $$
  SELECT ('x' || lpad(encode(substring(b from greatest(length(b) - 3, 1)), 'hex'), 8, '0'))::bit(32)::integer $$;
DO $$ BEGIN CREATE CAST (bytea AS bigint) WITH FUNCTION tds_binary_bigint(bytea);
EXCEPTION WHEN duplicate_object THEN NULL; END $$;
DO $$ BEGIN CREATE CAST (bytea AS integer) WITH FUNCTION tds_binary_int(bytea);
EXCEPTION WHEN duplicate_object THEN NULL; END $$;
DO $$ BEGIN CREATE CAST (bigint AS bytea) WITH FUNCTION int8send(bigint);
EXCEPTION WHEN duplicate_object THEN NULL; END $$;

-- date functions given a string (ACCDATE + '-01', a CONVERT(varchar) ...): SQL Server converts it to datetime first
CREATE OR REPLACE FUNCTION dateadd(u text, n numeric, d text) RETURNS timestamp LANGUAGE sql IMMUTABLE AS $$ SELECT dateadd(u, n, tds_as_timestamp(d)) $$;
CREATE OR REPLACE FUNCTION dateadd(u text, n double precision, d text) RETURNS timestamp LANGUAGE sql IMMUTABLE AS $$ SELECT dateadd(u, n::numeric, tds_as_timestamp(d)) $$;
CREATE OR REPLACE FUNCTION datediff(u text, a text, b timestamp) RETURNS integer LANGUAGE sql IMMUTABLE AS $$ SELECT datediff(u, tds_as_timestamp(a), b) $$;
CREATE OR REPLACE FUNCTION datediff(u text, a timestamp, b text) RETURNS integer LANGUAGE sql IMMUTABLE AS $$ SELECT datediff(u, a, tds_as_timestamp(b)) $$;
CREATE OR REPLACE FUNCTION datediff(u text, a text, b text) RETURNS integer LANGUAGE sql IMMUTABLE AS $$ SELECT datediff(u, tds_as_timestamp(a), tds_as_timestamp(b)) $$;
CREATE OR REPLACE FUNCTION datepart(u text, d text) RETURNS integer LANGUAGE sql IMMUTABLE AS $$ SELECT datepart(u, tds_as_timestamp(d)) $$;
CREATE OR REPLACE FUNCTION datename(u text, d text) RETURNS citext LANGUAGE sql IMMUTABLE AS $$ SELECT datename(u, tds_as_timestamp(d)) $$;
CREATE OR REPLACE FUNCTION year(d text) RETURNS integer LANGUAGE sql IMMUTABLE AS $$ SELECT year(tds_as_timestamp(d)) $$;
CREATE OR REPLACE FUNCTION month(d text) RETURNS integer LANGUAGE sql IMMUTABLE AS $$ SELECT month(tds_as_timestamp(d)) $$;
CREATE OR REPLACE FUNCTION day(d text) RETURNS integer LANGUAGE sql IMMUTABLE AS $$ SELECT day(tds_as_timestamp(d)) $$;

-- NEWID() as T-SQL gives it to a string column or a UNION with one: the Guid's text, upper case.
CREATE OR REPLACE FUNCTION newid() RETURNS text LANGUAGE sql VOLATILE AS $$ SELECT upper(gen_random_uuid()::text) $$;
-- A date compared with a string (VOUDATE <= @date + ' 23:59:59'): the string is read as a date.
DO $$
DECLARE o record;
BEGIN
  FOR o IN SELECT * FROM (VALUES ('<', 'lt'), ('<=', 'le'), ('>', 'gt'), ('>=', 'ge'), ('=', 'eq'), ('<>', 'ne')) v(op, n) LOOP
    EXECUTE format('CREATE OR REPLACE FUNCTION tds_ts_%s_s(a timestamp, b citext) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS $f$ SELECT a %s tds_todate(b::text, 121) $f$', o.n, o.op);
    EXECUTE format('CREATE OR REPLACE FUNCTION tds_s_%s_ts(a citext, b timestamp) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS $f$ SELECT tds_todate(a::text, 121) %s b $f$', o.n, o.op);
    IF NOT EXISTS (SELECT 1 FROM pg_operator WHERE oprname = o.op AND oprleft = 'timestamp'::regtype AND oprright = 'citext'::regtype) THEN
      EXECUTE format('CREATE OPERATOR %s (LEFTARG = timestamp, RIGHTARG = citext, FUNCTION = tds_ts_%s_s)', o.op, o.n);
      EXECUTE format('CREATE OPERATOR %s (LEFTARG = citext, RIGHTARG = timestamp, FUNCTION = tds_s_%s_ts)', o.op, o.n);
    END IF;
  END LOOP;
END $$;
