-- Tables of Branonor.ElsaLix.Common: the persisted application settings and the event log.

-- The application-wide settings (Common.ConfigurationSettings, Common.Properties.Settings):
-- one row per setting that differs from its default; the value is culture-invariant text.
CREATE TABLE IF NOT EXISTS TST_GLOBAL_SETTING
(
    NAME VARCHAR(255) NOT NULL PRIMARY KEY,
    VALUE TEXT NULL
);

-- The events recorded by Common.Logger.WriteToDatabase (e.g. those sent by data-sync plug-ins).
-- EVENT_TYPE_ID is the System.Diagnostics.EventLogEntryType value (1 error, 2 warning, 4 information, ...).
CREATE TABLE IF NOT EXISTS TST_EVENT
(
    EVENT_ID SERIAL NOT NULL PRIMARY KEY,
    EVENT_TIME_UTC TIMESTAMP NOT NULL,
    EVENT_TYPE_ID INTEGER NOT NULL,
    CATEGORY VARCHAR(255) NULL,
    SOURCE TEXT NULL,
    SOURCE_TYPE VARCHAR(255) NULL,
    MESSAGE TEXT NULL,
    DETAILS TEXT NULL
);

CREATE INDEX IF NOT EXISTS IX_TST_EVENT_EVENT_TIME_UTC ON TST_EVENT (EVENT_TIME_UTC);

-- The revision of the database schema that these scripts install (checked against Global.REQUIRED_DATABASE_REVISION).
INSERT INTO TST_GLOBAL_SETTING (NAME, VALUE) VALUES ('Database_Revision', '1')
ON CONFLICT (NAME) DO UPDATE SET VALUE = EXCLUDED.VALUE;
