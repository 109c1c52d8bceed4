-- ElsaLix: the tables and views that the managers of projects, users, templates, custom properties, notifications,
-- messages, saved filters, history and discussions need beyond 10_core.sql and 20_work.sql.
-- Names follow the rules of 10_core.sql (TST_<ENTITY>, VW_<NAME>, columns in UPPER_SNAKE).

-- The contacts of a user (UserManager.UserContact_Add/_Remove/_Retrieve)
CREATE TABLE TST_USER_CONTACT
(
    USER_ID INTEGER NOT NULL REFERENCES TST_USER (USER_ID) ON DELETE CASCADE,
    CONTACT_USER_ID INTEGER NOT NULL REFERENCES TST_USER (USER_ID) ON DELETE CASCADE,
    CREATION_DATE TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP,
    PRIMARY KEY (USER_ID, CONTACT_USER_ID),
    CHECK (USER_ID <> CONTACT_USER_ID)
);
