-- Stand-in for SQL Server's own functions and operators that the data layer's T-SQL calls, defined on
-- PostgreSQL so that the given SQL runs unchanged (loaded by scripts/db.sh into schema dbo).
-- Forms no function can take (CONVERT(type, x, style), TOP n, FOR XML PATH, PIVOT, [names] ...) are
-- rewritten by the Bigdesk8 operator stand-in (stubs/Bigdesk8/Data/SqlServerSyntax.cs).

-- ISNULL(a, b): b when a is null, in a's type (SQL Server reads a text b as a number for a number a, '' as 0,
-- and writes a number b as text for a text a).
CREATE FUNCTION isnull(anycompatible, anycompatible) RETURNS anycompatible
    LANGUAGE sql IMMUTABLE AS 'SELECT coalesce($1, $2)';
CREATE FUNCTION isnull(text, text) RETURNS text
    LANGUAGE sql IMMUTABLE AS 'SELECT coalesce($1, $2)';
CREATE FUNCTION isnull(integer, text) RETURNS integer
    LANGUAGE sql IMMUTABLE AS 'SELECT coalesce($1, (CASE WHEN trim($2) = '''' THEN ''0'' ELSE $2 END)::integer)';
CREATE FUNCTION isnull(numeric, text) RETURNS numeric
    LANGUAGE sql IMMUTABLE AS 'SELECT coalesce($1, (CASE WHEN trim($2) = '''' THEN ''0'' ELSE $2 END)::numeric)';
CREATE FUNCTION isnull(text, numeric) RETURNS text
    LANGUAGE sql IMMUTABLE AS 'SELECT coalesce($1, $2::text)';

-- The comparisons of text with a whole number or a date: the text is read as a number ('' as 0) or as a date
-- ('' as 1900-01-01), as SQL Server converts it.
CREATE FUNCTION tsql_int(text) RETURNS integer
    LANGUAGE sql IMMUTABLE STRICT AS 'SELECT (CASE WHEN trim($1) = '''' THEN ''0'' ELSE trim($1) END)::integer';
CREATE FUNCTION tsql_timestamp(text) RETURNS timestamp
    LANGUAGE sql IMMUTABLE STRICT AS 'SELECT (CASE WHEN trim($1) = '''' THEN ''1900-01-01'' ELSE trim($1) END)::timestamp';
DO $$
DECLARE pair text[];
DECLARE type text;
BEGIN
    FOREACH type IN ARRAY ARRAY['int', 'timestamp'] LOOP
        FOREACH pair SLICE 1 IN ARRAY ARRAY[['=', 'eq'], ['<>', 'ne'], ['<', 'lt'], ['>', 'gt'], ['<=', 'le'], ['>=', 'ge']] LOOP
            EXECUTE format('CREATE FUNCTION tsql_%s(text, %s) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS ''SELECT tsql_%s($1) %s $2''', pair[2], type, type, pair[1]);
            EXECUTE format('CREATE OPERATOR %s (LEFTARG = text, RIGHTARG = %s, FUNCTION = tsql_%s)', pair[1], type, pair[2]);
            EXECUTE format('CREATE FUNCTION tsql_%s(%s, text) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS ''SELECT $1 %s tsql_%s($2)''', pair[2], type, pair[1], type);
            EXECUTE format('CREATE OPERATOR %s (LEFTARG = %s, RIGHTARG = text, FUNCTION = tsql_%s)', pair[1], type, pair[2]);
        END LOOP;
    END LOOP;
END $$;

-- GETDATE(): the current local date and time.
CREATE FUNCTION getdate() RETURNS timestamp
    LANGUAGE sql STABLE AS 'SELECT localtimestamp';

-- LEN(s): characters, not counting trailing blanks.
CREATE FUNCTION len(text) RETURNS integer
    LANGUAGE sql IMMUTABLE AS 'SELECT length(rtrim($1))';

-- CHARINDEX(find, s [, start]): 1-based position of find in s from start, 0 when absent.
CREATE FUNCTION charindex(text, text, integer) RETURNS integer
    LANGUAGE sql IMMUTABLE AS
    'SELECT CASE WHEN strpos(substr($2, greatest($3, 1)), $1) = 0 THEN 0
                 ELSE strpos(substr($2, greatest($3, 1)), $1) + greatest($3, 1) - 1 END';
CREATE FUNCTION charindex(text, text) RETURNS integer
    LANGUAGE sql IMMUTABLE AS 'SELECT charindex($1, $2, 1)';

-- STUFF(s, start, length, replacement): null when start is outside s.
CREATE FUNCTION stuff(text, integer, integer, text) RETURNS text
    LANGUAGE sql IMMUTABLE AS
    'SELECT CASE WHEN $2 < 1 OR $2 > length($1) THEN NULL
                 ELSE overlay($1 PLACING coalesce($4, '''') FROM $2 FOR $3) END';

-- RIGHT of a number works on its digits.
CREATE FUNCTION "right"(integer, integer) RETURNS text
    LANGUAGE sql IMMUTABLE AS 'SELECT "right"($1::text, $2)';

-- the DATETIME type of CAST(x AS datetime)
CREATE DOMAIN datetime AS timestamp;

-- YEAR(d)
CREATE FUNCTION year(timestamp) RETURNS integer
    LANGUAGE sql IMMUTABLE AS 'SELECT extract(year FROM $1)::integer';

-- DATEDIFF(part, a, b): the number of part boundaries crossed from a to b (the operator quotes the bare part).
CREATE FUNCTION datediff(text, timestamp, timestamp) RETURNS bigint
    LANGUAGE sql IMMUTABLE AS $$
    SELECT CASE lower($1)
        WHEN 'year' THEN extract(year FROM $3) - extract(year FROM $2)
        WHEN 'yy' THEN extract(year FROM $3) - extract(year FROM $2)
        WHEN 'yyyy' THEN extract(year FROM $3) - extract(year FROM $2)
        WHEN 'month' THEN (extract(year FROM $3) - extract(year FROM $2)) * 12 + extract(month FROM $3) - extract(month FROM $2)
        WHEN 'mm' THEN (extract(year FROM $3) - extract(year FROM $2)) * 12 + extract(month FROM $3) - extract(month FROM $2)
        WHEN 'm' THEN (extract(year FROM $3) - extract(year FROM $2)) * 12 + extract(month FROM $3) - extract(month FROM $2)
        WHEN 'day' THEN $3::date - $2::date
        WHEN 'dd' THEN $3::date - $2::date
        WHEN 'd' THEN $3::date - $2::date
        WHEN 'hour' THEN extract(epoch FROM date_trunc('hour', $3) - date_trunc('hour', $2)) / 3600
        WHEN 'hh' THEN extract(epoch FROM date_trunc('hour', $3) - date_trunc('hour', $2)) / 3600
        WHEN 'minute' THEN extract(epoch FROM date_trunc('minute', $3) - date_trunc('minute', $2)) / 60
        WHEN 'mi' THEN extract(epoch FROM date_trunc('minute', $3) - date_trunc('minute', $2)) / 60
        WHEN 'n' THEN extract(epoch FROM date_trunc('minute', $3) - date_trunc('minute', $2)) / 60
        WHEN 'second' THEN extract(epoch FROM date_trunc('second', $3) - date_trunc('second', $2))
        WHEN 'ss' THEN extract(epoch FROM date_trunc('second', $3) - date_trunc('second', $2))
        WHEN 's' THEN extract(epoch FROM date_trunc('second', $3) - date_trunc('second', $2))
    END::bigint $$;

-- DATEADD(part, n, d)
CREATE FUNCTION dateadd(text, integer, timestamp) RETURNS timestamp
    LANGUAGE sql IMMUTABLE AS $$
    SELECT $3 + $2 * CASE lower($1)
        WHEN 'year' THEN interval '1 year' WHEN 'yy' THEN interval '1 year' WHEN 'yyyy' THEN interval '1 year'
        WHEN 'month' THEN interval '1 month' WHEN 'mm' THEN interval '1 month' WHEN 'm' THEN interval '1 month'
        WHEN 'day' THEN interval '1 day' WHEN 'dd' THEN interval '1 day' WHEN 'd' THEN interval '1 day'
        WHEN 'hour' THEN interval '1 hour' WHEN 'hh' THEN interval '1 hour'
        WHEN 'minute' THEN interval '1 minute' WHEN 'mi' THEN interval '1 minute' WHEN 'n' THEN interval '1 minute'
        WHEN 'second' THEN interval '1 second' WHEN 'ss' THEN interval '1 second' WHEN 's' THEN interval '1 second'
    END $$;

-- CONVERT(varchar(n), x [, style]) and CONVERT(char(n), ...), called by the operator as convert_text(n, x [, style]):
-- a date in the style's layout, anything else as text; cut to n characters.
CREATE FUNCTION convert_text(integer, timestamp, integer) RETURNS text
    LANGUAGE sql IMMUTABLE AS $$
    SELECT left(to_char($2, CASE $3
        WHEN 20 THEN 'YYYY-MM-DD HH24:MI:SS' WHEN 120 THEN 'YYYY-MM-DD HH24:MI:SS'
        WHEN 21 THEN 'YYYY-MM-DD HH24:MI:SS.MS' WHEN 121 THEN 'YYYY-MM-DD HH24:MI:SS.MS'
        WHEN 23 THEN 'YYYY-MM-DD' WHEN 102 THEN 'YYYY.MM.DD' WHEN 111 THEN 'YYYY/MM/DD'
        WHEN 112 THEN 'YYYYMMDD' WHEN 8 THEN 'HH24:MI:SS' WHEN 108 THEN 'HH24:MI:SS'
        ELSE 'Mon DD YYYY HH12:MIAM' END), coalesce($1, 2147483647)) $$;
CREATE FUNCTION convert_text(integer, anynonarray, integer) RETURNS text
    LANGUAGE sql IMMUTABLE AS 'SELECT left($2::text, coalesce($1, 2147483647))';
CREATE FUNCTION convert_text(integer, anynonarray) RETURNS text
    LANGUAGE sql IMMUTABLE AS 'SELECT left($2::text, coalesce($1, 2147483647))';
CREATE FUNCTION convert_text(integer, timestamp) RETURNS text
    LANGUAGE sql IMMUTABLE AS 'SELECT convert_text($1, $2, 0)';
CREATE FUNCTION convert_text(integer, text) RETURNS text
    LANGUAGE sql IMMUTABLE AS 'SELECT left($2, coalesce($1, 2147483647))';

-- s + t on text joins them (null when either is null); text + number adds, reading the text as a number.
CREATE FUNCTION tsql_concat(text, text) RETURNS text LANGUAGE sql IMMUTABLE STRICT AS 'SELECT $1 || $2';
CREATE OPERATOR + (LEFTARG = text, RIGHTARG = text, FUNCTION = tsql_concat);
CREATE FUNCTION tsql_add(text, integer) RETURNS integer LANGUAGE sql IMMUTABLE STRICT AS 'SELECT trim($1)::integer + $2';
CREATE OPERATOR + (LEFTARG = text, RIGHTARG = integer, FUNCTION = tsql_add);
CREATE FUNCTION tsql_add(integer, text) RETURNS integer LANGUAGE sql IMMUTABLE STRICT AS 'SELECT $1 + trim($2)::integer';
CREATE OPERATOR + (LEFTARG = integer, RIGHTARG = text, FUNCTION = tsql_add);
CREATE FUNCTION tsql_add(text, numeric) RETURNS numeric LANGUAGE sql IMMUTABLE STRICT AS 'SELECT trim($1)::numeric + $2';
CREATE OPERATOR + (LEFTARG = text, RIGHTARG = numeric, FUNCTION = tsql_add);
CREATE FUNCTION tsql_add(numeric, text) RETURNS numeric LANGUAGE sql IMMUTABLE STRICT AS 'SELECT $1 + trim($2)::numeric';
CREATE OPERATOR + (LEFTARG = numeric, RIGHTARG = text, FUNCTION = tsql_add);

-- (SELECT x FROM ... FOR XML PATH('')), called by the operator as (SELECT for_xml_path((x)::text) FROM ...): the rows'
-- values joined in their order, with &, < and > written as XML writes them; null values are left out, null when none is left.
CREATE FUNCTION for_xml_path_step(text, text) RETURNS text LANGUAGE sql IMMUTABLE AS
    'SELECT CASE WHEN $2 IS NULL THEN $1 ELSE coalesce($1, '''') || replace(replace(replace($2, ''&'', ''&amp;''), ''<'', ''&lt;''), ''>'', ''&gt;'') END';
CREATE AGGREGATE for_xml_path(text) (SFUNC = for_xml_path_step, STYPE = text);
