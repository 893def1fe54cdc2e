-- Part of the SQL Server stand-in: the host system's tables that the program reads (users,
-- object tree, districts, document fields) with a few sample rows, and SQL Server's
-- INFORMATION_SCHEMA views as the program reads them. Run by "start" in each database.
create extension if not exists citext;
create schema mssql;
create view mssql.tables as
    select table_catalog::citext as table_catalog, table_schema::citext as table_schema,
        table_name::citext as table_name, table_type::citext as table_type
    from information_schema.tables where table_schema = 'public';
create view mssql.columns as
    select table_catalog::citext as table_catalog, table_schema::citext as table_schema,
        table_name::citext as table_name, column_name::citext as column_name, ordinal_position,
        column_default, is_nullable::text as is_nullable,
        case data_type when 'integer' then 'int' when 'boolean' then 'bit' when 'text' then 'varchar'
            when 'character varying' then 'varchar' when 'double precision' then 'float' else data_type end as data_type,
        case when data_type = 'text' then -1 else character_maximum_length end as character_maximum_length,
        case data_type when 'integer' then 10 when 'smallint' then 5 when 'bigint' then 19
            when 'double precision' then 53 when 'numeric' then numeric_precision end as numeric_precision,
        case when data_type in ('integer', 'smallint', 'bigint', 'numeric') then coalesce(numeric_scale, 0) end as numeric_scale
    from information_schema.columns where table_schema = 'public';

create table s_users (uid int primary key, Name text, loginame text);
create table s_objects (link int primary key, code text);
create table gate (link int primary key, code text, name text, node_type text, object int);
create table t_gate (parent_id int, child_id int);
create table s_corr (link int primary key, name text);
create table s_object_fields (object_code text, obj_code text, title text);
create function GET_OBJECT_FIELDS(cObj text) returns table (obj_code text, title text)
    language sql as $$ select obj_code, title from s_object_fields where object_code = cObj order by obj_code $$;

insert into s_users values (1, 'Иванов Иван', 'ivanov'), (2, 'О''Брайен', 'o''brien');
insert into s_corr values (1, 'Центральный район'), (2, 'Северный район');
select current_database() = 'svod' as svod \gset
\if :svod
insert into s_objects values (11, 'SVOD_PAY');
insert into gate values (10, 'SVOD_REPORTS', 'Отчеты свода', 'NODE_FOLD_ARM', null),
    (12, 'SVOD_DOCS', 'Документы свода', 'NODE_FOLD', null), (13, 'SVOD_PAY', 'Сводная ведомость', 'NODE_DOC_ARM', 11);
insert into t_gate values (10, 12), (12, 13);
insert into s_object_fields values ('SVOD_PAY', 'TOTAL', 'Итого');
\else
insert into s_objects values (1, 'PAYMENT'), (2, 'ORDER');
insert into gate values (1, 'ARM_REPORTS', 'Отчеты АРМ', 'NODE_FOLD_ARM', null),
    (2, 'DOCS', 'Документы', 'NODE_FOLD', null), (3, 'PAYMENT', 'Платежное поручение', 'NODE_DOC_ARM', 1),
    (4, 'ORDER', 'Распоряжение', 'NODE_DOC_ARM', 2);
insert into t_gate values (1, 2), (2, 3), (2, 4);
insert into s_object_fields values ('PAYMENT', 'NUM', 'Номер'), ('PAYMENT', 'SUM', 'Сумма'),
    ('ORDER', 'NUM', 'Номер'), ('ORDER', 'DATE', 'Дата');
\endif
