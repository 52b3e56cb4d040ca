-- The tables the program uses. DatabaseUpdate creates each table that is missing, then runs the
-- statements that follow its CREATE TABLE (the default data of that table).
CREATE TABLE auth_user (
    id INTEGER PRIMARY KEY,
    username varchar(30),
    password varchar(128)
);
INSERT INTO auth_user (username, password) VALUES ('admin', 'admin');

CREATE TABLE UserInfo (
    userid INTEGER PRIMARY KEY,
    BadgeNumber varchar(24)
);

CREATE TABLE BioTemplate (
    userid int,
    BadgeNumber varchar(24)
);

CREATE TABLE acc_monitor_log (
    id INTEGER PRIMARY KEY,
    change_operator varchar(50),
    change_time datetime,
    create_operator varchar(50),
    create_time datetime,
    delete_operator varchar(50),
    delete_time datetime,
    status int,
    log_tag int,
    time datetime,
    pin varchar(50),
    card_no varchar(50),
    device_id int,
    device_sn varchar(50),
    device_name varchar(50),
    verified int,
    state int,
    event_type int,
    description varchar(200),
    event_point_type int,
    event_point_id int,
    event_point_name varchar(50)
);

CREATE TABLE FaceTemp (
    TEMPLATEID INTEGER PRIMARY KEY,
    USERNO varchar(24),
    SIZE int,
    pin int,
    FACEID int,
    VALID int,
    RESERVE int,
    ACTIVETIME int,
    VFCOUNT int,
    TEMPLATE image,
    FaceType tinyint
);

CREATE TABLE ReportField (
    Id INTEGER PRIMARY KEY,
    CRId int,
    TableName varchar(50),
    FieldName varchar(50),
    ShowIndex int
);
