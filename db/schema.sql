-- LiveEditor database schema (SQL Server / T-SQL).
-- Run it in the LiveEditor database (CREATE DATABASE LiveEditor; then USE LiveEditor;).

CREATE TABLE tb_UserMast (
    User_Code       int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    User_Firstname  nvarchar(100) NOT NULL DEFAULT '',
    User_Lastname   nvarchar(100) NOT NULL DEFAULT '',
    User_Loginname  nvarchar(100) NOT NULL DEFAULT '',
    User_Password   nvarchar(100) NOT NULL DEFAULT '',
    User_Address    nvarchar(500) NOT NULL DEFAULT '',
    User_Righ       nvarchar(50)  NOT NULL DEFAULT '',
    User_RightID    int NOT NULL DEFAULT 0
);
GO

CREATE TABLE tb_MetaDataEntry (
    Row_Id            int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Clip_Id           nvarchar(50) NULL,
    LoginUser         nvarchar(100) NULL,
    Channel_Name      nvarchar(100) NULL,
    Channel_Location  nvarchar(200) NULL,
    Source_Name       nvarchar(100) NULL,
    Entry_Date        date NULL,
    Start_Time        nvarchar(20) NULL,
    Start_DateTime    datetime NULL,
    Start_Position    nvarchar(50) NULL,
    Org_Start         nvarchar(50) NULL,
    End_Time          nvarchar(20) NULL,
    End_DateTime      datetime NULL,
    End_Position      nvarchar(50) NULL,
    Org_End           nvarchar(50) NULL,
    Duration          nvarchar(20) NULL,
    Clip_Name         nvarchar(500) NULL,
    Clip_MetaData     nvarchar(max) NULL,
    ThumbnailImage    nvarchar(500) NULL,
    Thumbnail         nvarchar(500) NULL,
    FilePath          nvarchar(500) NULL,
    LocationName      nvarchar(200) NULL,
    AssigntoUser      nvarchar(100) NULL,
    ClipGroup_Name    nvarchar(100) NULL,
    Delete_Status     int NOT NULL DEFAULT 1
);
GO

CREATE TABLE tb_ProjectEntry (
    Row_Id          int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Project_Id      nvarchar(50) NULL,
    Project_Name    nvarchar(200) NULL,
    StoryEditor     nvarchar(100) NULL,
    DP_Name         nvarchar(100) NULL,
    Entry_Date      datetime NULL,
    Start_Time      nvarchar(20) NULL,
    Start_Position  nvarchar(50) NULL,
    Org_Start       nvarchar(50) NULL,
    End_Time        nvarchar(20) NULL,
    End_Position    nvarchar(50) NULL,
    Org_End         nvarchar(50) NULL,
    Duration        nvarchar(20) NULL,
    Clip_ID         nvarchar(50) NULL,
    ThumbnailImage  nvarchar(500) NULL,
    FilePath        nvarchar(500) NULL,
    Delete_Status   int NOT NULL DEFAULT 1
);
GO

-- The built-in account logs in as admin / admin. User_Password holds a salted PBKDF2 hash
-- (FrmLogin.HashPassword), here of the password admin.
INSERT INTO tb_UserMast (User_Firstname, User_Lastname, User_Loginname, User_Password, User_Address, User_Righ, User_RightID)
VALUES ('Admin', 'User', 'admin', 'ZP5Qyv64vyvkpWR2Nkth9Q==:EZVgdvrWq+czLsJR4yzeUjh0q4dSTSRqkWpkdpdOWkI=', '', 'Administrator', 3);
GO
