-- The risk management database (PostgreSQL): tables, and one function per stored procedure
-- that the program calls, with the procedure's name and its parameter names without '@'.
DROP SCHEMA IF EXISTS public CASCADE;
CREATE SCHEMA public;

-- Per-trader (or per-office) config values: rules (Risk|n), trading levels, permissions, flags.
CREATE TABLE tblconfig (
    traderid  text NOT NULL,
    userkey   text NOT NULL,
    uservalue text NOT NULL DEFAULT '',
    PRIMARY KEY (traderid, userkey)
);

CREATE TABLE tblcommondata (
    userkey   text PRIMARY KEY,
    uservalue text NOT NULL
);

-- The risk option rows (see DBSettings.getRiskValuesDS for the group numbers).
CREATE TABLE tblriskmanagement (
    parameter       text NOT NULL,
    riskdescription text NOT NULL,
    groupid         int  NOT NULL,
    valuegroup      int  NOT NULL DEFAULT -1,
    defaultvalue    int  NOT NULL DEFAULT 0
);

CREATE TABLE tblalerts (
    userid    text NOT NULL,
    alerttime timestamp(3) NOT NULL,
    uservalue text NOT NULL
);

CREATE TABLE tblaudit (
    auditsource text,
    auditdate   text,
    username    text,
    code        int,
    details     text,
    ip          text
);

CREATE TABLE tbladmin (
    userid   text PRIMARY KEY,
    password text NOT NULL
);

-- Offices (AccountCode) with their firm (MPID).
CREATE TABLE tbloffice (
    accountcode text PRIMARY KEY,
    officeid    int  NOT NULL,
    mpid        text NOT NULL
);

-- Traders and the office they belong to.
CREATE TABLE tbluser (
    traderid    text PRIMARY KEY,
    accountcode text NOT NULL REFERENCES tbloffice
);

-- Which admin manages which office.
CREATE TABLE tblofficeprivilege (
    adminuser   text NOT NULL REFERENCES tbladmin,
    accountcode text NOT NULL REFERENCES tbloffice
);

CREATE TABLE tblpositions (
    traderid   text NOT NULL,
    opensymbol text NOT NULL,
    quantity   float NOT NULL,
    price      float NOT NULL
);

CREATE TABLE tblprincipal (
    traderid  text NOT NULL,
    principal text NOT NULL,
    email     text
);

CREATE FUNCTION getdate() RETURNS timestamp(3) LANGUAGE sql AS $$ SELECT localtimestamp(3) $$;

CREATE FUNCTION usp_UADGetRiskManagement()
RETURNS TABLE ("Parameter" text, "RiskDescription" text, "GroupID" int, "ValueGroup" int, "DefaultValue" int)
LANGUAGE sql AS $$
    SELECT parameter, riskdescription, groupid, valuegroup, defaultvalue FROM tblriskmanagement
    ORDER BY groupid, parameter
$$;

CREATE FUNCTION usp_UADGetRiskTriggersTraders() RETURNS TABLE ("userid" text) LANGUAGE sql AS $$
    SELECT DISTINCT traderid FROM tblconfig
    WHERE userkey LIKE 'Risk|%' AND uservalue NOT IN ('', 'NONE') ORDER BY 1
$$;

CREATE FUNCTION usp_UADGetTradingPermissionTraders() RETURNS TABLE ("userid" text) LANGUAGE sql AS $$
    SELECT DISTINCT c.traderid FROM tblconfig c
    JOIN tblriskmanagement r ON r.parameter = c.userkey AND r.groupid = 30
    WHERE c.uservalue NOT IN ('', 'EMPTY') ORDER BY 1
$$;

CREATE FUNCTION UAD_ScanDamagedTradingPermissions()
RETURNS TABLE ("UserID" text, "UserKey" text, "UserValue" text) LANGUAGE sql AS $$
    SELECT c.traderid, c.userkey, c.uservalue FROM tblconfig c
    JOIN tblriskmanagement r ON r.parameter = c.userkey AND r.groupid = 30
    ORDER BY 1, 2
$$;

CREATE FUNCTION UAD_GetOpenPosByTrader_V3(traderid text)
RETURNS TABLE ("openSymbol" text, "quantity" float, "price" float) LANGUAGE sql AS $$
    SELECT opensymbol, quantity, price FROM tblpositions WHERE traderid = $1 ORDER BY opensymbol
$$;

CREATE FUNCTION usp_GetPasswordAdmin(userid text, passstring text)
RETURNS TABLE ("RETURN_VALUE" int) LANGUAGE sql AS $$
    SELECT CASE WHEN EXISTS (SELECT 1 FROM tbladmin WHERE tbladmin.userid = $1 AND password = $2)
                THEN 0 ELSE 1 END
$$;

CREATE FUNCTION UAD_GetPrincipalEmail(traderid text)
RETURNS TABLE ("Principal" text, "Email" text) LANGUAGE sql AS $$
    SELECT principal, email FROM tblprincipal WHERE traderid = $1
$$;

CREATE FUNCTION usp_INStblAudit(auditsource text, date text, "user" text, code int, details text, ip text)
RETURNS void LANGUAGE sql AS $$
    INSERT INTO tblaudit VALUES ($1, $2, $3, $4, $5, $6)
$$;

CREATE FUNCTION UAd_LoadAllGroups_LSAR(adminuser text)
RETURNS TABLE ("Trader" text, "GroupBelongsTo" text, "MPID" text, "OfficeID" int) LANGUAGE sql AS $$
    SELECT u.traderid, o.accountcode, o.mpid, o.officeid
    FROM tbluser u JOIN tbloffice o ON o.accountcode = u.accountcode
    WHERE o.accountcode IN (SELECT p.accountcode FROM tblofficeprivilege p WHERE p.adminuser = $1)
    ORDER BY o.accountcode, u.traderid
$$;

CREATE FUNCTION usp_UADGetConfigRiskKeys(traderid text)
RETURNS TABLE ("UserKey" text, "UserValue" text) LANGUAGE sql AS $$
    SELECT userkey, uservalue FROM tblconfig
    WHERE tblconfig.traderid = $1 AND userkey LIKE 'Risk|%'
    ORDER BY length(userkey), userkey
$$;

CREATE FUNCTION UAD_GetConfigKey(traderid text, userkey text)
RETURNS TABLE ("UserValue" text) LANGUAGE sql AS $$
    SELECT uservalue FROM tblconfig WHERE tblconfig.traderid = $1 AND tblconfig.userkey = $2
$$;

CREATE FUNCTION usp_ConfigUpdate(traderid text, userkey text, uservalue text)
RETURNS void LANGUAGE sql AS $$
    INSERT INTO tblconfig VALUES ($1, $2, $3)
    ON CONFLICT (traderid, userkey) DO UPDATE SET uservalue = EXCLUDED.uservalue
$$;

CREATE FUNCTION usp_GetCommonData(userkey text)
RETURNS TABLE ("UserValue" text) LANGUAGE sql AS $$
    SELECT uservalue FROM tblcommondata WHERE tblcommondata.userkey = $1
$$;

CREATE FUNCTION usp_GetRiskAlerts(risktime timestamp)
RETURNS TABLE ("UserID" text, "AlertTime" timestamp(3), "UserValue" text) LANGUAGE sql AS $$
    SELECT userid, alerttime, uservalue FROM tblalerts WHERE alerttime > $1 ORDER BY alerttime
$$;
