-- Stand-in for the host database: the clinical record of the patients (problems, allergies, measurements,
-- exemptions, therapies, tests, incentive services, vaccinations, visits) that the clinical adapters of the
-- MilleBridge stand-in read, and its seed. Loaded by scripts/db.sh after 01_schema.sql and 02_seed.sql.
-- P0001 has a bit of everything, P0006 nothing at all; dates carry a time of day on purpose.

-- Catalogue of the problems, by name; a problem may lack an ICD9-CM code, a retired one is disattivo.
CREATE TABLE catalogo_problemi (
    id             serial PRIMARY KEY,
    codice_icd9_cm varchar(10),
    descrizione    varchar(120) NOT NULL,
    disattivo      boolean NOT NULL DEFAULT false
);

-- Problems of a patient; evidenza marks those highlighted in the record.
CREATE TABLE problemi (
    id_problema_mw varchar(16) PRIMARY KEY,
    id_paziente    varchar(16) NOT NULL REFERENCES nos_002(codice),
    codice_icd9_cm varchar(10),
    nome_problema  varchar(120) NOT NULL,
    data_inizio    timestamp,
    attivo         boolean NOT NULL DEFAULT true,
    evidenza       boolean NOT NULL DEFAULT false,
    cronico        boolean NOT NULL DEFAULT false
);

-- Descriptions (SOVP: subjective, objective, assessment, plan) attached to a patient's problem.
CREATE TABLE descrizioni_problema (
    id             varchar(16) PRIMARY KEY,
    id_paziente    varchar(16) NOT NULL REFERENCES nos_002(codice),
    id_problema_mw varchar(16) REFERENCES problemi(id_problema_mw),
    tipo           char(1) NOT NULL,
    testo          text
);

-- Allergies (allergia) and intolerances; codice_tipo is a Beans.TipoCodice name, codice may be missing.
CREATE TABLE reazioni_avverse (
    id                 varchar(16) PRIMARY KEY,
    id_paziente        varchar(16) NOT NULL REFERENCES nos_002(codice),
    allergia           boolean NOT NULL,
    codice_tipo        varchar(10) NOT NULL,
    codice             varchar(16),
    descrizione        varchar(120),
    codice_atc         varchar(10),
    codice_pa          varchar(10),
    reazione           varchar(120),
    rilevante          boolean NOT NULL DEFAULT false,
    data_inizio        timestamp,
    data_aggiornamento timestamp,
    id_medico          varchar(16) REFERENCES utenti(id)
);

-- Measurements: height, weight, BMI, glycaemia.
CREATE TABLE misure (
    id              varchar(16) PRIMARY KEY,
    id_paziente     varchar(16) NOT NULL REFERENCES nos_002(codice),
    tipo            varchar(10) NOT NULL CHECK (tipo IN ('altezza', 'peso', 'bmi', 'glicemia')),
    data_esecuzione timestamp,
    valore          varchar(12)
);

CREATE TABLE misure_pressione (
    id                 varchar(16) PRIMARY KEY,
    id_paziente        varchar(16) NOT NULL REFERENCES nos_002(codice),
    data_esecuzione    timestamp,
    massima            varchar(5),
    minima             varchar(5),
    frequenza_cardiaca varchar(5),
    nota               varchar(120)
);

-- Exemptions; attiva is false once revoked, data_scadenza empty when they do not expire.
CREATE TABLE esenzioni (
    id               varchar(16) PRIMARY KEY,
    id_paziente      varchar(16) NOT NULL REFERENCES nos_002(codice),
    codice_esenzione varchar(10) NOT NULL,
    attiva           boolean NOT NULL DEFAULT true,
    data_scadenza    date
);

-- Prescribed drugs; prezzo as the host writes it (decimal comma).
CREATE TABLE terapie (
    id                varchar(16) PRIMARY KEY,
    id_paziente       varchar(16) NOT NULL REFERENCES nos_002(codice),
    codice_minsan     varchar(9) NOT NULL REFERENCES farmaci(minsan),
    prezzo            varchar(12),
    data_prescrizione timestamp NOT NULL,
    continuativa      boolean NOT NULL DEFAULT false
);

-- Where the expense of a test comes from.
CREATE TABLE origini_spesa (
    codice      varchar(2) PRIMARY KEY,
    descrizione varchar(30) NOT NULL
);

-- Prescribed tests; a test of a panel has the panel as id_padre.
CREATE TABLE accertamenti (
    id                  varchar(16) PRIMARY KEY,
    id_paziente         varchar(16) NOT NULL REFERENCES nos_002(codice),
    id_padre            varchar(16) REFERENCES accertamenti(id),
    codice_accertamento varchar(16) NOT NULL,
    nome                varchar(120),
    data_richiesta      timestamp,
    data_esecuzione     timestamp,
    origine_spesa       varchar(2) REFERENCES origini_spesa(codice),
    stampabile          boolean NOT NULL DEFAULT false,
    risultato           varchar(60)
);

-- Incentive services (PPIP); stato is the outcome of the sending to the local health authority.
CREATE TABLE prestazioni_incentivanti (
    id               varchar(16) PRIMARY KEY,
    id_paziente      varchar(16) NOT NULL REFERENCES nos_002(codice),
    codice_pip       varchar(7) NOT NULL,
    tipo_pip         char(1),
    nome_prestazione varchar(120),
    data_esecuzione  timestamp NOT NULL,
    id_esecutore     varchar(16) REFERENCES utenti(id),
    stato            varchar(120),
    nota             varchar(120)
);

CREATE TABLE vaccini (
    codice     varchar(10) PRIMARY KEY,
    codice_atc varchar(10),
    nome       varchar(60) NOT NULL
);

-- Vaccinations: prescribed, and executed once data_esecuzione is set; categoria_rischio is the host's code.
CREATE TABLE vaccinazioni (
    id                varchar(16) PRIMARY KEY,
    id_paziente       varchar(16) NOT NULL REFERENCES nos_002(codice),
    codice_vaccino    varchar(10) NOT NULL REFERENCES vaccini(codice),
    categoria_rischio varchar(10),
    data_esecuzione   timestamp
);

-- Visits; tipo is the host's code of the kind of visit (ad, dd, td, ai, av, ...), empty for a plain one.
CREATE TABLE visite (
    id               varchar(16) PRIMARY KEY,
    id_paziente      varchar(16) NOT NULL REFERENCES nos_002(codice),
    tipo             varchar(2),
    nome_prestazione varchar(120),
    data_visita      timestamp NOT NULL,
    nota             varchar(120)
);

INSERT INTO catalogo_problemi (codice_icd9_cm, descrizione, disattivo) VALUES
('401.9',  'IPERTENSIONE ESSENZIALE NON SPECIFICATA', false),
('401.0',  'IPERTENSIONE MALIGNA', false),
('401',    'IPERTENSIONE (VOCE DISMESSA)', true),
(NULL,     'IPERTENSIONE DA CAMICE BIANCO', false),
('250.00', 'DIABETE MELLITO TIPO 2', false);

INSERT INTO problemi (id_problema_mw, id_paziente, codice_icd9_cm, nome_problema, data_inizio, attivo, evidenza, cronico) VALUES
('PB01', 'P0001', '401.9',  'IPERTENSIONE ESSENZIALE', '2020-05-10 09:00', true,  true,  true),
('PB02', 'P0001', '250.00', 'DIABETE MELLITO TIPO 2',  '2022-09-01 10:30', true,  false, true),
('PB03', 'P0001', '486',    'POLMONITE',               '2023-01-15 17:00', false, true,  false),
('PB04', 'P0001', NULL,     'STRESS LAVORATIVO',       '2024-02-01 08:00', true,  false, false),
('PB05', 'P0002', '401.9',  'IPERTENSIONE ESSENZIALE', '2021-03-03 12:00', true,  true,  true);

INSERT INTO descrizioni_problema (id, id_paziente, id_problema_mw, tipo, testo) VALUES
('DS01', 'P0001', 'PB01', 'S', 'Cefalea mattutina'),
('DS02', 'P0001', 'PB01', 'V', 'Pressione non controllata'),
('DS03', 'P0001', 'PB02', 'P', 'Controllo emoglobina glicata'),
('DS04', 'P0002', 'PB05', 'O', 'PA 150/95');

INSERT INTO reazioni_avverse (id, id_paziente, allergia, codice_tipo, codice, descrizione, codice_atc, codice_pa, reazione, rilevante, data_inizio, data_aggiornamento, id_medico) VALUES
('RA01', 'P0001', true,  'ICD9_CM', 'V14.0',     'ALLERGIA ALLA PENICILLINA', 'J01CA', NULL,    'SHOCK ANAFILATTICO', true,  '2010-04-01', '2024-01-10 11:00', 'U0001'),
('RA02', 'P0001', true,  'ICD9_CM', NULL,        'POLLINI DI GRAMINACEE',     NULL,    NULL,    'RINITE',             false, '2015-05-01', NULL,               'U0001'),
('RA03', 'P0001', true,  'ICD9_CM', 'V15.01',    'ALLERGIA ALLE ARACHIDI',    NULL,    NULL,    NULL,                 false, '2018-07-20', NULL,               'U0001'),
('RI01', 'P0001', false, 'Minsan',  '012745093', 'TACHIPIRINA 500MG 20 CPR',  'N02BE01', '12345', 'ORTICARIA',        true,  '2019-02-11', '2024-01-10 11:00', 'U0001'),
('RI02', 'P0001', false, 'Minsan',  NULL,        'LATTOSIO',                  NULL,    NULL,    'DISTURBI GASTRICI',  false, '2021-06-30', NULL,               'U0001'),
('RA04', 'P0002', true,  'ICD9_CM', 'V14.0',     'ALLERGIA ALLA PENICILLINA', 'J01CA', NULL,    NULL,                 true,  '2012-01-01', NULL,               'U0001');

INSERT INTO misure (id, id_paziente, tipo, data_esecuzione, valore) VALUES
('MI01', 'P0001', 'altezza',  '2024-01-10 08:15', '175'),
('MI02', 'P0001', 'altezza',  '2025-02-03 10:40', '174'),
('MI03', 'P0001', 'peso',     '2025-02-03 10:40', '82'),
('MI04', 'P0001', 'bmi',      '2025-02-03 10:40', '27,1'),
('MI05', 'P0001', 'glicemia', '2025-03-01 07:30', '110'),
('MI06', 'P0002', 'peso',     '2025-01-20 09:00', '60');

INSERT INTO misure_pressione (id, id_paziente, data_esecuzione, massima, minima, frequenza_cardiaca, nota) VALUES
('PR01', 'P0001', '2024-11-20 18:05', '130', '85', '70', NULL),
('PR02', 'P0001', '2025-03-01 07:30', '140', '90', '72', 'a riposo'),
('PR03', 'P0002', '2025-03-01 08:00', '120', '80', '65', NULL);

INSERT INTO esenzioni (id, id_paziente, codice_esenzione, attiva, data_scadenza) VALUES
('ES01', 'P0001', '013', true,  NULL),
('ES02', 'P0001', 'E02', true,  '2099-12-31'),
('ES03', 'P0001', '048', true,  '2020-06-30'),
('ES04', 'P0001', '031', false, NULL),
('ES05', 'P0002', 'E01', true,  NULL);

-- TE02 is prescribed today, for the filter of today's therapies.
INSERT INTO terapie (id, id_paziente, codice_minsan, prezzo, data_prescrizione, continuativa) VALUES
('TE01', 'P0001', '025300045', '10,40', '2025-01-15 11:20', true),
('TE02', 'P0001', '012745093', '5,50',  localtimestamp - interval '1 hour', false),
('TE03', 'P0002', '012745093', '5,50',  '2025-01-10 09:00', true);

INSERT INTO origini_spesa (codice, descrizione) VALUES
('M', 'Medico'),
('S', 'Specialista'),
('O', 'Ospedale');

-- AC02 is a panel and AC03 one of its tests; AC04 is requested today.
INSERT INTO accertamenti (id, id_paziente, id_padre, codice_accertamento, nome, data_richiesta, data_esecuzione, origine_spesa, stampabile, risultato) VALUES
('AC01', 'P0001', NULL,   '90.27.1', 'GLUCOSIO',       '2025-02-20 09:10', '2025-03-01 07:30', 'S',  true,  '110'),
('AC02', 'P0001', NULL,   '90.62.2', 'EMOCROMO',       '2025-02-20 09:10', NULL,               NULL, true,  NULL),
('AC03', 'P0001', 'AC02', '90.62.3', 'FORMULA LEUCOCITARIA', '2025-02-21 08:00', NULL,         NULL, false, NULL),
('AC04', 'P0001', NULL,   '87.44.1', 'RX TORACE',      localtimestamp - interval '30 minutes', NULL, 'O', false, NULL),
('AC05', 'P0002', NULL,   '90.27.1', 'GLUCOSIO',       '2025-02-20 09:10', NULL,               'M',  true,  NULL);

-- In March 2025 U0001 performed PP01-PP05 and PP10 on his patients, U0002 PP06 on one of them and PP07 on
-- his own; PP08 is out of that month, PP09 is the one DisattivaPPIP changes.
INSERT INTO prestazioni_incentivanti (id, id_paziente, codice_pip, tipo_pip, nome_prestazione, data_esecuzione, id_esecutore, stato, nota) VALUES
('PP01', 'P0001', '0000024', 'P', 'RIABILITAZIONE DOMICILIARE', '2025-03-10 09:30', 'U0001', NULL, 'primo accesso'),
('PP02', 'P0002', '0000195', 'P', 'PREVENZIONE DOMICILIARE',    '2025-03-12 11:00', 'U0001', 'OK 2025-04-01', NULL),
('PP03', 'P0001', '0000196', 'P', 'TEST DIAGNOSTICO',           '2025-03-14 16:00', 'U0001', 'KO 2025-04-01 dati mancanti', NULL),
('PP04', 'P0002', '0000023', 'P', 'ASSISTENZA DOMICILIARE',     '2025-03-18 10:00', 'U0001', '', NULL),
('PP05', 'P0001', '0000100', 'P', 'SPIROMETRIA',                '2025-03-20 15:00', 'U0001', NULL, NULL),
('PP06', 'P0001', '0000024', 'P', 'RIABILITAZIONE DOMICILIARE', '2025-03-21 09:00', 'U0002', NULL, NULL),
('PP07', 'P0005', '0000200', 'P', 'ASSISTENZA DOMICILIARE',     '2025-03-22 09:00', 'U0002', NULL, NULL),
('PP08', 'P0001', '0000024', 'P', 'RIABILITAZIONE DOMICILIARE', '2025-04-15 09:00', 'U0001', NULL, NULL),
('PP09', 'P0002', '0000197', 'P', 'RIABILITAZIONE DOMICILIARE', '2025-06-20 10:00', 'U0001', NULL, NULL),
('PP10', 'P0002', '0000150', 'A', 'ELETTROCARDIOGRAMMA',        '2025-03-25 12:00', 'U0001', 'OK 2025-04-01', NULL);

INSERT INTO vaccini (codice, codice_atc, nome) VALUES
('FLU', 'J07BB02', 'VACCINO ANTINFLUENZALE'),
('PNE', 'J07AL02', 'VACCINO PNEUMOCOCCICO'),
('HZV', 'J07BK03', 'VACCINO HERPES ZOSTER');

INSERT INTO vaccinazioni (id, id_paziente, codice_vaccino, categoria_rischio, data_esecuzione) VALUES
('VA01', 'P0001', 'FLU', '03', '2024-11-05 10:00'),
('VA02', 'P0001', 'PNE', '99', '2024-11-05 10:05'),
('VA03', 'P0001', 'HZV', '07', NULL),
('VA04', 'P0002', 'FLU', '07', '2024-11-06 09:00');

INSERT INTO visite (id, id_paziente, tipo, nome_prestazione, data_visita, nota) VALUES
('VI01', 'P0001', 'ad', 'ACCESSO ADI',       '2025-03-05 10:00', 'dieta'),
('VI02', 'P0001', 'dd', 'ACCESSO ADP',       '2025-03-12 11:00', NULL),
('VI03', 'P0001', 'td', 'TERAPIA DEL DOLORE', '2025-03-20 09:00', NULL),
('VI04', 'P0001', 'ai', 'ACCESSO INFERMIERE', '2025-03-25 16:00', NULL),
('VI05', 'P0001', 'av', 'ALTRA VISITA',      '2025-03-26 12:00', NULL),
('VI06', 'P0001', NULL, 'VISITA',            '2025-03-28 08:30', NULL),
('VI07', 'P0001', 'ad', 'ACCESSO ADI',       '2025-04-02 10:00', NULL),
('VI08', 'P0002', 'ad', 'ACCESSO ADI',       '2025-03-06 10:00', NULL);
