/*
 * Lists the expense records already sent for one fiscal code, read from CSV files in a Storico730
 * folder beside the executable and filtered by the send date in each file name. Cerca calls
 * GetStorico and binds the resulting list to the grid through the binding source. Salva casts that
 * same list back and exports it as CSV or PDF, so it only works after a search has bound a list.
 * The X column raises OnRecordDaCancellare so the owner can queue a cancellation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using InvioSpeseSanitarie.Dati;
using Elvetia.Sylenor.Contract;
using log4net;
using System.IO;

namespace InvioSpeseSanitarie
{
	public class FormStorico : Form
	{
		/// <summary>
		/// Used only when exporting, passed to PrintManager.GetDatiFatturaStampa.
		/// </summary>
		private ISylenor sylenor;
		/// <summary>
		/// History files are read only when the first underscore-separated part of their name
		/// equals this value.
		/// </summary>
		private String codiceFiscale;
		private static ILog logger = LogManager.GetLogger(typeof(FormStorico));
		/// <summary>
		/// Raised with the chosen record once the user confirms. With no subscriber, clicks on the
		/// X column do nothing.
		/// </summary>
		public event EventHandler<RecordFatturaEventArgs> OnRecordDaCancellare;

		private void RidimensionaColonne()
		{
			// Two columns get a fixed 148, the traced-payment column 40, the cancel button 30, and the other
			// widths are 16 units of what is left beside the vertical scroll bar, 35 at least (the columns' minimum
			// widths). The indexes follow the order in which the columns are added.
			var w = Math.Max(35, (this.dgStoria.ClientSize.Width - SystemInformation.VerticalScrollBarWidth - 148 - 148 - this.pagamentoTracciatoDataGridViewCheckBoxColumn.MinimumWidth - 30) / 16);

			// Example: with the initial grid width 860 and a 17-pixel scroll bar,
			// (860-17-148-148-40-30)/16 = 477/16 = 29, so the Max lifts w to 35. Column 12
			// (Cancella) is not resized and keeps its width of 30.
			this.dgStoria.Columns[0].Width = w*2;
			this.dgStoria.Columns[1].Width = w*2;
			this.dgStoria.Columns[2].Width = w*2;
			this.dgStoria.Columns[3].Width = w;
			this.dgStoria.Columns[4].Width = w;
			this.dgStoria.Columns[5].Width = 148;
			this.dgStoria.Columns[6].Width = w * 2;
			this.dgStoria.Columns[7].Width = this.pagamentoTracciatoDataGridViewCheckBoxColumn.MinimumWidth;
			this.dgStoria.Columns[8].Width = w * 2;
			this.dgStoria.Columns[9].Width = w * 2;
			this.dgStoria.Columns[10].Width = 148;
			this.dgStoria.Columns[11].Width = w * 2;
		}

		public FormStorico(ISylenor sylenor, String codiceFiscale)
		{
			InitializeComponent();
			this.sylenor = sylenor;
			this.codiceFiscale = codiceFiscale;
		}

		/// <summary>
		/// Before any search, the binding source's DataSource is typeof(RecordFattura), not a list,
		/// so Salva must stay disabled.
		/// </summary>
		private void FormStorico_Load(object sender, EventArgs e)
		{
			this.btnSalva.Enabled = false;
		}

		private void dgStoria_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			// The last column cancels a sent row, except a cancellation, after asking.
			if (e.ColumnIndex != 12 || e.RowIndex < 0 || OnRecordDaCancellare == null)
				return;
			// The cast holds because the grid is bound only to RecordFattura lists.
			var recordFattura = (RecordFattura)this.dgStoria.Rows[e.RowIndex].DataBoundItem;
			if (recordFattura.Operazione != "C" && MessageBox.Show("Vuoi aggiungere alla lista da inviare la cancellazione di questo documento?", "Cancella invio", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				OnRecordDaCancellare(this, new RecordFatturaEventArgs(recordFattura));
		}

		private void dgStoria_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			// A cancellation can't be cancelled: its row shows no button.
			if (e.ColumnIndex != 12 || e.RowIndex < 0 || ((RecordFattura)this.dgStoria.Rows[e.RowIndex].DataBoundItem).Operazione != "C")
				return;
			// Only the background and border are painted, so the X button is not drawn. A click
			// there still reaches CellContentClick, which skips "C" rows by the same test.
			e.Paint(e.CellBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border);
			e.Handled = true;
		}

		private void dgStoria_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			// These indexes are the four date columns: Emissione, Pagamento, Rimborso and Invio.
			// The string form of the value is parsed with the current culture and shown as
			// day/month/year, and null cells are left alone.
			if(e.ColumnIndex == 0 || e.ColumnIndex == 2 || e.ColumnIndex == 9 || e.ColumnIndex == 11)
			{
				if(e.Value == null) 
					return;
				var d = DateTime.Parse(e.Value.ToString());
				e.Value = d.ToString("dd/MM/yyyy");
				e.FormattingApplied = true;
			}
		}

		private void btnSearch_Click(object sender, EventArgs e)
		{
			var currentCursor = Cursor.Current;
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				this.btnSalva.Enabled = false;
				this.btnSearch.Enabled = false;
				// GetStorico throws on an invalid date range, and the catch below shows its
				// message. The grid then keeps whatever list it had before.
				var storico = GetStorico();
				if (storico.Count == 0)
				{
					MessageBox.Show("Nessuna fattura inviata nel periodo indicato", "Avviso", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				// Binding an empty list also clears the rows of an earlier search.
				this.recordFatturaBindingSource.DataSource = storico;
			}
			catch (Exception exc)
			{
				logger.Error(exc.Message);
				// The cursor is restored before the message box so the dialog is not shown under
				// the wait cursor.
				Cursor.Current = currentCursor;
				MessageBox.Show(exc.Message, "Avviso", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				Cursor.Current = currentCursor;
				// Salva is enabled once a search has bound a list, even an empty one.
				this.btnSalva.Enabled = this.recordFatturaBindingSource.DataSource is List<RecordFattura>;
				this.btnSearch.Enabled = true;
			}
		}

		private List<RecordFattura> GetStorico()
		{
			// Each check throws with a user-facing message, which btnSearch_Click displays.
			if(dpDataDa.Value>DateTime.Today)
				throw new Exception("La data di Inizio non può essere successiva alla data odierna");
			if (dpDataA.Value > DateTime.Today)
				throw new Exception("La data di Fine non può essere successiva alla data odierna");
			if(dpDataDa.Value>dpDataA.Value)
				throw new Exception("La data di Inizio non può essere successiva alla data di Fine");

			DateTime dataDa = dpDataDa.Value;
			DateTime dataA = dpDataA.Value;
			List<RecordFattura> storico = new List<RecordFattura>();
			String storicoDir = Path.Combine(Application.StartupPath, "Storico730");
			// On first use the folder is created and there is nothing to read, so an empty list is
			// returned.
			if (!Directory.Exists(storicoDir))
			{
				Directory.CreateDirectory(storicoDir);
				return storico;
			}
			
			String mask = codiceFiscale + "_*.csv";
			foreach (String file in Directory.GetFiles(storicoDir, mask))
			{
				// Files ending in _tmp.csv match the mask but are excluded.
				if(file.EndsWith("_tmp.csv"))
					continue;
				String[] fileNameParts = Path.GetFileName(file).Split('_');
				if(codiceFiscale != fileNameParts[0])
					continue;

				// The name is expected as fiscalcode_yyyyMMdd_protocol.csv. Year and month are
				// fixed-width, and the day is everything from position 6 of the second part.
				int y = Convert.ToInt32(fileNameParts[1].Substring(0, 4));
				int m = Convert.ToInt32(fileNameParts[1].Substring(4, 2));
				int d = Convert.ToInt32(fileNameParts[1].Substring(6));
				DateTime dataInvio = new  DateTime(y, m, d);
				// The pickers' values are reduced to dates, so both end days are included whatever
				// their time part.
				if (dataInvio < dataDa.Date || dataInvio > dataA.Date)
					continue;

				String protocollo = fileNameParts[2].Replace(".csv", "");
				
				// Every record from the file is stamped with the protocol and send date taken from
				// the file name.
				List<RecordFattura> recordFile = InvioSpeseManager.ImportFileCsv(File.ReadAllLines(file), false);
				foreach (RecordFattura recordFattura in recordFile)
				{
					recordFattura.Protocollo = protocollo;
					recordFattura.Invio = dataInvio;
				}
				storico.AddRange(recordFile);
			}
			return storico;
		}

		private void FormStorico_Shown(object sender, EventArgs e)
		{
			// The default range is today only, and MaxDate stops either picker from going past
			// today.
			dpDataDa.Value = DateTime.Today;
			dpDataA.Value = DateTime.Today;
			dpDataDa.MaxDate = DateTime.Today;
			dpDataA.MaxDate = DateTime.Today;
			// The columns are first sized here, once the grid has its laid-out size, and again on
			// every grid resize.
			RidimensionaColonne();
		}

		private void dgStoria_Resize(object sender, EventArgs e)
		{
			RidimensionaColonne();
		}

		private void btnSalva_Click(object sender, EventArgs e)
		{
			var currentCursor = Cursor.Current;
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				this.btnSalva.Enabled = false;
				this.btnSearch.Enabled = false;
				
				// This cast relies on a search having bound a List<RecordFattura>, which is the
				// condition that enables Salva.
				var storico = (List<RecordFattura>) this.recordFatturaBindingSource.DataSource;
				if (storico.Count == 0)
				{
					MessageBox.Show("Nessuna fattura inviata nel periodo indicato", "Avviso", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}
				
				this.sfd.InitialDirectory = null;
				this.sfd.FileName = "storico";
				if (this.sfd.ShowDialog() != DialogResult.OK)
					return;

				var fileName = this.sfd.FileName;

				var exeFileName = Path.Combine(Application.StartupPath, "millepat.exe");
				// If millepat.exe is missing from the startup folder, it is copied there from the
				// parent folder.
				if (!File.Exists(exeFileName))
					File.Copy(Path.Combine(Application.StartupPath, "..\\millepat.exe"), exeFileName);

				var datiFattura = PrintManager.GetDatiFatturaStampa(sylenor, storico);
				byte[] bytes = null;
				// The chosen file's extension picks the format. The comparison is exact, so any
				// other extension throws "Formato sconosciuto".
				if (Path.GetExtension(fileName) == ".csv")
					bytes = PrintManager.CsvStorico(datiFattura, dpDataDa.Value, dpDataA.Value);
				else if (Path.GetExtension(fileName) == ".pdf")
					bytes = PrintManager.PdfStorico(datiFattura, dpDataDa.Value, dpDataA.Value);
				else
					throw new Exception("Formato sconosciuto");

				// An existing file is replaced, then the new one is opened through
				// NativeMethods.Apri.
				if (File.Exists(fileName)) 
					File.Delete(fileName);
				File.WriteAllBytes(fileName, bytes);
				NativeMethods.Apri(fileName);
			}
			catch (Exception exc)
			{
				logger.Error(exc.Message);
				Cursor.Current = currentCursor;
				MessageBox.Show(exc.Message, "Avviso", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				Cursor.Current = currentCursor;
				// Salva is re-enabled without a check because it can only be clicked while a list
				// is bound.
				this.btnSalva.Enabled = true;
				this.btnSearch.Enabled = true;
			}
		}

		private IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The order of Columns.AddRange sets the column indexes that RidimensionaColonne,
		/// CellFormatting and the index-12 checks depend on. AutoGenerateColumns is false, so only
		/// these columns appear.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FormStorico));
			this.dgStoria = new DataGridView();
			this.lDataDa = new Label();
			this.dpDataDa = new DateTimePicker();
			this.lDataA = new Label();
			this.dpDataA = new DateTimePicker();
			this.btnSearch = new Button();
			this.btnSalva = new Button();
			this.sfd = new SaveFileDialog();
			this.recordFatturaBindingSource = new BindingSource(this.components);
			this.dataEmissioneDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
			this.numDocumentoDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
			this.dataPagamentoDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
			this.operazioneDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
			this.TipoSpesa = new DataGridViewTextBoxColumn();
			this.cfCittadinoDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
			this.importoDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
			this.pagamentoTracciatoDataGridViewCheckBoxColumn = new DataGridViewCheckBoxColumn();
			this.numDocumentoRimborsoDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
			this.dataEmissioneRimborsoDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
			this.Protocollo = new DataGridViewTextBoxColumn();
			this.Invio = new DataGridViewTextBoxColumn();
			this.Cancella = new DataGridViewButtonColumn();
			((ISupportInitialize)(this.dgStoria)).BeginInit();
			((ISupportInitialize)(this.recordFatturaBindingSource)).BeginInit();
			this.SuspendLayout();
			// 
			// dgStoria
			// 
			this.dgStoria.AllowUserToAddRows = false;
			this.dgStoria.AllowUserToDeleteRows = false;
			this.dgStoria.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
			this.dgStoria.AutoGenerateColumns = false;
			this.dgStoria.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgStoria.Columns.AddRange(new DataGridViewColumn[] {
				this.dataEmissioneDataGridViewTextBoxColumn,
				this.numDocumentoDataGridViewTextBoxColumn,
				this.dataPagamentoDataGridViewTextBoxColumn,
				this.operazioneDataGridViewTextBoxColumn,
				this.TipoSpesa,
				this.cfCittadinoDataGridViewTextBoxColumn,
				this.importoDataGridViewTextBoxColumn,
				this.pagamentoTracciatoDataGridViewCheckBoxColumn,
				this.numDocumentoRimborsoDataGridViewTextBoxColumn,
				this.dataEmissioneRimborsoDataGridViewTextBoxColumn,
				this.Protocollo,
				this.Invio,
				this.Cancella});
			this.dgStoria.DataSource = this.recordFatturaBindingSource;
			this.dgStoria.EditMode = DataGridViewEditMode.EditProgrammatically;
			this.dgStoria.Location = new Point(12, 55);
			this.dgStoria.Name = "dgStoria";
			this.dgStoria.ReadOnly = true;
			this.dgStoria.RowHeadersVisible = false;
			this.dgStoria.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.dgStoria.Size = new Size(860, 395);
			this.dgStoria.TabIndex = 1;
			this.dgStoria.CellContentClick += new DataGridViewCellEventHandler(this.dgStoria_CellContentClick);
			this.dgStoria.CellFormatting += new DataGridViewCellFormattingEventHandler(this.dgStoria_CellFormatting);
			this.dgStoria.CellPainting += new DataGridViewCellPaintingEventHandler(this.dgStoria_CellPainting);
			this.dgStoria.Resize += new EventHandler(this.dgStoria_Resize);
			// 
			// lDataDa
			// 
			this.lDataDa.AutoSize = true;
			this.lDataDa.Location = new Point(12, 9);
			this.lDataDa.Name = "lDataDa";
			this.lDataDa.Size = new Size(50, 13);
			this.lDataDa.TabIndex = 3;
			this.lDataDa.Text = "Da Data:";
			// 
			// dpDataDa
			// 
			this.dpDataDa.CustomFormat = "dd/MM/yyyy";
			this.dpDataDa.Format = DateTimePickerFormat.Custom;
			this.dpDataDa.Location = new Point(68, 9);
			this.dpDataDa.Name = "dpDataDa";
			this.dpDataDa.Size = new Size(111, 20);
			this.dpDataDa.TabIndex = 4;
			// 
			// lDataA
			// 
			this.lDataA.AutoSize = true;
			this.lDataA.Location = new Point(185, 9);
			this.lDataA.Name = "lDataA";
			this.lDataA.Size = new Size(43, 13);
			this.lDataA.TabIndex = 5;
			this.lDataA.Text = "A Data:";
			// 
			// dpDataA
			// 
			this.dpDataA.CustomFormat = "dd/MM/yyyy";
			this.dpDataA.Format = DateTimePickerFormat.Custom;
			this.dpDataA.Location = new Point(234, 9);
			this.dpDataA.Name = "dpDataA";
			this.dpDataA.Size = new Size(112, 20);
			this.dpDataA.TabIndex = 6;
			// 
			// btnSearch
			// 
			this.btnSearch.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.btnSearch.Image = global::InvioSpeseSanitarie.Properties.Resources.document_find;
			this.btnSearch.ImageAlign = ContentAlignment.MiddleLeft;
			this.btnSearch.Location = new Point(720, 6);
			this.btnSearch.Name = "btnSearch";
			this.btnSearch.Size = new Size(75, 23);
			this.btnSearch.TabIndex = 7;
			this.btnSearch.Text = "Cerca";
			this.btnSearch.UseVisualStyleBackColor = true;
			this.btnSearch.Click += new EventHandler(this.btnSearch_Click);
			// 
			// btnSalva
			// 
			this.btnSalva.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.btnSalva.Image = global::InvioSpeseSanitarie.Properties.Resources.pdficon_small;
			this.btnSalva.ImageAlign = ContentAlignment.MiddleLeft;
			this.btnSalva.Location = new Point(797, 6);
			this.btnSalva.Name = "btnSalva";
			this.btnSalva.Size = new Size(75, 23);
			this.btnSalva.TabIndex = 8;
			this.btnSalva.Text = "Salva";
			this.btnSalva.UseVisualStyleBackColor = true;
			this.btnSalva.Click += new EventHandler(this.btnSalva_Click);
			// 
			// sfd
			// 
			this.sfd.DefaultExt = "pdf";
			this.sfd.Filter = "Pdf Files|*.pdf|Csv Files|*.csv";
			// 
			// recordFatturaBindingSource
			// 
			this.recordFatturaBindingSource.DataSource = typeof(RecordFattura);
			// 
			// dataEmissioneDataGridViewTextBoxColumn
			// 
			this.dataEmissioneDataGridViewTextBoxColumn.DataPropertyName = "DataEmissione";
			this.dataEmissioneDataGridViewTextBoxColumn.HeaderText = "Emissione";
			this.dataEmissioneDataGridViewTextBoxColumn.MinimumWidth = 70;
			this.dataEmissioneDataGridViewTextBoxColumn.Name = "dataEmissioneDataGridViewTextBoxColumn";
			this.dataEmissioneDataGridViewTextBoxColumn.ReadOnly = true;
			this.dataEmissioneDataGridViewTextBoxColumn.Width = 70;
			// 
			// numDocumentoDataGridViewTextBoxColumn
			// 
			this.numDocumentoDataGridViewTextBoxColumn.DataPropertyName = "NumDocumento";
			this.numDocumentoDataGridViewTextBoxColumn.HeaderText = "Documento";
			this.numDocumentoDataGridViewTextBoxColumn.MinimumWidth = 70;
			this.numDocumentoDataGridViewTextBoxColumn.Name = "numDocumentoDataGridViewTextBoxColumn";
			this.numDocumentoDataGridViewTextBoxColumn.ReadOnly = true;
			this.numDocumentoDataGridViewTextBoxColumn.Width = 70;
			// 
			// dataPagamentoDataGridViewTextBoxColumn
			// 
			this.dataPagamentoDataGridViewTextBoxColumn.DataPropertyName = "DataPagamento";
			this.dataPagamentoDataGridViewTextBoxColumn.HeaderText = "Pagamento";
			this.dataPagamentoDataGridViewTextBoxColumn.MinimumWidth = 70;
			this.dataPagamentoDataGridViewTextBoxColumn.Name = "dataPagamentoDataGridViewTextBoxColumn";
			this.dataPagamentoDataGridViewTextBoxColumn.ReadOnly = true;
			this.dataPagamentoDataGridViewTextBoxColumn.Width = 70;
			// 
			// operazioneDataGridViewTextBoxColumn
			// 
			this.operazioneDataGridViewTextBoxColumn.DataPropertyName = "Operazione";
			this.operazioneDataGridViewTextBoxColumn.HeaderText = "Op.";
			this.operazioneDataGridViewTextBoxColumn.MinimumWidth = 35;
			this.operazioneDataGridViewTextBoxColumn.Name = "operazioneDataGridViewTextBoxColumn";
			this.operazioneDataGridViewTextBoxColumn.ReadOnly = true;
			this.operazioneDataGridViewTextBoxColumn.Width = 35;
			// 
			// TipoSpesa
			// 
			this.TipoSpesa.DataPropertyName = "TipoSpesa";
			this.TipoSpesa.HeaderText = "Tipo";
			this.TipoSpesa.MinimumWidth = 35;
			this.TipoSpesa.Name = "TipoSpesa";
			this.TipoSpesa.ReadOnly = true;
			this.TipoSpesa.Width = 35;
			// 
			// cfCittadinoDataGridViewTextBoxColumn
			// 
			this.cfCittadinoDataGridViewTextBoxColumn.DataPropertyName = "CfCittadino";
			this.cfCittadinoDataGridViewTextBoxColumn.HeaderText = "Cittadino";
			this.cfCittadinoDataGridViewTextBoxColumn.MinimumWidth = 140;
			this.cfCittadinoDataGridViewTextBoxColumn.Name = "cfCittadinoDataGridViewTextBoxColumn";
			this.cfCittadinoDataGridViewTextBoxColumn.ReadOnly = true;
			this.cfCittadinoDataGridViewTextBoxColumn.Width = 140;
			// 
			// importoDataGridViewTextBoxColumn
			// 
			this.importoDataGridViewTextBoxColumn.DataPropertyName = "Importo";
			this.importoDataGridViewTextBoxColumn.HeaderText = "Importo";
			this.importoDataGridViewTextBoxColumn.MinimumWidth = 70;
			this.importoDataGridViewTextBoxColumn.Name = "importoDataGridViewTextBoxColumn";
			this.importoDataGridViewTextBoxColumn.ReadOnly = true;
			this.importoDataGridViewTextBoxColumn.Width = 70;
			// 
			// pagamentoTracciatoDataGridViewCheckBoxColumn
			// 
			this.pagamentoTracciatoDataGridViewCheckBoxColumn.DataPropertyName = "PagamentoTracciato";
			this.pagamentoTracciatoDataGridViewCheckBoxColumn.HeaderText = "P.T.";
			this.pagamentoTracciatoDataGridViewCheckBoxColumn.MinimumWidth = 40;
			this.pagamentoTracciatoDataGridViewCheckBoxColumn.Name = "pagamentoTracciatoDataGridViewCheckBoxColumn";
			this.pagamentoTracciatoDataGridViewCheckBoxColumn.ReadOnly = true;
			this.pagamentoTracciatoDataGridViewCheckBoxColumn.Width = 40;
			// 
			// numDocumentoRimborsoDataGridViewTextBoxColumn
			// 
			this.numDocumentoRimborsoDataGridViewTextBoxColumn.DataPropertyName = "NumDocumentoRimborso";
			this.numDocumentoRimborsoDataGridViewTextBoxColumn.HeaderText = "Doc.Rimborso";
			this.numDocumentoRimborsoDataGridViewTextBoxColumn.MinimumWidth = 70;
			this.numDocumentoRimborsoDataGridViewTextBoxColumn.Name = "numDocumentoRimborsoDataGridViewTextBoxColumn";
			this.numDocumentoRimborsoDataGridViewTextBoxColumn.ReadOnly = true;
			this.numDocumentoRimborsoDataGridViewTextBoxColumn.Width = 70;
			// 
			// dataEmissioneRimborsoDataGridViewTextBoxColumn
			// 
			this.dataEmissioneRimborsoDataGridViewTextBoxColumn.DataPropertyName = "DataEmissioneRimborso";
			this.dataEmissioneRimborsoDataGridViewTextBoxColumn.HeaderText = "Rimborso";
			this.dataEmissioneRimborsoDataGridViewTextBoxColumn.MinimumWidth = 70;
			this.dataEmissioneRimborsoDataGridViewTextBoxColumn.Name = "dataEmissioneRimborsoDataGridViewTextBoxColumn";
			this.dataEmissioneRimborsoDataGridViewTextBoxColumn.ReadOnly = true;
			this.dataEmissioneRimborsoDataGridViewTextBoxColumn.Width = 70;
			// 
			// Protocollo
			// 
			this.Protocollo.DataPropertyName = "Protocollo";
			this.Protocollo.HeaderText = "Protocollo";
			this.Protocollo.MinimumWidth = 140;
			this.Protocollo.Name = "Protocollo";
			this.Protocollo.ReadOnly = true;
			this.Protocollo.Width = 140;
			// 
			// Invio
			// 
			this.Invio.DataPropertyName = "Invio";
			this.Invio.HeaderText = "Invio";
			this.Invio.MinimumWidth = 70;
			this.Invio.Name = "Invio";
			this.Invio.ReadOnly = true;
			this.Invio.Width = 70;
			// 
			// Cancella
			// 
			this.Cancella.HeaderText = "";
			this.Cancella.MinimumWidth = 30;
			this.Cancella.Name = "Cancella";
			this.Cancella.ReadOnly = true;
			this.Cancella.Text = "X";
			this.Cancella.ToolTipText = "Cancella l'invio";
			this.Cancella.UseColumnTextForButtonValue = true;
			this.Cancella.Width = 30;
			// 
			// FormStorico
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(884, 462);
			this.Controls.Add(this.btnSalva);
			this.Controls.Add(this.btnSearch);
			this.Controls.Add(this.dpDataA);
			this.Controls.Add(this.lDataA);
			this.Controls.Add(this.dpDataDa);
			this.Controls.Add(this.lDataDa);
			this.Controls.Add(this.dgStoria);
			this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new Size(900, 500);
			this.Name = "FormStorico";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Archivio Invii";
			this.Load += new EventHandler(this.FormStorico_Load);
			this.Shown += new EventHandler(this.FormStorico_Shown);
			((ISupportInitialize)(this.dgStoria)).EndInit();
			((ISupportInitialize)(this.recordFatturaBindingSource)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private DataGridView dgStoria;
		private BindingSource recordFatturaBindingSource;
		private Label lDataDa;
		private DateTimePicker dpDataDa;
		private Label lDataA;
		private DateTimePicker dpDataA;
		private Button btnSearch;
		private Button btnSalva;
		private SaveFileDialog sfd;
		private DataGridViewTextBoxColumn dataEmissioneDataGridViewTextBoxColumn;
		private DataGridViewTextBoxColumn numDocumentoDataGridViewTextBoxColumn;
		private DataGridViewTextBoxColumn dataPagamentoDataGridViewTextBoxColumn;
		private DataGridViewTextBoxColumn operazioneDataGridViewTextBoxColumn;
		private DataGridViewTextBoxColumn TipoSpesa;
		private DataGridViewTextBoxColumn cfCittadinoDataGridViewTextBoxColumn;
		private DataGridViewTextBoxColumn importoDataGridViewTextBoxColumn;
		private DataGridViewCheckBoxColumn pagamentoTracciatoDataGridViewCheckBoxColumn;
		private DataGridViewTextBoxColumn numDocumentoRimborsoDataGridViewTextBoxColumn;
		private DataGridViewTextBoxColumn dataEmissioneRimborsoDataGridViewTextBoxColumn;
		private DataGridViewTextBoxColumn Protocollo;
		private DataGridViewTextBoxColumn Invio;
		private DataGridViewButtonColumn Cancella;
	}
}
