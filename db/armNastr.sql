-- The program's own tables (T-SQL) and the one armNastr row.
create table armNastr (
    region varchar(255) null,
    ControlPanel int null,
    AccState int null,
    ArmRukPath varchar(255) null,
    map_client varchar(255) null,
    map_server varchar(255) null,
    RayBases bit null,
    SvodUse bit null,
    SvodBase varchar(255) null,
    BKSBase varchar(max) not null,
    ArmForReports varchar(max) not null,
    Weather varchar(255) null
)
create table armMenu (
    link int identity(1,1) not null,
    code varchar(50) null,
    path varchar(max) null,
    Note varchar(255) null,
    orders int null,
    topitem int null,
    type int null
)
create table armMenuAccess (
    link int identity(1,1) not null,
    link_up int not null,
    color int not null,
    userID int not null
)
create table ArmColorCorr (
    Color int not null,
    Corr int null,
    SvodCorr int null,
    Base varchar(255) null,
    Note varchar(255) null
)
create table ArmMenuRayonsValues (
    link_up int not null,
    color int not null,
    value varchar(max) null
)
create table armMapLevels (
    link int identity(1,1) not null,
    name varchar(255) not null,
    Width int null,
    Height int null,
    MainMap bit not null
)
create table armDocFields (
    DocCode varchar(100) not null,
    Field varchar(100) not null
)
create table armReportsFromCP (
    link int identity(1,1) not null,
    Note varchar(255) null,
    value varchar(max) null,
    Type int null
)
insert into armNastr(region,ControlPanel,AccState,ArmRukPath,map_client,map_server,RayBases,SvodUse,SvodBase,BKSBase,ArmForReports,Weather)
values('', 0, -1, '', '', '', 'False', 'False', 'localhost.svod', '', 'ARM_REPORTS', '')
