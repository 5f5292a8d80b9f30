-- Seed data for the host database stand-in: a holder, a substitute, an operator, an associate, an
-- administrator, their options, patients, municipalities and drugs.

-- rossi/rossi is the holder; bianchi's password is stored as the MD5 of SEGRETA; neri has a provisional one.
INSERT INTO utenti (id, username, password, password_criptata, password_provvisoria, tipo, contratto, cognome, nome, codice_fiscale, partita_iva, codice_regione) VALUES
('U0001', 'rossi',   'rossi',                            false, false, 'PLSTitolare',             'Convenzionato',      'ROSSI',   'MARIO',   'RSSMRA70A01F205X', '01234567890', '030'),
('U0002', 'bianchi', '69078AA7FF6AE35F1B847256CC4030B9', true,  false, 'ProfessionistaSostituto', 'Convenzionato',      'BIANCHI', 'ANNA',    'BNCNNA80B41H501Y', '09876543210', '060'),
('U0003', 'verdi',   'verdi',                            false, false, 'Operatore',               'Convenzionato',      'VERDI',   'LUCA',    'VRDLCU85C10L219Z', NULL,          '030'),
('U0004', 'neri',    'temp1',                            false, true,  'ProfessionistaAssociato', 'StrutturaSanitaria', 'NERI',    'PAOLA',   'NREPLA75D50F205W', '05555555555', '030'),
('U0005', 'admin',   'admin',                            false, false, 'Amministratore',          'Convenzionato',      'ADMIN',   NULL,      NULL,               NULL,          NULL),
('U0006', 'gialli',  'gialli',                           false, false, 'PLSTitolare',             'Convenzionato',      'GIALLI',  'SARA',    'GLLSRA72E45F205K', NULL,          '080');

INSERT INTO associazioni (id_utente, id_titolare) VALUES
('U0001', 'U0004'),
('U0001', 'U0003'),
('U0001', 'U0001');

INSERT INTO user_opzioni (userid, opzione, valore, data_upd) VALUES
('U0001', 'timbro_riga1', 'Dott. Mario Rossi', '2026-01-15 10:30:00'),
('U0001', 'timbro_riga2', 'Medico di medicina generale', '2026-01-15 10:30:00'),
('U0001', 'timbro_riga3', 'Via Roma 1, Milano', '2026-01-15 10:30:00'),
('U0001', 'opzioni\mcchn_idntfctr', 'PC-STUDIO-01', '2026-01-15 10:30:00'),
('U0001', 'opzioni\regione', '030', '2026-01-15 10:30:00'),
('U0001', 'sogei_uid', 'RSSMRA70A01F205X', '2026-01-15 10:30:00'),
('U0001', 'sogei_pwd', 'Password1', '2026-01-15 10:30:00'),
('U0001', 'sogei_pin', '1234567890', '2026-01-15 10:30:00'),
('U0001', 'sogei_usesmartcard', 'no', '2026-01-15 10:30:00'),
('U0001', 'chiave_molto_lunga_di_trenta_c', 'troncata a 30', '2026-01-15 10:30:00'),
('U0003', 'no_credenziali', '1', '2026-01-15 10:30:00'),
('U0004', 'cod_struttura_sanitaria', '030-123-456789', '2026-01-15 10:30:00');

INSERT INTO elenco_tabelle (tabella, chiave1) VALUES
('opzioni\regione', '030'),
('mw_acn\SOGEI_url_inviospese', 'http://127.0.0.1:58730/InvioTelematicoSpeseSanitarie730p/InvioTelematicoSS730pMtomPort'),
('mw_acn\SOGEI_url_esitoinvii', 'http://127.0.0.1:58730/EsitoInvioDatiSpesa730Service/EsitoInvioDatiSpesa730Port'),
('mw_acn\SOGEI_url_csverrori', 'http://127.0.0.1:58730/DettaglioErrori730Service/DettaglioErrori730Port'),
('mw_acn\SOGEI_url_pdfesito', 'http://127.0.0.1:58730/RicevutaPdf730Service/RicevutaPdf730Port'),
('dpc\025300045', 'distribuzione per conto'),
('doppia', 'uno'),
('doppia', 'due');

INSERT INTO nos_002 (codice, pa_medi, cognome, nome, codice_fiscale, sesso, data_nascita, revocato, deceduto) VALUES
('P0001', 'U0001', 'ESPOSITO', 'GIUSEPPE', 'SPSGPP60A01F205A', 'M', '1960-01-01', false, false),
('P0002', 'U0001', 'ESPOSITO', 'MARIA',    'SPSMRA65B41F205B', 'F', '1965-02-01', false, false),
('P0003', 'U0001', 'COLOMBO',  'LUIGI',    'CLMLGU50C01F205C', 'M', '1950-03-01', true,  false),
('P0004', 'U0001', 'RICCI',    'ELENA',    'RCCLNE40D41F205D', 'F', '1940-04-01', false, true),
('P0005', 'U0002', 'MARINO',   'PAOLO',    'MRNPLA70E01H501E', 'M', '1970-05-01', false, false),
('P0006', 'U0001', 'GRECO',    NULL,       NULL,               'F', '1990-06-01', false, false);

INSERT INTO comuni (codice_istat, codice_catastale, nome, cap, provincia) VALUES
('015146', 'F205', 'MILANO',   '20121', 'MI'),
('083049', 'F206', 'MILAZZO',  '98057', 'ME'),
('058091', 'H501', 'ROMA',     '00118', 'RM'),
('001272', 'L219', 'TORINO',   '10121', 'TO'),
('.15999', 'F999', 'MILANO SOPPRESSO', NULL, 'MI');

INSERT INTO farmaci (minsan, nome, ditta, tipo_prodotto, contenitore, forma_farmaceutica, codice_forma_farmaceutica, codice_forma_farmaceutica_rid,
    temperatura, prezzo, euro_farmaco_generico, classe, codice_tipo_ricetta, tipo_ricetta, commercio, descrizione_alternativa, composizione,
    codice_particolarita, particolarita, dettaglio_particolarita, atc_codice, atc_descrizione, principio_attivo_codice, principio_attivo_descrizione,
    nota_id, nota_legge, nota_registro_usl, nota_dettaglio_conferma, prescrivibile_id, prescrivibile_dettaglio, regime_id, regime_descrizione, monografia_id) VALUES
('012745093', 'TACHIPIRINA 500MG 20 CPR', 'ANGELINI S.P.A.', 'F', '20 compresse', 'COMPRESSE', 'CPR', 'CP', 'inferiore a 25 gradi', '5.50', '1.20', 'C',
    'RR', 'Ricetta ripetibile', 'N', 'PARACETAMOLO 500MG', 'paracetamolo 500 mg', 'P01', 'Nessuna', 'Nessuna particolarita', 'N02BE01', 'Paracetamolo',
    '12345', 'PARACETAMOLO', NULL, NULL, false, NULL, 'OB', 'Prescrivibile', 'R1', 'Regime ordinario', 'M01'),
('025300045', 'AUGMENTIN 875MG 12 CPR', 'GLAXOSMITHKLINE S.P.A.', 'F', '12 compresse', 'COMPRESSE RIVESTITE', 'CPRR', 'CR', NULL, '10.40', '3.10', 'A',
    'RR', 'Ricetta ripetibile', 'ONCO', NULL, 'amoxicillina 875 mg/acido clavulanico 125 mg', NULL, NULL, NULL, 'J01CR02', 'Amoxicillina e inibitori enzimatici',
    '279900', 'AMOXICILLINA/ACIDO CLAVULANICO', '55', 'Nota AIFA 55', true, 'Conferma della struttura', 'OB', 'Prescrivibile con nota', 'R2', 'Esente', NULL);
