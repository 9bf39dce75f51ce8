/* Stand-in for the imaging program's database: only the tables and columns that the connector reads. */
CREATE TABLE GRUPPE (
    GID INTEGER NOT NULL PRIMARY KEY,
    PNR INTEGER NOT NULL,
    GRUPPENNAME VARCHAR(100),
    LASTCHANGE TIMESTAMP
);
CREATE TABLE XRAYVIDEO (
    VORGNR INTEGER NOT NULL,
    ITYP SMALLINT NOT NULL,
    EXPORTID VARCHAR(40)
);
