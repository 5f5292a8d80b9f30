-- Stand-in for the host medical-record database: the tables and columns that DAO and the MilleBridge
-- stand-in read. Loaded by scripts/db.sh into the database "sylenor", before 02_seed.sql.

-- Users of the medical-record program (doctors, substitutes, operators, ...).
CREATE TABLE utenti (
    id                   varchar(16) PRIMARY KEY,
    username             varchar(30) NOT NULL UNIQUE,
    password             varchar(64) NOT NULL DEFAULT '',
    password_criptata    boolean NOT NULL DEFAULT false,
    password_provvisoria boolean NOT NULL DEFAULT false,
    tipo                 varchar(30) NOT NULL,      -- a Beans.TipoUtente name
    contratto            varchar(30) NOT NULL DEFAULT 'Convenzionato', -- a Beans.TipoContratto name
    cognome              varchar(60),
    nome                 varchar(60),
    codice_fiscale       varchar(16),
    partita_iva          varchar(11),
    codice_regione       varchar(3)
);

-- Which users a user is associated with (the holders of an association).
CREATE TABLE associazioni (
    id_utente  varchar(16) NOT NULL REFERENCES utenti(id),
    id_titolare varchar(16) NOT NULL REFERENCES utenti(id),
    PRIMARY KEY (id_utente, id_titolare)
);

-- Options per user; get_opzione reads them with a where clause of its own.
CREATE TABLE user_opzioni (
    userid   varchar(16) NOT NULL,
    opzione  varchar(30) NOT NULL,
    valore   text,
    data_upd timestamp NOT NULL DEFAULT now(),
    PRIMARY KEY (userid, opzione)
);

-- Table-driven options (TipoOpzione.Tabellato).
CREATE TABLE elenco_tabelle (
    tabella varchar(60) NOT NULL,
    chiave1 text
);

-- Patients; pa_medi is the id of the holder the patient is registered with.
CREATE TABLE nos_002 (
    codice         varchar(16) PRIMARY KEY,
    pa_medi        varchar(16) REFERENCES utenti(id),
    cognome        varchar(60) NOT NULL,
    nome           varchar(60),
    codice_fiscale varchar(16),
    sesso          char(1),
    data_nascita   date,
    revocato       boolean NOT NULL DEFAULT false,
    deceduto       boolean NOT NULL DEFAULT false
);

-- Municipalities.
CREATE TABLE comuni (
    codice_istat     varchar(6) PRIMARY KEY,
    codice_catastale varchar(4) NOT NULL,
    nome             varchar(60) NOT NULL,
    cap              varchar(5),
    provincia        varchar(2)
);

-- Drugs, by their 9-digit Minsan code.
CREATE TABLE farmaci (
    minsan                        varchar(9) PRIMARY KEY,
    nome                          varchar(60) NOT NULL,
    ditta                         varchar(60),
    tipo_prodotto                 varchar(30),
    contenitore                   varchar(60),
    forma_farmaceutica            varchar(60),
    codice_forma_farmaceutica     varchar(10),
    codice_forma_farmaceutica_rid varchar(10),
    temperatura                   varchar(30),
    prezzo                        varchar(12),
    euro_farmaco_generico         varchar(12),
    classe                        varchar(5),
    codice_tipo_ricetta           varchar(5),
    tipo_ricetta                  varchar(30),
    commercio                     varchar(10),
    descrizione_alternativa       varchar(60),
    composizione                  varchar(120),
    codice_particolarita          varchar(10),
    particolarita                 varchar(60),
    dettaglio_particolarita       varchar(120),
    atc_codice                    varchar(10),
    atc_descrizione               varchar(120),
    principio_attivo_codice       varchar(10),
    principio_attivo_descrizione  varchar(120),
    nota_id                       varchar(10),
    nota_legge                    varchar(30),
    nota_registro_usl             boolean NOT NULL DEFAULT false,
    nota_dettaglio_conferma       varchar(120),
    prescrivibile_id              varchar(10),
    prescrivibile_dettaglio       varchar(120),
    regime_id                     varchar(10),
    regime_descrizione            varchar(120),
    monografia_id                 varchar(10)
);
