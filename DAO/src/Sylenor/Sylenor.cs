/*
 * Reads and writes patient clinical records through the millepat object and turns the returned
 * rows into domain beans such as Accertamento, Impegnativa, Visita, PPIP, Allergia, BMI and
 * Comune. Each query builds a pipe-separated filter string of "key=value" pairs and bare flags.
 * Dates in filters are written as yyyy-MM-dd, and a list of wanted columns goes along with the
 * filter. The resulting DataTable rows are read through null-tolerant helpers that turn DBNull
 * into null, an empty string, 0 or false. Identifiers taken from rows are usually passed through
 * ConvertToHex before being wrapped in IdMw types, and most filters identify the patient or holder
 * by its IdEsa form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Beans;
using Beans.Commons;
using Beans.Exceptions;
using Beans.Interface;
using Beans.MillePat;
using DAO.Sylenor.SylenorDB;
using DAO.MillePat;
using Elvetia.Sylenor.Contract;
using Elvetia.Sylenor.Services;
using Utility;

namespace DAO.Sylenor
{
    public partial class Sylenor : ISylenor
    {
        private String mwUsername;
        private String mwPassword;
        private String mwSwChiamante;
        private String mwIdApplicazione;

        private String url;

        private bool connectedMode;

        public bool ConnectedMode
        {
            get { return connectedMode; }
            set { connectedMode = value; }
        }

        private bool millenetActive;

        public bool MillenetActive
        {
            get { return millenetActive; }
            set { millenetActive = value; }
        }

        /// <summary>
        /// Exposes the _Dparameters dictionary by reference; the setter replaces the whole
        /// dictionary rather than merging entries into it.
        /// </summary>
        public Dictionary<string, QueueParameter> Dparameters
        {
            get { return _Dparameters; }
            set { _Dparameters = value; }
        }


        //****************************************
        //*********   METODI DI SUPPORTO *********
        //****************************************

        #region METODI DI SUPPORTO

        private object DataRow_Value(DataRow dr, String name)
        {
            // Base of the DataRow_Value_* helpers: a null row, an empty column name or a DBNull
            // cell all give null, so callers test a single value. A column name that is not in the
            // row's table still throws from DataRow.IsNull.
            if (dr == null) return null;
            if (String.IsNullOrEmpty(name)) return null;
            if (dr.IsNull(name)) return null;
            return dr[name];
        }

        private String DataRow_Value_S(DataRow dr, String name)
        {
            object valore = DataRow_Value(dr, name);
            // Null becomes String.Empty; a non-null cell that is not a string throws
            // InvalidCastException on the cast.
            return valore == null ? String.Empty : (String)valore;
        }
        private int DataRow_Value_I(DataRow dr, String name)
        {
            object valore = DataRow_Value(dr, name);
            // Null maps to 0, and so does any conversion failure caught below. For example, the
            // string "4.2" raises FormatException and yields 0, so a returned 0 does not tell a
            // real zero apart from a missing or bad value.
            if (valore == null) return 0;
            try
            {
                return Convert.ToInt32(valore);
            }
            catch (Exception) { return 0; }
        }
        private bool DataRow_Value_B(DataRow dr, String name)
        {
            object valore = DataRow_Value(dr, name);
            // The && short-circuits, so null gives false without a cast; a non-null cell that is
            // not a bool throws on the cast.
            return valore != null && (bool)valore;
        }

        private string GetValueFromRow(DataRow riga, string field)
        {
            // Unlike DataRow_Value_S, every failure here is swallowed and returns string.Empty,
            // including a missing column or a non-string cell.
            try
            {
                if (!Convert.IsDBNull(riga[field]))
                {
                    return (string)riga[field];
                }
                return string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }
        #endregion

        //***********************************************
        //*********   METODI ACCESSO A MILLEPAT *********
        //***********************************************

        #region METODI ACCESSO MILLEPAT
        private String AggiungiPressioneMillepat(IIdMw idPaziente, MisurePressione press)
        {
            // The millepat calls run in a fixed order: NewObject gives a handle, CaricaNuovo on
            // that handle returns the new id, ScriviAttributo fills fields, and Aggiorna is called
            // once at the end. The id is captured before any attribute is written and is returned
            // unchanged.
            String id = null;
            String handle = this.millepat.NewObject("i_hl_dataset", "pressione");
            // The filter is the patient's IdEsa followed by a trailing "|".
            String filters = idPaziente.IdEsa + "|";
            id = this.millepat.CaricaNuovo(handle, filters);

            // Only the measurements that are present are written. A missing date or an empty value
            // string leaves that attribute untouched, and the date goes out as yyyy-MM-dd.
            if (press.DataEsecuzione.HasValue) this.millepat.ScriviAttributo(handle, "data_esecuzione", press.DataEsecuzione.Value.ToString("yyyy-MM-dd"));
            if (!String.IsNullOrEmpty(press.Massima)) this.millepat.ScriviAttributo(handle, "pressione_massima", press.Massima);
            if (!String.IsNullOrEmpty(press.Minima)) this.millepat.ScriviAttributo(handle, "pressione_minima", press.Minima);
            if (!String.IsNullOrEmpty(press.FrequenzaCardiaca)) this.millepat.ScriviAttributo(handle, "frequenza_cardiaca", press.FrequenzaCardiaca);
            if (!String.IsNullOrEmpty(press.Nota)) this.millepat.ScriviAttributo(handle, "breve_nota_pressione", press.Nota);

            this.millepat.Aggiorna(handle);

            return id;
        }

        private Allergia CreaAllergiaMillepat(DataRow riga, bool isIntolleranza, bool isIntolleranzaDaProblema)
        {
            // Three modes are chosen by the flags. When isIntolleranzaDaProblema is true, the row
            // is read as a problem-based intolerance with an ICD9_CM code, whatever isIntolleranza
            // says. When only isIntolleranza is true, it is a drug intolerance with a Minsan code.
            // When both flags are false, it is an allergy from a problem row.
            String codice = null;
            TipoCodice codTipo;
            String nome = null;

            if (isIntolleranza || isIntolleranzaDaProblema)
            {
                // Code and name are trimmed after reading, so a code of "  X1 " is stored as "X1".
                // A value that is only whitespace becomes "", which still counts as empty in the
                // check below.
                if (!isIntolleranzaDaProblema)
                {
                    codTipo = TipoCodice.Minsan;
                    if (!riga.IsNull("codice_minsan"))
                        codice = (String)riga["codice_minsan"];
                    if (!String.IsNullOrEmpty(codice))
                        codice = codice.Trim();
                    if (!riga.IsNull("nome_intolleranza"))
                        nome = (String)riga["nome_intolleranza"];
                    if (!String.IsNullOrEmpty(nome))
                        nome = nome.Trim();
                }
                else
                {
                    codTipo = TipoCodice.ICD9_CM;
                    if (!riga.IsNull("codice_icd9_cm"))
                        codice = (String)riga["codice_icd9_cm"];
                    if (!String.IsNullOrEmpty(codice))
                        codice = codice.Trim();
                    if (!riga.IsNull("nome_problema"))
                        nome = (String)riga["nome_problema"];
                    if (!String.IsNullOrEmpty(nome))
                        nome = nome.Trim();
                }

                // A row with neither a code nor a name gives null, and the callers skip it.
                if (String.IsNullOrEmpty(codice) && String.IsNullOrEmpty(nome))
                {
                    return null;
                }
                Allergia allergia = new Allergia(codTipo);
                // Both intolerance modes take the id from id_intolleranza_mw. A row whose id is
                // null or empty gives null.
                if (!riga.IsNull("id_intolleranza_mw"))
                    allergia.Id = (String)riga["id_intolleranza_mw"];
                if (String.IsNullOrEmpty(allergia.Id))
                {
                    return null;
                }

                if (!riga.IsNull("data_registrazione"))
                {
                    // ParseExact accepts only the yyyy-MM-dd form; any other text in
                    // data_registrazione throws FormatException out of this method.
                    allergia.DataRilievo = DateTime.ParseExact((String)riga["data_registrazione"], "yyyy-MM-dd", CultureInfo.InvariantCulture);
                }

                allergia.Tipo = TipoAllergia.Unknown;
                allergia.Nome = nome;
                // For intolerances, the registration date is the same value as the detection date,
                // and the note becomes the reaction text.
                allergia.DataRegistrazione = allergia.DataRilievo;

                if (!riga.IsNull("breve_nota_intolleranza"))
                    allergia.Reazione = (String)riga["breve_nota_intolleranza"];

                allergia.Codice = codice;

                return allergia;
            }
            else
            {
                codTipo = TipoCodice.ICD9_CM;
                if (!riga.IsNull("codice_icd9_cm"))
                    codice = (String)riga["codice_icd9_cm"];
                if (!String.IsNullOrEmpty(codice))
                    codice = codice.Trim();
                if (!riga.IsNull("nome_problema"))
                    nome = (String)riga["nome_problema"];
                if (!String.IsNullOrEmpty(nome))
                    nome = nome.Trim();

                if (String.IsNullOrEmpty(codice) && String.IsNullOrEmpty(nome))
                {
                    return null;
                }
                Allergia allergia = new Allergia(codTipo);
                // In allergy mode the id is cast directly, so a DBNull id_problema_mw throws
                // InvalidCastException. The allergy loop in GetListaAllergieMillepat catches this
                // per row.
                allergia.Id = (String)riga["id_problema_mw"];
                if (String.IsNullOrEmpty(allergia.Id))
                {
                    return null;
                }

                if (!riga.IsNull("data_inizio"))
                {
                    allergia.DataRilievo = DateTime.ParseExact((String)riga["data_inizio"], "yyyy-MM-dd", CultureInfo.InvariantCulture);
                }

                // Allergies take data_inizio as the detection date, with Tipo set to Allergy and
                // no registration date or reaction.
                allergia.Tipo = TipoAllergia.Allergy;
                allergia.Nome = nome;
                allergia.DataRegistrazione = null;
                allergia.Reazione = null;
                allergia.Codice = codice;

                return allergia;
            }
        }

        private List<Accertamento> GetAccertamentiPazienteMillepat(IIdMw idPaziente, bool soloOdierni, bool escludi_acc_figli, String stampabili, String codice_accertamento, DateTime? filtro_data)
        {
            // The filter always starts with the patient's IdEsa and adds optional flags. For
            // example, soloOdierni true and codice_accertamento "K" give
            // "codice=A1|odierni|filtro_codice_accertamento=K" for IdEsa "A1".
            String filtri = "codice=" + idPaziente.IdEsa;
            if (soloOdierni) filtri += "|odierni";
            if (escludi_acc_figli) filtri += "|filtro_escludi_accertamenti_figli";
            if (!String.IsNullOrEmpty(codice_accertamento)) filtri += "|filtro_codice_accertamento=" + codice_accertamento;
            if (filtro_data.HasValue) filtri += "|dalla_data=" + filtro_data.Value.ToString("yyyy-MM-dd");
            String[] colonne = new String[] { "origine_spesa_indotto", "codice_mw_esenzione", "prezzo_unitario_euro", "numero_esenzione", "codice_mw_tipo_esenzione", 
                "codice_mw_indotto", "stampabile", "stampato", "id_problema_mw", "data_richiesta", "data_esecuzione", "id_prescrizione_mw", "codice_mw_tipo_prescrizione", 
                "codice_nomenclatore_tariffario", "nome_prescrizione", "codice_mw_prescrizione", "risultato_referto", "risultato_valore_breve", "risultato_valori_normali"};
            DataTable dt = LeggiDataTable("prescrizione_accertamento", filtri, colonne);
            List<Accertamento> lista = new List<Accertamento>();

            // Counts only the rows that are kept, so RigaId values run 0, 1, 2 and so on over the
            // returned list, not over the raw table.
            int riga = 0;

            foreach (DataRow r in dt.Rows)
            {
                String stampabile = null;
                // When stampabili is given, rows without a stampabile value are dropped. Kept rows
                // are matched with a substring test, so stampabili "SN" accepts stampabile "S" or
                // "N". When stampabili is empty, no row is filtered and stampabile stays null for
                // ConvertAssociabilita.
                if (!String.IsNullOrEmpty(stampabili))
                {
                    if (r.IsNull("stampabile"))
                    {
                        continue;
                    }
                    else
                    {
                        stampabile = DataRow_Value_S(r, "stampabile");
                        if (!stampabili.Contains(stampabile))
                        {
                            continue;
                        }
                    }
                }

                Accertamento a = new Accertamento();

                a.Associabilita = Beans.Utils.ConvertAssociabilita(stampabile);
                a.Id = DataRow_Value_S(r, "id_prescrizione_mw");
                a.BrancaIniziale = DataRow_Value_S(r, "codice_mw_tipo_prescrizione");
                a.CodiceAccertamento = DataRow_Value_S(r, "codice_mw_prescrizione");
                a.CodiceAccertamentoNomenclatore = DataRow_Value_S(r, "codice_nomenclatore_tariffario");
                a.CodiceEsenzione = DataRow_Value_S(r, "codice_mw_esenzione");
                a.IdProblema = DataRow_Value_S(r, "id_problema_mw");
                a.Nome = DataRow_Value_S(r, "nome_prescrizione");
                if (!r.IsNull("data_richiesta"))
                    a.DataRichiesta = Convert.ToDateTime(DataRow_Value_S(r, "data_richiesta"));
                if (!r.IsNull("data_esecuzione"))
                    a.DataEsecuzione = Convert.ToDateTime(DataRow_Value_S(r, "data_esecuzione"));
                // Each test is reported with a quantity of 1.
                a.Quantita = 1;
                a.RigaId = riga.ToString();
                a.SiglaEsenzione = DataRow_Value_S(r, "codice_mw_tipo_esenzione");
                a.OrigineSpesa = DataRow_Value_S(r, "origine_spesa_indotto");
                a.Risultato = DataRow_Value_S(r, "risultato_referto");
                a.ValoreBreve = DataRow_Value_S(r, "risultato_valore_breve");
                riga++;
                lista.Add(a);
            }

            return lista;
        }

        private List<Comune> GetComuniMillepat(String nome)
        {
            // The name is used as a prefix: "Ab" becomes the search pattern "Ab%".
            String filtro = nome + "%";
            DataTable dt = this.millepat.TabelleGetResultsetPerRicerca("tabella_comuni", "elenco_attributi_comuni_da_likenome", filtro);

            List<Comune> lista = new List<Comune>();
            foreach (DataRow r in dt.Rows)
            {
                Comune c = new Comune();
                // The direct cast throws on a DBNull denominazione. Rows with an empty name are
                // skipped.
                String denominazione = (String)r["denominazione"];
                if (String.IsNullOrEmpty(denominazione))
                {
                    continue;
                }
                c.Nome = denominazione;
                if (!r.IsNull("cap"))
                    c.Cap = (String)r["cap"];
                if (!r.IsNull("provincia"))
                    c.Provincia = (String)r["provincia"];
                // CodiceIstat is filled from the codice_catastale column, and CodiceCatastale is
                // then computed from CodiceIstat by DecodificaCatastaleDaIstat. When the column is
                // null, the decoder receives whatever CodiceIstat held before.
                if (!r.IsNull("codice_catastale"))
                    c.CodiceIstat = (String)r["codice_catastale"];
                c.CodiceCatastale = DecodificaCatastaleDaIstat(c.CodiceIstat);
                lista.Add(c);
            }
            return lista;
        }

        private String GetICD9DaIdProblemaMillepat(String idPaziente, String idProblema)
        {
            // The patient id is put into the filter as given, not through IdEsa as in the other
            // queries.
            String filtro = "codice=" + idPaziente + "|pb_code=" + idProblema;
            String[] attributes = { "codice_icd9_cm" };
            DataTable dt = this.LeggiDataTable("Elenco_problemi", filtro, attributes);

            String result = null;
            // Only the first row is read. With no rows, or a null code in that row, the result is
            // null.
            if (dt.Rows.Count > 0)
            {
                if (!dt.Rows[0].IsNull("codice_icd9_cm"))
                    result = (String)dt.Rows[0]["codice_icd9_cm"];
            }

            return result;
        }

        private String GetIdPazienteByCodiceFiscaleAndTitolareMillepat(String codiceFiscale, IdMwUser idTitolare)
        {
            Version millepatVer = this.GetMillePatVersion();
            bool isVer13385 = (millepatVer.CompareTo(new Version(13, 38, 178, 1187)) >= 0);
            if (isVer13385)
            {
                String filtro = "codice=%|filtro_codice_fiscale=" + codiceFiscale;
                if (idTitolare != null) filtro += "|titolare=" + idTitolare.IdEsa;
                String[] attributi = { "id_paziente_mw" };
                DataTable dt = this.LeggiDataTable("paziente", filtro, attributi);

                // The id is returned only when exactly one patient matches. With zero matches or
                // several ambiguous ones, the result is string.Empty.
                if (dt.Rows.Count == 1)
                {
                    DataRow riga = dt.Rows[0];
                    return Elvetia.Sylenor.Contract.Utils.ConvertToHex(Convert.ToString(riga["id_paziente_mw"]));
                }
                return string.Empty;
            }
            else
            {
                String filtro = "iniziali_codice_fiscale=" + codiceFiscale;
                if (idTitolare != null) filtro += "|titolare=" + idTitolare.IdEsa;
                // The older path loads through Carica and reads id_paziente_mw from the loaded
                // object, instead of querying a table.
                this.millepat.Carica(filtro, "");
                string id = this.millepat.LeggiAttributo("id_paziente_mw");
                return Elvetia.Sylenor.Contract.Utils.ConvertToHex(id);
            }
        }

        private String GetIdProblemaDaICD9Millepat(IIdMw idPaziente, String codiceDiagnosi)
        {
            // An empty diagnosis code returns null without querying.
            if (String.IsNullOrEmpty(codiceDiagnosi)) return null;
            String filtro = "codice=" + idPaziente.IdEsa + "|ordinamento=ordine_data_desc";
            String[] attributes = { "codice_icd9_cm", "attivo", "id_problema_mw" };
            DataTable dt = this.LeggiDataTable("problema", filtro, attributes);

            String result = null;
            foreach (DataRow r in dt.Rows)
            {
                if (r.IsNull("codice_icd9_cm"))
                {
                    continue;
                }

                // The code must match exactly, using ordinal and case-sensitive string Equals.
                if (!codiceDiagnosi.Equals((String)r["codice_icd9_cm"]))
                {
                    continue;
                }

                String attivo = "";
                if (!r.IsNull("attivo"))
                {
                    attivo = (String)r["attivo"];
                }
                // Only the literal lowercase "true" counts as active. A null attivo becomes "" and
                // is skipped.
                if (!"true".Equals(attivo))
                {
                    continue;
                }

                // The filter asks for ordine_data_desc ordering, so with that ordering the first
                // active match found is the newest one, and the loop stops there.
                result = (String)r["id_problema_mw"];
                break;
            }
            return result;
        }

        private String GetIdTitolareFromIdPazienteMillepat(IIdMw idPaziente)
        {
            // A raw SQL query is run through ExecuteSelect. A null IdStr becomes empty, and single
            // quotes are doubled so the value stays inside the SQL string literal.
            String query = "select pa_medi from nos_002 where codice = '" + (idPaziente.IdStr ?? String.Empty).Replace("'", "''") + "'";
            String[] nomicolonne = { "pa_medi" };
            DataTable dt = this.ExecuteSelect(query, nomicolonne);
            if (dt.Rows.Count > 0)
            {
                // The first row's pa_medi is converted to hex with GenericUtils, not the Contract
                // Utils used elsewhere. With no row, the result is string.Empty.
                return GenericUtils.ConvertToHex(Convert.ToString(dt.Rows[0]["pa_medi"]));
            }
            return string.Empty;
        }
        private List<Impegnativa> GetImpegnativeMillepat(IdMwUser idTitolare, IdMwUser idPrescrittore, IIdMw idPaziente, DateTime? dataInizio, DateTime? dataFine, String idImpegnativa, bool concessoSsn, bool commentoNonNullo)
        {
            // A null patient turns into the wildcard "codice=%", so the query can cover every
            // patient of the holder. The remaining criteria are appended only when they are given.
            String filtri = (idPaziente == null ? "codice=%" : "codice= " + idPaziente.IdEsa);
            if (!String.IsNullOrEmpty(idImpegnativa)) filtri += "|key2=" + idImpegnativa;
            if (idTitolare != null) filtri += "|titolare=" + idTitolare.IdEsa;
            if (commentoNonNullo) filtri += "|filtro_commento_impegnativa_non_nullo";
            if (dataInizio.HasValue) filtri += "|dalla_data=" + dataInizio.Value.ToString("yyyy-MM-dd");
            if (dataFine.HasValue) filtri += "|alla_data=" + dataFine.Value.ToString("yyyy-MM-dd");
            if (concessoSsn) filtri += "|concesso_ssn=S";
            String[] nomicolonne = { "id_paziente_mw", "id_impegnativa_mw", "id_aggiuntivo", "data_prescrizione", "commento", "id_medico_firmatario_impegnativa_mw" };
            DataTable dt = this.LeggiDataTable("impegnativa", filtri, nomicolonne);
            List<Impegnativa> lista = new List<Impegnativa>();
            foreach (DataRow r in dt.Rows)
            {
                if (r.IsNull("id_impegnativa_mw"))
                {
                    continue;
                }
                if (r.IsNull("id_paziente_mw"))
                {
                    continue;
                }
                // The prescriber filter is applied in memory. A row is kept only when its signing
                // doctor, parsed with IdMwUser.GetIdMw, has the same IdEsa as idPrescrittore. Rows
                // with no signing doctor are dropped whenever a prescriber is given.
                if (idPrescrittore != null)
                {
                    if (r.IsNull("id_medico_firmatario_impegnativa_mw"))
                    {
                        continue;
                    }
                    else if (!IdMwUser.GetIdMw((String)r["id_medico_firmatario_impegnativa_mw"]).IdEsa.Equals(idPrescrittore.IdEsa))
                    {
                        continue;
                    }
                }

                Impegnativa imp = new Impegnativa(true);
                imp.Id = (String)r["id_impegnativa_mw"];
                if (!r.IsNull("id_aggiuntivo"))
                    imp.BAR1BAR2 = (String)r["id_aggiuntivo"];
                String id_paz = (String)r["id_paziente_mw"];
                // If the IdMwPatient constructor throws on the stored id, the id is wrapped as
                // IdMwGeneric instead, so the row is still returned.
                try
                {
                    imp.IdPazienteMw = new IdMwPatient(id_paz);
                }
                catch
                {
                    imp.IdPazienteMw = new IdMwGeneric(id_paz);
                }
                // data_prescrizione is cast directly, so DBNull throws. The text is parsed with
                // the current culture.
                String stringdata = (String)r["data_prescrizione"];
                imp.Data = Convert.ToDateTime(stringdata);
                if (!r.IsNull("commento"))
                    imp.Commento = (String)r["commento"];

                lista.Add(imp);
            }
            return lista;
        }

        private List<Visita> GetListaPPIPAdiADpAttiveMillepat(DateTime dataDa, DateTime dataA, IdMwUser userIdMw, int extract_opt)
        {
            // The query covers all patients of the holder between the two dates. The extra
            // attribute and value arrays ask millepat for type "P" and the nine listed codes.
            String filtro = "codice=%|titolare=" + userIdMw.IdEsa + "|dalla_data=" + dataDa.ToString("yyyy-MM-dd") + "|alla_data=" + dataA.ToString("yyyy-MM-dd");
            String[] nomicolonne = { "data_esecuzione", "codice_mw_tipo_pip", "id_paziente_mw", "codice_mw_pip", "nome_prestazione", "id_prestazione_mw", "pip_addenda_asl" };
            String[] attributiFiltro = new String[] { "codice_mw_tipo_pip", "|codice_mw_pip" };
            String[] valoriFiltro = new String[] { "P", "0000024|0000023|0000195|0000196|0000197|0000198|0000199|0000200|0000201" };
            DataTable dt = this.millepat.LeggiDataTable("prestazione_incentivante", filtro, nomicolonne, attributiFiltro, valoriFiltro);
            List<Visita> lista = new List<Visita>();
            foreach (DataRow r in dt.Rows)
            {
                // Convert.ToString turns DBNull into "", so a missing value counts as not
                // processed.
                String pip_addenda_asl = Convert.ToString(r["pip_addenda_asl"]);
                // extract_opt picks rows by their pip_addenda_asl status. 0 keeps rows with an
                // empty status, 1 keeps rows with any status, 2 keeps rows containing no "KO", and
                // 3 keeps rows containing no "OK". A status holding both "OK" and "KO" passes only
                // option 1. Any other value keeps every row.
                if (extract_opt == 0)
                {
                    //Escludi PIP gia processati
                    if (!String.IsNullOrEmpty(pip_addenda_asl))
                    {
                        continue;
                    }
                }
                else if (extract_opt == 1)
                {
                    //Escludi PIP non processati
                    if (String.IsNullOrEmpty(pip_addenda_asl))
                    {
                        continue;
                    }
                }
                else if (extract_opt == 2)
                {
                    //Escludi PIP che non sono andati a buon fine o non processati (deve contenere OK)
                    if (String.IsNullOrEmpty(pip_addenda_asl) || pip_addenda_asl.Contains("KO"))
                    {
                        continue;
                    }
                }
                else if (extract_opt == 3)
                {
                    //Escludi PIP processati con successo (deve contenere KO)
                    if (String.IsNullOrEmpty(pip_addenda_asl) || pip_addenda_asl.Contains("OK"))
                    {
                        continue;
                    }
                }

                String tipo = Convert.ToString(r["codice_mw_tipo_pip"]);
                String codice = Convert.ToString(r["codice_mw_pip"]);
                String nome = Convert.ToString(r["nome_prestazione"]);
                String idp = Elvetia.Sylenor.Contract.Utils.ConvertToHex(Convert.ToString(r["id_paziente_mw"]));
                String data = Convert.ToString(r["data_esecuzione"]);
                Visita v = new Visita();
                v.IdPaziente = new IdMwPatient(idp);
                v.IdPrestazioneOvisita = Elvetia.Sylenor.Contract.Utils.ConvertToHex(Convert.ToString(r["id_prestazione_mw"]));
                v.DataEffettuazione = Convert.ToDateTime(data);
                // RIC is the default, so a code outside the switch also ends as RIC.
                v.Tipologia = Tipologia.RIC;
                switch (codice)
                {
                    case "0000024":
                    case "0000197":
                    case "0000198":
                    case "0000199":
                    case "0000201": v.Tipologia = Tipologia.RIC; break;
                    case "0000195": v.Tipologia = Tipologia.VAC; break;
                    case "0000196": v.Tipologia = Tipologia.VES; break;
                    case "0000023":
                    case "0000200": v.Tipologia = Tipologia.VIS; break;
                }
                // The status text is passed on as the visit note.
                v.Nota = pip_addenda_asl;
                v.NomePrestazione = nome;

                lista.Add(v);
            }
            return lista;
        }

        private List<PPIP> GetListaPPIPMillepat(DateTime dataDa, DateTime dataA, IIdMw userIdMw, int extract_opt, bool domiciliari)
        {
            // Both branches query the same table, date range and holder. They differ in where the
            // filtering by code happens.
            string filtro = "codice=%|titolare=" + userIdMw.IdEsa + "|dalla_data=" + dataDa.ToString("yyyy-MM-dd") + "|alla_data=" + dataA.ToString("yyyy-MM-dd");
            string[] nomicolonne = { "id_esecutore_pipp", "data_esecuzione", "codice_mw_tipo_pip", "id_paziente_mw", "codice_mw_pip", "nome_prestazione", "id_prestazione_mw", "pip_addenda_asl", "breve_nota_prestazione" };
            DataTable dt = null;

            // With domiciliari, millepat is asked for type "P" and the nine listed codes. Without
            // it, every incentive row is read, and those same nine codes are dropped in the loop
            // below.
            if (domiciliari)
            {
                string[] attributiFiltro = new string[] { "codice_mw_tipo_pip", "|codice_mw_pip" };
                string[] valoriFiltro = new string[] { "P", "0000024|0000023|0000195|0000196|0000197|0000198|0000199|0000200|0000201" };
                dt = this.millepat.LeggiDataTable("prestazione_incentivante", filtro, nomicolonne, attributiFiltro, valoriFiltro);
            }
            else
                dt = this.millepat.LeggiDataTable("prestazione_incentivante", filtro, nomicolonne);
            List<PPIP> lista = new List<PPIP>();
            foreach (DataRow r in dt.Rows)
            {
                String pip_addenda_asl = Convert.ToString(r["pip_addenda_asl"]);
                // Status filter with the same meaning of extract_opt as in
                // GetListaPPIPAdiADpAttiveMillepat.
                if (extract_opt == 0)
                {
                    //Escludi PIP gia processati
                    if (!String.IsNullOrEmpty(pip_addenda_asl))
                    {
                        continue;
                    }
                }
                else if (extract_opt == 1)
                {
                    //Escludi PIP non processati
                    if (String.IsNullOrEmpty(pip_addenda_asl))
                    {
                        continue;
                    }
                }
                else if (extract_opt == 2)
                {
                    //Escludi PIP che non sono andati a buon fine o non processati (deve contenere OK)
                    if (String.IsNullOrEmpty(pip_addenda_asl) || pip_addenda_asl.Contains("KO"))
                    {
                        continue;
                    }
                }
                else if (extract_opt == 3)
                {
                    //Escludi PIP processati con successo (deve contenere KO)
                    if (String.IsNullOrEmpty(pip_addenda_asl) || pip_addenda_asl.Contains("OK"))
                    {
                        continue;
                    }
                }

                string codice = Convert.ToString(r["codice_mw_pip"]);
                if (!domiciliari)
                {
                    switch (codice)
                    {
                        case "0000024":
                        case "0000197":
                        case "0000198":
                        case "0000199":
                        case "0000201":
                        case "0000195":
                        case "0000196":
                        case "0000023":
                        case "0000200": continue;
                    }
                    // An empty executor id falls back to the requesting user's IdStr, so such rows
                    // are treated as the user's own. Rows from a different executor are skipped.
                    string idEsePipp = null;
                    if (!r.IsNull("id_esecutore_pipp"))
                        idEsePipp = r["id_esecutore_pipp"].ToString();
                    if (String.IsNullOrEmpty(idEsePipp))
                        idEsePipp = userIdMw.IdStr;
                    IdMwUser idUser = null;
                    try
                    {
                        idUser = new IdMwUser(idEsePipp);
                        if (idUser.IdEsa != userIdMw.IdEsa)
                        {
                            continue;
                        }
                    }
                    catch
                    {
                    }
                }
                string tipo = Convert.ToString(r["codice_mw_tipo_pip"]);
                string nome = Convert.ToString(r["nome_prestazione"]);
                string idp = Elvetia.Sylenor.Contract.Utils.ConvertToHex(Convert.ToString(r["id_paziente_mw"]));
                string data = Convert.ToString(r["data_esecuzione"]);
                PPIP ppip = new PPIP();
                ppip.IdPaziente = new IdMwPatient(idp);
                ppip.IdPrestazioneOvisita = Elvetia.Sylenor.Contract.Utils.ConvertToHex(Convert.ToString(r["id_prestazione_mw"]));
                ppip.DataEffettuazione = Convert.ToDateTime(data);
                if (!r.IsNull("breve_nota_prestazione"))
                    ppip.Nota = r["breve_nota_prestazione"].ToString();
                // In the non-domiciliari branch, all nine codes in the switch were already skipped
                // above, so Tipologia stays RIC there.
                ppip.Tipologia = Tipologia.RIC;
                switch (codice)
                {
                    case "0000024":
                    case "0000197":
                    case "0000198":
                    case "0000199":
                    case "0000201": ppip.Tipologia = Tipologia.RIC; break;
                    case "0000195": ppip.Tipologia = Tipologia.VAC; break;
                    case "0000196": ppip.Tipologia = Tipologia.VES; break;
                    case "0000023":
                    case "0000200": ppip.Tipologia = Tipologia.VIS; break;
                }
                // Unlike Visita, the status text goes into Stato, and Nota holds
                // breve_nota_prestazione.
                ppip.Stato = pip_addenda_asl;
                ppip.NomePrestazione = nome;
                ppip.Codice = codice;

                lista.Add(ppip);
            }
            return lista;
        }

        private List<Allergia> GetListaAllergieMillepat(IIdMw idPaziente, bool soloEvidenze)
        {
            // Three queries run in this order, and their results are appended in the same order:
            // problems of the intolerance class, drug intolerances, and problems of the allergy
            // class. soloEvidenze adds the same flag to each query.
            List<Allergia> lista = new List<Allergia>();
            String[] colonne = { "id_problema_mw", "id_intolleranza_mw", "codice_minsan", "nome_intolleranza", "codice_icd9_cm", "nome_problema", "data_registrazione", "breve_nota_intolleranza", "data_inizio" };

            string query = "codice=" + idPaziente.IdEsa + "|filtro_classe_patologia=intolleranze";
            if (soloEvidenze)
                query += "|filtro_solo_evidenze";
            DataTable dtIntolleranzeProblema = this.LeggiDataTable("problema", query, colonne);
            foreach (DataRow r in dtIntolleranzeProblema.Rows)
            {
                //Intolleranze da Problema
                Allergia a = CreaAllergiaMillepat(r, true, true);
                if (a == null)
                {
                    continue;
                }
                lista.Add(a);
            }


            //Intolleranze
            query = "codice=" + idPaziente.IdEsa;
            if (soloEvidenze)
                query += "|filtro_solo_evidenze";
            String[] colonneIntolleranze = { "id_intolleranza_mw", "codice_minsan", "nome_intolleranza", "data_registrazione", "breve_nota_intolleranza" };
            // The narrower column list is enough here, because the drug-intolerance mode of
            // CreaAllergiaMillepat reads only these five columns.
            DataTable dtIntolleranzeFarmaco = this.LeggiDataTable("intolleranza_da_farmaco", query, colonneIntolleranze);
            foreach (DataRow r in dtIntolleranzeFarmaco.Rows)
            {
                //Intolleranze da Farmaco
                Allergia a = CreaAllergiaMillepat(r, true, false);
                if (a == null)
                {
                    continue;
                }
                lista.Add(a);
            }


            //Allergie
            query = "codice=" + idPaziente.IdEsa + "|filtro_classe_patologia=allergie";
            if (soloEvidenze)
                query += "|filtro_solo_evidenze";

            DataTable dtAllergie = this.LeggiDataTable("problema", query, colonne);
            foreach (DataRow r in dtAllergie.Rows)
            {
                //Allergie
                try
                {
                    Allergia a = CreaAllergiaMillepat(r, false, false);
                    if (a == null)
                    {
                        continue;
                    }
                    lista.Add(a);
                }
                catch
                {
                }
            }
            return lista;
        }
        private List<BMI> GetListaBMIMillepat(IIdMw idPaziente)
        {
            List<BMI> lista = new List<BMI>();
            String[] colonne = { "id_prescrizione_mw", "data_esecuzione", "risultato_valore_breve" };
            // The filter asks for one accertamento code with a numeric result, ordered by date
            // descending. Rows are added in the order the table returns them.
            String filtro = "codice=" + idPaziente.IdEsa + "|filtro_lista_codici_accertamento_spaziati=2609|filtro_con_risultato_numerico|ordinamento=ordine_data_desc";
            DataTable dt = this.LeggiDataTable("prescrizione_accertamento", filtro, colonne);
            foreach (DataRow r in dt.Rows)
            {
                BMI bmi = new BMI();
                // Id and Valore are cast directly, so a DBNull in either throws. The date must be
                // exactly yyyy-MM-dd when present.
                bmi.Id = (String)r["id_prescrizione_mw"];
                if (!r.IsNull("data_esecuzione"))
                {
                    bmi.DataEsecuzione = DateTime.ParseExact((String)r["data_esecuzione"], "yyyy-MM-dd", CultureInfo.InvariantCulture);
                }
                bmi.Valore = (String)r["risultato_valore_breve"];
                lista.Add(bmi);
            }
            return lista;
        }
        #endregion
    }
}
