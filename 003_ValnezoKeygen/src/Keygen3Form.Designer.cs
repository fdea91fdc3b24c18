namespace Valnezo.Keygen
{
	partial class Keygen3Form
	{
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			this.panel1 = new System.Windows.Forms.Panel();
			this.tabControl2 = new System.Windows.Forms.TabControl();
			this.tabMessages = new System.Windows.Forms.TabPage();
			this.lblMessage = new System.Windows.Forms.TextBox();
			this.tabQRCode = new System.Windows.Forms.TabPage();
			this.btnSaveQrCode = new System.Windows.Forms.Button();
			this.picQrCode = new System.Windows.Forms.PictureBox();
			this.tabCheck = new System.Windows.Forms.TabPage();
			this.webCheck = new System.Windows.Forms.WebBrowser();
			this.panel2 = new System.Windows.Forms.Panel();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabHeader = new System.Windows.Forms.TabPage();
			this.chkEndianess = new System.Windows.Forms.CheckBox();
			this.lblHeaderValidTimeUnit = new System.Windows.Forms.Label();
			this.numHeaderValidTime = new System.Windows.Forms.NumericUpDown();
			this.chkHeaderValidTime = new System.Windows.Forms.CheckBox();
			this.chkHeaderVariableAmount = new System.Windows.Forms.CheckBox();
			this.chkHeaderMixAtOnce = new System.Windows.Forms.CheckBox();
			this.txtHeaderLieferscheinNummer = new System.Windows.Forms.TextBox();
			this.lblHeaderLieferscheinNummer = new System.Windows.Forms.Label();
			this.txtHeaderKundennummer = new System.Windows.Forms.TextBox();
			this.lblHeaderKundennummer = new System.Windows.Forms.Label();
			this.lblHeaderPortionSizeUnit = new System.Windows.Forms.Label();
			this.lblHeaderPortionSize = new System.Windows.Forms.Label();
			this.numHeaderPortionSize = new System.Windows.Forms.NumericUpDown();
			this.lblHeaderStandortNummer = new System.Windows.Forms.Label();
			this.lblHeaderPortionCount = new System.Windows.Forms.Label();
			this.numHeaderStandortNummer = new System.Windows.Forms.NumericUpDown();
			this.numHeaderPortionCount = new System.Windows.Forms.NumericUpDown();
			this.numHeaderQuittungsnummer = new System.Windows.Forms.NumericUpDown();
			this.chkHeaderUnixTimestamp = new System.Windows.Forms.CheckBox();
			this.lblHeaderQuittungsnummer = new System.Windows.Forms.Label();
			this.calHeaderDatum = new System.Windows.Forms.DateTimePicker();
			this.lblHeaderDatum = new System.Windows.Forms.Label();
			this.tabComponents = new System.Windows.Forms.TabPage();
			this.btnAddComponent = new System.Windows.Forms.Button();
			this.componentDataGrid = new System.Windows.Forms.DataGridView();
			this.tabKonfiguration = new System.Windows.Forms.TabPage();
			this.cmbAdditiv5 = new System.Windows.Forms.ComboBox();
			this.lblAdditiv5 = new System.Windows.Forms.Label();
			this.cmbAdditiv4 = new System.Windows.Forms.ComboBox();
			this.lblAdditiv4 = new System.Windows.Forms.Label();
			this.cmbAdditiv3 = new System.Windows.Forms.ComboBox();
			this.lblAdditiv3 = new System.Windows.Forms.Label();
			this.cmbAdditiv2 = new System.Windows.Forms.ComboBox();
			this.lblAdditiv2 = new System.Windows.Forms.Label();
			this.cmbAdditiv1 = new System.Windows.Forms.ComboBox();
			this.lblAdditiv1 = new System.Windows.Forms.Label();
			this.cmbBunker6 = new System.Windows.Forms.ComboBox();
			this.lblBunker6 = new System.Windows.Forms.Label();
			this.cmbBunker5 = new System.Windows.Forms.ComboBox();
			this.lblBunker5 = new System.Windows.Forms.Label();
			this.cmbBunker4 = new System.Windows.Forms.ComboBox();
			this.lblBunker4 = new System.Windows.Forms.Label();
			this.cmbBunker3 = new System.Windows.Forms.ComboBox();
			this.lblBunker3 = new System.Windows.Forms.Label();
			this.cmbBunker2 = new System.Windows.Forms.ComboBox();
			this.lblBunker2 = new System.Windows.Forms.Label();
			this.cmbBunker1 = new System.Windows.Forms.ComboBox();
			this.lblBunker1 = new System.Windows.Forms.Label();
			this.cmbSilo4 = new System.Windows.Forms.ComboBox();
			this.lblSilo4 = new System.Windows.Forms.Label();
			this.cmbSilo3 = new System.Windows.Forms.ComboBox();
			this.lblSilo3 = new System.Windows.Forms.Label();
			this.cmbSilo2 = new System.Windows.Forms.ComboBox();
			this.lblSilo2 = new System.Windows.Forms.Label();
			this.cmbSilo1 = new System.Windows.Forms.ComboBox();
			this.lblSilo1 = new System.Windows.Forms.Label();
			this.numAdditivCount = new System.Windows.Forms.NumericUpDown();
			this.numBunkerCount = new System.Windows.Forms.NumericUpDown();
			this.numSiloCount = new System.Windows.Forms.NumericUpDown();
			this.lblAdditivCount = new System.Windows.Forms.Label();
			this.lblBunkerCount = new System.Windows.Forms.Label();
			this.lblSiloCount = new System.Windows.Forms.Label();
			this.tabPage4 = new System.Windows.Forms.TabPage();
			this.lblKeyLength = new System.Windows.Forms.Label();
			this.lblTotalVolumeValue = new System.Windows.Forms.Label();
			this.lblTotalVolume = new System.Windows.Forms.Label();
			this.btnKeyfile = new System.Windows.Forms.Button();
			this.lblKeyfile = new System.Windows.Forms.Label();
			this.txtRezeptname = new System.Windows.Forms.TextBox();
			this.lblRezeptname = new System.Windows.Forms.Label();
			this.lblMischzeitUnit = new System.Windows.Forms.Label();
			this.numMischzeit = new System.Windows.Forms.NumericUpDown();
			this.lblMischzeit = new System.Windows.Forms.Label();
			this.btnAddZutat = new System.Windows.Forms.Button();
			this.lblWasserZementWertIstValue = new System.Windows.Forms.Label();
			this.lblWasserZementWertIst = new System.Windows.Forms.Label();
			this.lblWassergehaltIstValue = new System.Windows.Forms.Label();
			this.lblWassergehaltIst = new System.Windows.Forms.Label();
			this.lblWassergehaltValue = new System.Windows.Forms.Label();
			this.lblWasserwert = new System.Windows.Forms.Label();
			this.cmbWasseranspruch = new System.Windows.Forms.ComboBox();
			this.lblWasseranspruch = new System.Windows.Forms.Label();
			this.cmbKonsistenzklasse = new System.Windows.Forms.ComboBox();
			this.lblKonsistenzklasse = new System.Windows.Forms.Label();
			this.cmbSieblinie = new System.Windows.Forms.ComboBox();
			this.lblSieblinie = new System.Windows.Forms.Label();
			this.ZutatenDataGrid = new System.Windows.Forms.DataGridView();
			this.Column5 = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.Column6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column7 = new System.Windows.Forms.DataGridViewButtonColumn();
			this.numWasserZement = new System.Windows.Forms.NumericUpDown();
			this.lblWasserZement = new System.Windows.Forms.Label();
			this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column2 = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.Column4 = new System.Windows.Forms.DataGridViewButtonColumn();
			this.Column8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column3 = new System.Windows.Forms.DataGridViewButtonColumn();
			this.panel1.SuspendLayout();
			this.tabControl2.SuspendLayout();
			this.tabMessages.SuspendLayout();
			this.tabQRCode.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picQrCode)).BeginInit();
			this.tabCheck.SuspendLayout();
			this.panel2.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tabHeader.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numHeaderValidTime)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numHeaderPortionSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numHeaderStandortNummer)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numHeaderPortionCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numHeaderQuittungsnummer)).BeginInit();
			this.tabComponents.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.componentDataGrid)).BeginInit();
			this.tabKonfiguration.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numAdditivCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numBunkerCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numSiloCount)).BeginInit();
			this.tabPage4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numMischzeit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ZutatenDataGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numWasserZement)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.Controls.Add(this.tabControl2);
			this.panel1.Location = new System.Drawing.Point(755, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(648, 610);
			this.panel1.TabIndex = 0;
			// 
			// tabControl2
			// 
			this.tabControl2.Controls.Add(this.tabMessages);
			this.tabControl2.Controls.Add(this.tabQRCode);
			this.tabControl2.Controls.Add(this.tabCheck);
			this.tabControl2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl2.Location = new System.Drawing.Point(0, 0);
			this.tabControl2.Name = "tabControl2";
			this.tabControl2.SelectedIndex = 0;
			this.tabControl2.Size = new System.Drawing.Size(648, 610);
			this.tabControl2.TabIndex = 0;
			// 
			// tabMessages
			// 
			this.tabMessages.Controls.Add(this.lblMessage);
			this.tabMessages.Location = new System.Drawing.Point(4, 22);
			this.tabMessages.Name = "tabMessages";
			this.tabMessages.Padding = new System.Windows.Forms.Padding(3);
			this.tabMessages.Size = new System.Drawing.Size(640, 584);
			this.tabMessages.TabIndex = 0;
			this.tabMessages.Text = "Hinweise / Fehler";
			this.tabMessages.UseVisualStyleBackColor = true;
			// 
			// lblMessage
			// 
			this.lblMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lblMessage.Location = new System.Drawing.Point(6, 6);
			this.lblMessage.Multiline = true;
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.ReadOnly = true;
			this.lblMessage.Size = new System.Drawing.Size(628, 572);
			this.lblMessage.TabIndex = 0;
			// 
			// tabQRCode
			// 
			this.tabQRCode.Controls.Add(this.btnSaveQrCode);
			this.tabQRCode.Controls.Add(this.picQrCode);
			this.tabQRCode.Location = new System.Drawing.Point(4, 22);
			this.tabQRCode.Name = "tabQRCode";
			this.tabQRCode.Padding = new System.Windows.Forms.Padding(3);
			this.tabQRCode.Size = new System.Drawing.Size(640, 584);
			this.tabQRCode.TabIndex = 1;
			this.tabQRCode.Text = "QR-Code";
			this.tabQRCode.UseVisualStyleBackColor = true;
			// 
			// btnSaveQrCode
			// 
			this.btnSaveQrCode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSaveQrCode.Location = new System.Drawing.Point(501, 552);
			this.btnSaveQrCode.Name = "btnSaveQrCode";
			this.btnSaveQrCode.Size = new System.Drawing.Size(131, 23);
			this.btnSaveQrCode.TabIndex = 40;
			this.btnSaveQrCode.Text = "QR-Code exportieren";
			this.btnSaveQrCode.UseVisualStyleBackColor = true;
			this.btnSaveQrCode.Click += new System.EventHandler(this.ExportQrCode);
			// 
			// picQrCode
			// 
			this.picQrCode.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.picQrCode.Location = new System.Drawing.Point(6, 6);
			this.picQrCode.Name = "picQrCode";
			this.picQrCode.Size = new System.Drawing.Size(628, 538);
			this.picQrCode.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.picQrCode.TabIndex = 0;
			this.picQrCode.TabStop = false;
			// 
			// tabCheck
			// 
			this.tabCheck.Controls.Add(this.webCheck);
			this.tabCheck.Location = new System.Drawing.Point(4, 22);
			this.tabCheck.Name = "tabCheck";
			this.tabCheck.Size = new System.Drawing.Size(640, 584);
			this.tabCheck.TabIndex = 2;
			this.tabCheck.Text = "Prüfung";
			this.tabCheck.UseVisualStyleBackColor = true;
			// 
			// webCheck
			// 
			this.webCheck.Dock = System.Windows.Forms.DockStyle.Fill;
			this.webCheck.Location = new System.Drawing.Point(0, 0);
			this.webCheck.MinimumSize = new System.Drawing.Size(20, 20);
			this.webCheck.Name = "webCheck";
			this.webCheck.Size = new System.Drawing.Size(640, 584);
			this.webCheck.TabIndex = 0;
			// 
			// panel2
			// 
			this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.panel2.Controls.Add(this.tabControl1);
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(749, 610);
			this.panel2.TabIndex = 1;
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabHeader);
			this.tabControl1.Controls.Add(this.tabComponents);
			this.tabControl1.Controls.Add(this.tabKonfiguration);
			this.tabControl1.Controls.Add(this.tabPage4);
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(749, 610);
			this.tabControl1.TabIndex = 0;
			// 
			// tabHeader
			// 
			this.tabHeader.Controls.Add(this.chkEndianess);
			this.tabHeader.Controls.Add(this.lblHeaderValidTimeUnit);
			this.tabHeader.Controls.Add(this.numHeaderValidTime);
			this.tabHeader.Controls.Add(this.chkHeaderValidTime);
			this.tabHeader.Controls.Add(this.chkHeaderVariableAmount);
			this.tabHeader.Controls.Add(this.chkHeaderMixAtOnce);
			this.tabHeader.Controls.Add(this.txtHeaderLieferscheinNummer);
			this.tabHeader.Controls.Add(this.lblHeaderLieferscheinNummer);
			this.tabHeader.Controls.Add(this.txtHeaderKundennummer);
			this.tabHeader.Controls.Add(this.lblHeaderKundennummer);
			this.tabHeader.Controls.Add(this.lblHeaderPortionSizeUnit);
			this.tabHeader.Controls.Add(this.lblHeaderPortionSize);
			this.tabHeader.Controls.Add(this.numHeaderPortionSize);
			this.tabHeader.Controls.Add(this.lblHeaderStandortNummer);
			this.tabHeader.Controls.Add(this.lblHeaderPortionCount);
			this.tabHeader.Controls.Add(this.numHeaderStandortNummer);
			this.tabHeader.Controls.Add(this.numHeaderPortionCount);
			this.tabHeader.Controls.Add(this.numHeaderQuittungsnummer);
			this.tabHeader.Controls.Add(this.chkHeaderUnixTimestamp);
			this.tabHeader.Controls.Add(this.lblHeaderQuittungsnummer);
			this.tabHeader.Controls.Add(this.calHeaderDatum);
			this.tabHeader.Controls.Add(this.lblHeaderDatum);
			this.tabHeader.Location = new System.Drawing.Point(4, 22);
			this.tabHeader.Name = "tabHeader";
			this.tabHeader.Padding = new System.Windows.Forms.Padding(3);
			this.tabHeader.Size = new System.Drawing.Size(741, 584);
			this.tabHeader.TabIndex = 0;
			this.tabHeader.Text = "Header-Daten";
			this.tabHeader.UseVisualStyleBackColor = true;
			// 
			// chkEndianess
			// 
			this.chkEndianess.AutoSize = true;
			this.chkEndianess.Location = new System.Drawing.Point(10, 272);
			this.chkEndianess.Name = "chkEndianess";
			this.chkEndianess.Size = new System.Drawing.Size(164, 17);
			this.chkEndianess.TabIndex = 67;
			this.chkEndianess.Text = "Endianess-Umkehr simulieren";
			this.chkEndianess.UseVisualStyleBackColor = true;
			// 
			// lblHeaderValidTimeUnit
			// 
			this.lblHeaderValidTimeUnit.AutoSize = true;
			this.lblHeaderValidTimeUnit.Location = new System.Drawing.Point(328, 248);
			this.lblHeaderValidTimeUnit.Name = "lblHeaderValidTimeUnit";
			this.lblHeaderValidTimeUnit.Size = new System.Drawing.Size(13, 13);
			this.lblHeaderValidTimeUnit.TabIndex = 66;
			this.lblHeaderValidTimeUnit.Text = "h";
			// 
			// numHeaderValidTime
			// 
			this.numHeaderValidTime.Location = new System.Drawing.Point(121, 246);
			this.numHeaderValidTime.Maximum = new decimal(new int[] { 120, 0, 0, 0 });
			this.numHeaderValidTime.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numHeaderValidTime.Name = "numHeaderValidTime";
			this.numHeaderValidTime.Size = new System.Drawing.Size(200, 20);
			this.numHeaderValidTime.TabIndex = 65;
			this.numHeaderValidTime.Value = new decimal(new int[] { 48, 0, 0, 0 });
			// 
			// chkHeaderValidTime
			// 
			this.chkHeaderValidTime.AutoSize = true;
			this.chkHeaderValidTime.Location = new System.Drawing.Point(10, 247);
			this.chkHeaderValidTime.Name = "chkHeaderValidTime";
			this.chkHeaderValidTime.Size = new System.Drawing.Size(105, 17);
			this.chkHeaderValidTime.TabIndex = 64;
			this.chkHeaderValidTime.Text = "Gültigkeitsdauer:";
			this.chkHeaderValidTime.UseVisualStyleBackColor = true;
			// 
			// chkHeaderVariableAmount
			// 
			this.chkHeaderVariableAmount.AutoSize = true;
			this.chkHeaderVariableAmount.Location = new System.Drawing.Point(263, 223);
			this.chkHeaderVariableAmount.Name = "chkHeaderVariableAmount";
			this.chkHeaderVariableAmount.Size = new System.Drawing.Size(135, 17);
			this.chkHeaderVariableAmount.TabIndex = 63;
			this.chkHeaderVariableAmount.Text = "variable Abgabemenge";
			this.chkHeaderVariableAmount.UseVisualStyleBackColor = true;
			// 
			// chkHeaderMixAtOnce
			// 
			this.chkHeaderMixAtOnce.AutoSize = true;
			this.chkHeaderMixAtOnce.Location = new System.Drawing.Point(121, 223);
			this.chkHeaderMixAtOnce.Name = "chkHeaderMixAtOnce";
			this.chkHeaderMixAtOnce.Size = new System.Drawing.Size(136, 17);
			this.chkHeaderMixAtOnce.TabIndex = 62;
			this.chkHeaderMixAtOnce.Text = "in einem Gang mischen";
			this.chkHeaderMixAtOnce.UseVisualStyleBackColor = true;
			// 
			// txtHeaderLieferscheinNummer
			// 
			this.txtHeaderLieferscheinNummer.Location = new System.Drawing.Point(121, 197);
			this.txtHeaderLieferscheinNummer.MaxLength = 254;
			this.txtHeaderLieferscheinNummer.Name = "txtHeaderLieferscheinNummer";
			this.txtHeaderLieferscheinNummer.Size = new System.Drawing.Size(200, 20);
			this.txtHeaderLieferscheinNummer.TabIndex = 61;
			this.txtHeaderLieferscheinNummer.Text = "L2022-01-01";
			// 
			// lblHeaderLieferscheinNummer
			// 
			this.lblHeaderLieferscheinNummer.AutoSize = true;
			this.lblHeaderLieferscheinNummer.Location = new System.Drawing.Point(10, 200);
			this.lblHeaderLieferscheinNummer.Name = "lblHeaderLieferscheinNummer";
			this.lblHeaderLieferscheinNummer.Size = new System.Drawing.Size(65, 13);
			this.lblHeaderLieferscheinNummer.TabIndex = 60;
			this.lblHeaderLieferscheinNummer.Text = "LS-Nummer:";
			// 
			// txtHeaderKundennummer
			// 
			this.txtHeaderKundennummer.Location = new System.Drawing.Point(121, 171);
			this.txtHeaderKundennummer.MaxLength = 254;
			this.txtHeaderKundennummer.Name = "txtHeaderKundennummer";
			this.txtHeaderKundennummer.Size = new System.Drawing.Size(200, 20);
			this.txtHeaderKundennummer.TabIndex = 59;
			this.txtHeaderKundennummer.Text = "K2022-01-01";
			// 
			// lblHeaderKundennummer
			// 
			this.lblHeaderKundennummer.AutoSize = true;
			this.lblHeaderKundennummer.Location = new System.Drawing.Point(10, 174);
			this.lblHeaderKundennummer.Name = "lblHeaderKundennummer";
			this.lblHeaderKundennummer.Size = new System.Drawing.Size(84, 13);
			this.lblHeaderKundennummer.TabIndex = 58;
			this.lblHeaderKundennummer.Text = "Kundennummer:";
			// 
			// lblHeaderPortionSizeUnit
			// 
			this.lblHeaderPortionSizeUnit.AutoSize = true;
			this.lblHeaderPortionSizeUnit.Location = new System.Drawing.Point(328, 147);
			this.lblHeaderPortionSizeUnit.Name = "lblHeaderPortionSizeUnit";
			this.lblHeaderPortionSizeUnit.Size = new System.Drawing.Size(18, 13);
			this.lblHeaderPortionSizeUnit.TabIndex = 57;
			this.lblHeaderPortionSizeUnit.Text = "m³";
			// 
			// lblHeaderPortionSize
			// 
			this.lblHeaderPortionSize.AutoSize = true;
			this.lblHeaderPortionSize.Location = new System.Drawing.Point(10, 147);
			this.lblHeaderPortionSize.Name = "lblHeaderPortionSize";
			this.lblHeaderPortionSize.Size = new System.Drawing.Size(75, 13);
			this.lblHeaderPortionSize.TabIndex = 56;
			this.lblHeaderPortionSize.Text = "Portionsgröße:";
			// 
			// numHeaderPortionSize
			// 
			this.numHeaderPortionSize.DecimalPlaces = 2;
			this.numHeaderPortionSize.Increment = new decimal(new int[] { 25, 0, 0, 131072 });
			this.numHeaderPortionSize.Location = new System.Drawing.Point(121, 145);
			this.numHeaderPortionSize.Maximum = new decimal(new int[] { 5, 0, 0, 0 });
			this.numHeaderPortionSize.Minimum = new decimal(new int[] { 5, 0, 0, 131072 });
			this.numHeaderPortionSize.Name = "numHeaderPortionSize";
			this.numHeaderPortionSize.Size = new System.Drawing.Size(200, 20);
			this.numHeaderPortionSize.TabIndex = 55;
			this.numHeaderPortionSize.Value = new decimal(new int[] { 5, 0, 0, 65536 });
			// 
			// lblHeaderStandortNummer
			// 
			this.lblHeaderStandortNummer.AutoSize = true;
			this.lblHeaderStandortNummer.Location = new System.Drawing.Point(10, 18);
			this.lblHeaderStandortNummer.Name = "lblHeaderStandortNummer";
			this.lblHeaderStandortNummer.Size = new System.Drawing.Size(87, 13);
			this.lblHeaderStandortNummer.TabIndex = 47;
			this.lblHeaderStandortNummer.Text = "Standortnummer:";
			// 
			// lblHeaderPortionCount
			// 
			this.lblHeaderPortionCount.AutoSize = true;
			this.lblHeaderPortionCount.Location = new System.Drawing.Point(10, 121);
			this.lblHeaderPortionCount.Name = "lblHeaderPortionCount";
			this.lblHeaderPortionCount.Size = new System.Drawing.Size(67, 13);
			this.lblHeaderPortionCount.TabIndex = 54;
			this.lblHeaderPortionCount.Text = "Portionszahl:";
			// 
			// numHeaderStandortNummer
			// 
			this.numHeaderStandortNummer.Location = new System.Drawing.Point(121, 16);
			this.numHeaderStandortNummer.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
			this.numHeaderStandortNummer.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numHeaderStandortNummer.Name = "numHeaderStandortNummer";
			this.numHeaderStandortNummer.Size = new System.Drawing.Size(200, 20);
			this.numHeaderStandortNummer.TabIndex = 46;
			this.numHeaderStandortNummer.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// numHeaderPortionCount
			// 
			this.numHeaderPortionCount.Location = new System.Drawing.Point(121, 119);
			this.numHeaderPortionCount.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
			this.numHeaderPortionCount.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numHeaderPortionCount.Name = "numHeaderPortionCount";
			this.numHeaderPortionCount.Size = new System.Drawing.Size(200, 20);
			this.numHeaderPortionCount.TabIndex = 53;
			this.numHeaderPortionCount.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// numHeaderQuittungsnummer
			// 
			this.numHeaderQuittungsnummer.Location = new System.Drawing.Point(121, 42);
			this.numHeaderQuittungsnummer.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
			this.numHeaderQuittungsnummer.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numHeaderQuittungsnummer.Name = "numHeaderQuittungsnummer";
			this.numHeaderQuittungsnummer.Size = new System.Drawing.Size(200, 20);
			this.numHeaderQuittungsnummer.TabIndex = 48;
			this.numHeaderQuittungsnummer.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// chkHeaderUnixTimestamp
			// 
			this.chkHeaderUnixTimestamp.AutoSize = true;
			this.chkHeaderUnixTimestamp.Location = new System.Drawing.Point(121, 96);
			this.chkHeaderUnixTimestamp.Name = "chkHeaderUnixTimestamp";
			this.chkHeaderUnixTimestamp.Size = new System.Drawing.Size(101, 17);
			this.chkHeaderUnixTimestamp.TabIndex = 52;
			this.chkHeaderUnixTimestamp.Text = "Unix Timestamp";
			this.chkHeaderUnixTimestamp.UseVisualStyleBackColor = true;
			// 
			// lblHeaderQuittungsnummer
			// 
			this.lblHeaderQuittungsnummer.AutoSize = true;
			this.lblHeaderQuittungsnummer.Location = new System.Drawing.Point(10, 44);
			this.lblHeaderQuittungsnummer.Name = "lblHeaderQuittungsnummer";
			this.lblHeaderQuittungsnummer.Size = new System.Drawing.Size(92, 13);
			this.lblHeaderQuittungsnummer.TabIndex = 49;
			this.lblHeaderQuittungsnummer.Text = "Quittungsnummer:";
			// 
			// calHeaderDatum
			// 
			this.calHeaderDatum.Location = new System.Drawing.Point(121, 70);
			this.calHeaderDatum.Name = "calHeaderDatum";
			this.calHeaderDatum.Size = new System.Drawing.Size(200, 20);
			this.calHeaderDatum.TabIndex = 51;
			// 
			// lblHeaderDatum
			// 
			this.lblHeaderDatum.AutoSize = true;
			this.lblHeaderDatum.Location = new System.Drawing.Point(10, 73);
			this.lblHeaderDatum.Name = "lblHeaderDatum";
			this.lblHeaderDatum.Size = new System.Drawing.Size(98, 13);
			this.lblHeaderDatum.TabIndex = 50;
			this.lblHeaderDatum.Text = "Ausstellungsdatum:";
			// 
			// tabComponents
			// 
			this.tabComponents.Controls.Add(this.btnAddComponent);
			this.tabComponents.Controls.Add(this.componentDataGrid);
			this.tabComponents.Location = new System.Drawing.Point(4, 22);
			this.tabComponents.Name = "tabComponents";
			this.tabComponents.Padding = new System.Windows.Forms.Padding(3);
			this.tabComponents.Size = new System.Drawing.Size(741, 584);
			this.tabComponents.TabIndex = 1;
			this.tabComponents.Text = "Komponenten";
			this.tabComponents.UseVisualStyleBackColor = true;
			// 
			// btnAddComponent
			// 
			this.btnAddComponent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAddComponent.Location = new System.Drawing.Point(604, 552);
			this.btnAddComponent.Name = "btnAddComponent";
			this.btnAddComponent.Size = new System.Drawing.Size(131, 23);
			this.btnAddComponent.TabIndex = 1;
			this.btnAddComponent.Text = "Neue Komponente";
			this.btnAddComponent.UseVisualStyleBackColor = true;
			// 
			// componentDataGrid
			// 
			this.componentDataGrid.AllowUserToAddRows = false;
			this.componentDataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.componentDataGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.componentDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.componentDataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.Column1,
			this.Column2,
			this.Column4,
			this.Column8,
			this.Column3});
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.componentDataGrid.DefaultCellStyle = dataGridViewCellStyle2;
			this.componentDataGrid.Location = new System.Drawing.Point(3, 3);
			this.componentDataGrid.Name = "componentDataGrid";
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.componentDataGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
			this.componentDataGrid.RowHeadersVisible = false;
			this.componentDataGrid.Size = new System.Drawing.Size(735, 543);
			this.componentDataGrid.TabIndex = 0;
			// 
			// tabKonfiguration
			// 
			this.tabKonfiguration.Controls.Add(this.cmbAdditiv5);
			this.tabKonfiguration.Controls.Add(this.lblAdditiv5);
			this.tabKonfiguration.Controls.Add(this.cmbAdditiv4);
			this.tabKonfiguration.Controls.Add(this.lblAdditiv4);
			this.tabKonfiguration.Controls.Add(this.cmbAdditiv3);
			this.tabKonfiguration.Controls.Add(this.lblAdditiv3);
			this.tabKonfiguration.Controls.Add(this.cmbAdditiv2);
			this.tabKonfiguration.Controls.Add(this.lblAdditiv2);
			this.tabKonfiguration.Controls.Add(this.cmbAdditiv1);
			this.tabKonfiguration.Controls.Add(this.lblAdditiv1);
			this.tabKonfiguration.Controls.Add(this.cmbBunker6);
			this.tabKonfiguration.Controls.Add(this.lblBunker6);
			this.tabKonfiguration.Controls.Add(this.cmbBunker5);
			this.tabKonfiguration.Controls.Add(this.lblBunker5);
			this.tabKonfiguration.Controls.Add(this.cmbBunker4);
			this.tabKonfiguration.Controls.Add(this.lblBunker4);
			this.tabKonfiguration.Controls.Add(this.cmbBunker3);
			this.tabKonfiguration.Controls.Add(this.lblBunker3);
			this.tabKonfiguration.Controls.Add(this.cmbBunker2);
			this.tabKonfiguration.Controls.Add(this.lblBunker2);
			this.tabKonfiguration.Controls.Add(this.cmbBunker1);
			this.tabKonfiguration.Controls.Add(this.lblBunker1);
			this.tabKonfiguration.Controls.Add(this.cmbSilo4);
			this.tabKonfiguration.Controls.Add(this.lblSilo4);
			this.tabKonfiguration.Controls.Add(this.cmbSilo3);
			this.tabKonfiguration.Controls.Add(this.lblSilo3);
			this.tabKonfiguration.Controls.Add(this.cmbSilo2);
			this.tabKonfiguration.Controls.Add(this.lblSilo2);
			this.tabKonfiguration.Controls.Add(this.cmbSilo1);
			this.tabKonfiguration.Controls.Add(this.lblSilo1);
			this.tabKonfiguration.Controls.Add(this.numAdditivCount);
			this.tabKonfiguration.Controls.Add(this.numBunkerCount);
			this.tabKonfiguration.Controls.Add(this.numSiloCount);
			this.tabKonfiguration.Controls.Add(this.lblAdditivCount);
			this.tabKonfiguration.Controls.Add(this.lblBunkerCount);
			this.tabKonfiguration.Controls.Add(this.lblSiloCount);
			this.tabKonfiguration.Location = new System.Drawing.Point(4, 22);
			this.tabKonfiguration.Name = "tabKonfiguration";
			this.tabKonfiguration.Size = new System.Drawing.Size(741, 584);
			this.tabKonfiguration.TabIndex = 2;
			this.tabKonfiguration.Text = "Anlagen-Konfiguration";
			this.tabKonfiguration.UseVisualStyleBackColor = true;
			// 
			// cmbAdditiv5
			// 
			this.cmbAdditiv5.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbAdditiv5.FormattingEnabled = true;
			this.cmbAdditiv5.Location = new System.Drawing.Point(506, 247);
			this.cmbAdditiv5.Name = "cmbAdditiv5";
			this.cmbAdditiv5.Size = new System.Drawing.Size(121, 21);
			this.cmbAdditiv5.TabIndex = 35;
			// 
			// lblAdditiv5
			// 
			this.lblAdditiv5.AutoSize = true;
			this.lblAdditiv5.Location = new System.Drawing.Point(448, 250);
			this.lblAdditiv5.Name = "lblAdditiv5";
			this.lblAdditiv5.Size = new System.Drawing.Size(51, 13);
			this.lblAdditiv5.TabIndex = 34;
			this.lblAdditiv5.Text = "Additiv 5:";
			// 
			// cmbAdditiv4
			// 
			this.cmbAdditiv4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbAdditiv4.FormattingEnabled = true;
			this.cmbAdditiv4.Location = new System.Drawing.Point(506, 220);
			this.cmbAdditiv4.Name = "cmbAdditiv4";
			this.cmbAdditiv4.Size = new System.Drawing.Size(121, 21);
			this.cmbAdditiv4.TabIndex = 33;
			// 
			// lblAdditiv4
			// 
			this.lblAdditiv4.AutoSize = true;
			this.lblAdditiv4.Location = new System.Drawing.Point(448, 223);
			this.lblAdditiv4.Name = "lblAdditiv4";
			this.lblAdditiv4.Size = new System.Drawing.Size(51, 13);
			this.lblAdditiv4.TabIndex = 32;
			this.lblAdditiv4.Text = "Additiv 4:";
			// 
			// cmbAdditiv3
			// 
			this.cmbAdditiv3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbAdditiv3.FormattingEnabled = true;
			this.cmbAdditiv3.Location = new System.Drawing.Point(506, 193);
			this.cmbAdditiv3.Name = "cmbAdditiv3";
			this.cmbAdditiv3.Size = new System.Drawing.Size(121, 21);
			this.cmbAdditiv3.TabIndex = 31;
			// 
			// lblAdditiv3
			// 
			this.lblAdditiv3.AutoSize = true;
			this.lblAdditiv3.Location = new System.Drawing.Point(448, 196);
			this.lblAdditiv3.Name = "lblAdditiv3";
			this.lblAdditiv3.Size = new System.Drawing.Size(51, 13);
			this.lblAdditiv3.TabIndex = 30;
			this.lblAdditiv3.Text = "Additiv 3:";
			// 
			// cmbAdditiv2
			// 
			this.cmbAdditiv2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbAdditiv2.FormattingEnabled = true;
			this.cmbAdditiv2.Location = new System.Drawing.Point(506, 166);
			this.cmbAdditiv2.Name = "cmbAdditiv2";
			this.cmbAdditiv2.Size = new System.Drawing.Size(121, 21);
			this.cmbAdditiv2.TabIndex = 29;
			// 
			// lblAdditiv2
			// 
			this.lblAdditiv2.AutoSize = true;
			this.lblAdditiv2.Location = new System.Drawing.Point(448, 169);
			this.lblAdditiv2.Name = "lblAdditiv2";
			this.lblAdditiv2.Size = new System.Drawing.Size(51, 13);
			this.lblAdditiv2.TabIndex = 28;
			this.lblAdditiv2.Text = "Additiv 2:";
			// 
			// cmbAdditiv1
			// 
			this.cmbAdditiv1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbAdditiv1.FormattingEnabled = true;
			this.cmbAdditiv1.Location = new System.Drawing.Point(506, 139);
			this.cmbAdditiv1.Name = "cmbAdditiv1";
			this.cmbAdditiv1.Size = new System.Drawing.Size(121, 21);
			this.cmbAdditiv1.TabIndex = 27;
			// 
			// lblAdditiv1
			// 
			this.lblAdditiv1.AutoSize = true;
			this.lblAdditiv1.Location = new System.Drawing.Point(448, 142);
			this.lblAdditiv1.Name = "lblAdditiv1";
			this.lblAdditiv1.Size = new System.Drawing.Size(51, 13);
			this.lblAdditiv1.TabIndex = 26;
			this.lblAdditiv1.Text = "Additiv 1:";
			// 
			// cmbBunker6
			// 
			this.cmbBunker6.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbBunker6.FormattingEnabled = true;
			this.cmbBunker6.Location = new System.Drawing.Point(306, 274);
			this.cmbBunker6.Name = "cmbBunker6";
			this.cmbBunker6.Size = new System.Drawing.Size(121, 21);
			this.cmbBunker6.TabIndex = 25;
			// 
			// lblBunker6
			// 
			this.lblBunker6.AutoSize = true;
			this.lblBunker6.Location = new System.Drawing.Point(199, 277);
			this.lblBunker6.Name = "lblBunker6";
			this.lblBunker6.Size = new System.Drawing.Size(103, 13);
			this.lblBunker6.TabIndex = 24;
			this.lblBunker6.Text = "Bunker 3 Kammer 6:";
			// 
			// cmbBunker5
			// 
			this.cmbBunker5.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbBunker5.FormattingEnabled = true;
			this.cmbBunker5.Location = new System.Drawing.Point(306, 247);
			this.cmbBunker5.Name = "cmbBunker5";
			this.cmbBunker5.Size = new System.Drawing.Size(121, 21);
			this.cmbBunker5.TabIndex = 23;
			// 
			// lblBunker5
			// 
			this.lblBunker5.AutoSize = true;
			this.lblBunker5.Location = new System.Drawing.Point(199, 250);
			this.lblBunker5.Name = "lblBunker5";
			this.lblBunker5.Size = new System.Drawing.Size(103, 13);
			this.lblBunker5.TabIndex = 22;
			this.lblBunker5.Text = "Bunker 3 Kammer 5:";
			// 
			// cmbBunker4
			// 
			this.cmbBunker4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbBunker4.FormattingEnabled = true;
			this.cmbBunker4.Location = new System.Drawing.Point(306, 220);
			this.cmbBunker4.Name = "cmbBunker4";
			this.cmbBunker4.Size = new System.Drawing.Size(121, 21);
			this.cmbBunker4.TabIndex = 21;
			// 
			// lblBunker4
			// 
			this.lblBunker4.AutoSize = true;
			this.lblBunker4.Location = new System.Drawing.Point(199, 223);
			this.lblBunker4.Name = "lblBunker4";
			this.lblBunker4.Size = new System.Drawing.Size(103, 13);
			this.lblBunker4.TabIndex = 20;
			this.lblBunker4.Text = "Bunker 2 Kammer 4:";
			// 
			// cmbBunker3
			// 
			this.cmbBunker3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbBunker3.FormattingEnabled = true;
			this.cmbBunker3.Location = new System.Drawing.Point(306, 193);
			this.cmbBunker3.Name = "cmbBunker3";
			this.cmbBunker3.Size = new System.Drawing.Size(121, 21);
			this.cmbBunker3.TabIndex = 19;
			// 
			// lblBunker3
			// 
			this.lblBunker3.AutoSize = true;
			this.lblBunker3.Location = new System.Drawing.Point(199, 196);
			this.lblBunker3.Name = "lblBunker3";
			this.lblBunker3.Size = new System.Drawing.Size(103, 13);
			this.lblBunker3.TabIndex = 18;
			this.lblBunker3.Text = "Bunker 2 Kammer 3:";
			// 
			// cmbBunker2
			// 
			this.cmbBunker2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbBunker2.FormattingEnabled = true;
			this.cmbBunker2.Location = new System.Drawing.Point(306, 166);
			this.cmbBunker2.Name = "cmbBunker2";
			this.cmbBunker2.Size = new System.Drawing.Size(121, 21);
			this.cmbBunker2.TabIndex = 17;
			// 
			// lblBunker2
			// 
			this.lblBunker2.AutoSize = true;
			this.lblBunker2.Location = new System.Drawing.Point(199, 169);
			this.lblBunker2.Name = "lblBunker2";
			this.lblBunker2.Size = new System.Drawing.Size(103, 13);
			this.lblBunker2.TabIndex = 16;
			this.lblBunker2.Text = "Bunker 1 Kammer 2:";
			// 
			// cmbBunker1
			// 
			this.cmbBunker1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbBunker1.FormattingEnabled = true;
			this.cmbBunker1.Location = new System.Drawing.Point(306, 139);
			this.cmbBunker1.Name = "cmbBunker1";
			this.cmbBunker1.Size = new System.Drawing.Size(121, 21);
			this.cmbBunker1.TabIndex = 15;
			// 
			// lblBunker1
			// 
			this.lblBunker1.AutoSize = true;
			this.lblBunker1.Location = new System.Drawing.Point(199, 142);
			this.lblBunker1.Name = "lblBunker1";
			this.lblBunker1.Size = new System.Drawing.Size(103, 13);
			this.lblBunker1.TabIndex = 14;
			this.lblBunker1.Text = "Bunker 1 Kammer 1:";
			// 
			// cmbSilo4
			// 
			this.cmbSilo4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSilo4.FormattingEnabled = true;
			this.cmbSilo4.Location = new System.Drawing.Point(64, 220);
			this.cmbSilo4.Name = "cmbSilo4";
			this.cmbSilo4.Size = new System.Drawing.Size(121, 21);
			this.cmbSilo4.TabIndex = 13;
			// 
			// lblSilo4
			// 
			this.lblSilo4.AutoSize = true;
			this.lblSilo4.Location = new System.Drawing.Point(22, 223);
			this.lblSilo4.Name = "lblSilo4";
			this.lblSilo4.Size = new System.Drawing.Size(36, 13);
			this.lblSilo4.TabIndex = 12;
			this.lblSilo4.Text = "Silo 4:";
			// 
			// cmbSilo3
			// 
			this.cmbSilo3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSilo3.FormattingEnabled = true;
			this.cmbSilo3.Location = new System.Drawing.Point(64, 193);
			this.cmbSilo3.Name = "cmbSilo3";
			this.cmbSilo3.Size = new System.Drawing.Size(121, 21);
			this.cmbSilo3.TabIndex = 11;
			// 
			// lblSilo3
			// 
			this.lblSilo3.AutoSize = true;
			this.lblSilo3.Location = new System.Drawing.Point(22, 196);
			this.lblSilo3.Name = "lblSilo3";
			this.lblSilo3.Size = new System.Drawing.Size(36, 13);
			this.lblSilo3.TabIndex = 10;
			this.lblSilo3.Text = "Silo 3:";
			// 
			// cmbSilo2
			// 
			this.cmbSilo2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSilo2.FormattingEnabled = true;
			this.cmbSilo2.Location = new System.Drawing.Point(64, 166);
			this.cmbSilo2.Name = "cmbSilo2";
			this.cmbSilo2.Size = new System.Drawing.Size(121, 21);
			this.cmbSilo2.TabIndex = 9;
			// 
			// lblSilo2
			// 
			this.lblSilo2.AutoSize = true;
			this.lblSilo2.Location = new System.Drawing.Point(22, 169);
			this.lblSilo2.Name = "lblSilo2";
			this.lblSilo2.Size = new System.Drawing.Size(36, 13);
			this.lblSilo2.TabIndex = 8;
			this.lblSilo2.Text = "Silo 2:";
			// 
			// cmbSilo1
			// 
			this.cmbSilo1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSilo1.FormattingEnabled = true;
			this.cmbSilo1.Location = new System.Drawing.Point(64, 139);
			this.cmbSilo1.Name = "cmbSilo1";
			this.cmbSilo1.Size = new System.Drawing.Size(121, 21);
			this.cmbSilo1.TabIndex = 7;
			// 
			// lblSilo1
			// 
			this.lblSilo1.AutoSize = true;
			this.lblSilo1.Location = new System.Drawing.Point(22, 142);
			this.lblSilo1.Name = "lblSilo1";
			this.lblSilo1.Size = new System.Drawing.Size(36, 13);
			this.lblSilo1.TabIndex = 6;
			this.lblSilo1.Text = "Silo 1:";
			// 
			// numAdditivCount
			// 
			this.numAdditivCount.Location = new System.Drawing.Point(163, 69);
			this.numAdditivCount.Maximum = new decimal(new int[] { 5, 0, 0, 0 });
			this.numAdditivCount.Name = "numAdditivCount";
			this.numAdditivCount.Size = new System.Drawing.Size(120, 20);
			this.numAdditivCount.TabIndex = 5;
			this.numAdditivCount.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// numBunkerCount
			// 
			this.numBunkerCount.Location = new System.Drawing.Point(163, 43);
			this.numBunkerCount.Maximum = new decimal(new int[] { 6, 0, 0, 0 });
			this.numBunkerCount.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numBunkerCount.Name = "numBunkerCount";
			this.numBunkerCount.Size = new System.Drawing.Size(120, 20);
			this.numBunkerCount.TabIndex = 4;
			this.numBunkerCount.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// numSiloCount
			// 
			this.numSiloCount.Location = new System.Drawing.Point(163, 17);
			this.numSiloCount.Maximum = new decimal(new int[] { 4, 0, 0, 0 });
			this.numSiloCount.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numSiloCount.Name = "numSiloCount";
			this.numSiloCount.Size = new System.Drawing.Size(120, 20);
			this.numSiloCount.TabIndex = 3;
			this.numSiloCount.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// lblAdditivCount
			// 
			this.lblAdditivCount.AutoSize = true;
			this.lblAdditivCount.Location = new System.Drawing.Point(22, 71);
			this.lblAdditivCount.Name = "lblAdditivCount";
			this.lblAdditivCount.Size = new System.Drawing.Size(119, 13);
			this.lblAdditivCount.TabIndex = 2;
			this.lblAdditivCount.Text = "Anzahl Additiv-Pumpen:";
			// 
			// lblBunkerCount
			// 
			this.lblBunkerCount.AutoSize = true;
			this.lblBunkerCount.Location = new System.Drawing.Point(22, 45);
			this.lblBunkerCount.Name = "lblBunkerCount";
			this.lblBunkerCount.Size = new System.Drawing.Size(122, 13);
			this.lblBunkerCount.TabIndex = 1;
			this.lblBunkerCount.Text = "Anzahl Zuschlagbunker:";
			// 
			// lblSiloCount
			// 
			this.lblSiloCount.AutoSize = true;
			this.lblSiloCount.Location = new System.Drawing.Point(22, 19);
			this.lblSiloCount.Name = "lblSiloCount";
			this.lblSiloCount.Size = new System.Drawing.Size(121, 13);
			this.lblSiloCount.TabIndex = 0;
			this.lblSiloCount.Text = "Anzahl Bindemittel-Silos:";
			// 
			// tabPage4
			// 
			this.tabPage4.Controls.Add(this.lblKeyLength);
			this.tabPage4.Controls.Add(this.lblTotalVolumeValue);
			this.tabPage4.Controls.Add(this.lblTotalVolume);
			this.tabPage4.Controls.Add(this.btnKeyfile);
			this.tabPage4.Controls.Add(this.lblKeyfile);
			this.tabPage4.Controls.Add(this.txtRezeptname);
			this.tabPage4.Controls.Add(this.lblRezeptname);
			this.tabPage4.Controls.Add(this.lblMischzeitUnit);
			this.tabPage4.Controls.Add(this.numMischzeit);
			this.tabPage4.Controls.Add(this.lblMischzeit);
			this.tabPage4.Controls.Add(this.btnAddZutat);
			this.tabPage4.Controls.Add(this.lblWasserZementWertIstValue);
			this.tabPage4.Controls.Add(this.lblWasserZementWertIst);
			this.tabPage4.Controls.Add(this.lblWassergehaltIstValue);
			this.tabPage4.Controls.Add(this.lblWassergehaltIst);
			this.tabPage4.Controls.Add(this.lblWassergehaltValue);
			this.tabPage4.Controls.Add(this.lblWasserwert);
			this.tabPage4.Controls.Add(this.cmbWasseranspruch);
			this.tabPage4.Controls.Add(this.lblWasseranspruch);
			this.tabPage4.Controls.Add(this.cmbKonsistenzklasse);
			this.tabPage4.Controls.Add(this.lblKonsistenzklasse);
			this.tabPage4.Controls.Add(this.cmbSieblinie);
			this.tabPage4.Controls.Add(this.lblSieblinie);
			this.tabPage4.Controls.Add(this.ZutatenDataGrid);
			this.tabPage4.Controls.Add(this.numWasserZement);
			this.tabPage4.Controls.Add(this.lblWasserZement);
			this.tabPage4.Location = new System.Drawing.Point(4, 22);
			this.tabPage4.Name = "tabPage4";
			this.tabPage4.Size = new System.Drawing.Size(741, 584);
			this.tabPage4.TabIndex = 3;
			this.tabPage4.Text = "Rezeptur";
			this.tabPage4.UseVisualStyleBackColor = true;
			// 
			// lblKeyLength
			// 
			this.lblKeyLength.AutoSize = true;
			this.lblKeyLength.Location = new System.Drawing.Point(150, 149);
			this.lblKeyLength.Name = "lblKeyLength";
			this.lblKeyLength.Size = new System.Drawing.Size(37, 13);
			this.lblKeyLength.TabIndex = 50;
			this.lblKeyLength.Text = "0 Byte";
			// 
			// lblTotalVolumeValue
			// 
			this.lblTotalVolumeValue.AutoSize = true;
			this.lblTotalVolumeValue.Location = new System.Drawing.Point(150, 177);
			this.lblTotalVolumeValue.Name = "lblTotalVolumeValue";
			this.lblTotalVolumeValue.Size = new System.Drawing.Size(45, 13);
			this.lblTotalVolumeValue.TabIndex = 49;
			this.lblTotalVolumeValue.Text = "0,000m³";
			// 
			// lblTotalVolume
			// 
			this.lblTotalVolume.AutoSize = true;
			this.lblTotalVolume.Location = new System.Drawing.Point(12, 177);
			this.lblTotalVolume.Name = "lblTotalVolume";
			this.lblTotalVolume.Size = new System.Drawing.Size(110, 13);
			this.lblTotalVolume.TabIndex = 48;
			this.lblTotalVolume.Text = "errechnetes Volumen:";
			// 
			// btnKeyfile
			// 
			this.btnKeyfile.Location = new System.Drawing.Point(223, 145);
			this.btnKeyfile.Name = "btnKeyfile";
			this.btnKeyfile.Size = new System.Drawing.Size(155, 23);
			this.btnKeyfile.TabIndex = 47;
			this.btnKeyfile.Text = "Schlüssel importieren";
			this.btnKeyfile.UseVisualStyleBackColor = true;
			// 
			// lblKeyfile
			// 
			this.lblKeyfile.AutoSize = true;
			this.lblKeyfile.Location = new System.Drawing.Point(12, 149);
			this.lblKeyfile.Name = "lblKeyfile";
			this.lblKeyfile.Size = new System.Drawing.Size(78, 13);
			this.lblKeyfile.TabIndex = 45;
			this.lblKeyfile.Text = "Schlüsseldatei:";
			// 
			// txtRezeptname
			// 
			this.txtRezeptname.Location = new System.Drawing.Point(429, 117);
			this.txtRezeptname.MaxLength = 254;
			this.txtRezeptname.Name = "txtRezeptname";
			this.txtRezeptname.Size = new System.Drawing.Size(154, 20);
			this.txtRezeptname.TabIndex = 44;
			this.txtRezeptname.Text = "Schnellbeton";
			// 
			// lblRezeptname
			// 
			this.lblRezeptname.AutoSize = true;
			this.lblRezeptname.Location = new System.Drawing.Point(288, 121);
			this.lblRezeptname.Name = "lblRezeptname";
			this.lblRezeptname.Size = new System.Drawing.Size(70, 13);
			this.lblRezeptname.TabIndex = 43;
			this.lblRezeptname.Text = "Rezeptname:";
			// 
			// lblMischzeitUnit
			// 
			this.lblMischzeitUnit.AutoSize = true;
			this.lblMischzeitUnit.Location = new System.Drawing.Point(234, 121);
			this.lblMischzeitUnit.Name = "lblMischzeitUnit";
			this.lblMischzeitUnit.Size = new System.Drawing.Size(12, 13);
			this.lblMischzeitUnit.TabIndex = 42;
			this.lblMischzeitUnit.Text = "s";
			// 
			// numMischzeit
			// 
			this.numMischzeit.Location = new System.Drawing.Point(151, 119);
			this.numMischzeit.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
			this.numMischzeit.Name = "numMischzeit";
			this.numMischzeit.Size = new System.Drawing.Size(75, 20);
			this.numMischzeit.TabIndex = 41;
			this.numMischzeit.Value = new decimal(new int[] { 120, 0, 0, 0 });
			// 
			// lblMischzeit
			// 
			this.lblMischzeit.AutoSize = true;
			this.lblMischzeit.Location = new System.Drawing.Point(12, 121);
			this.lblMischzeit.Name = "lblMischzeit";
			this.lblMischzeit.Size = new System.Drawing.Size(51, 13);
			this.lblMischzeit.TabIndex = 40;
			this.lblMischzeit.Text = "Mischzeit";
			// 
			// btnAddZutat
			// 
			this.btnAddZutat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAddZutat.Location = new System.Drawing.Point(597, 550);
			this.btnAddZutat.Name = "btnAddZutat";
			this.btnAddZutat.Size = new System.Drawing.Size(131, 23);
			this.btnAddZutat.TabIndex = 39;
			this.btnAddZutat.Text = "Neue Zutat";
			this.btnAddZutat.UseVisualStyleBackColor = true;
			// 
			// lblWasserZementWertIstValue
			// 
			this.lblWasserZementWertIstValue.AutoSize = true;
			this.lblWasserZementWertIstValue.Location = new System.Drawing.Point(426, 15);
			this.lblWasserZementWertIstValue.Name = "lblWasserZementWertIstValue";
			this.lblWasserZementWertIstValue.Size = new System.Drawing.Size(13, 13);
			this.lblWasserZementWertIstValue.TabIndex = 38;
			this.lblWasserZementWertIstValue.Text = "0";
			// 
			// lblWasserZementWertIst
			// 
			this.lblWasserZementWertIst.AutoSize = true;
			this.lblWasserZementWertIst.Location = new System.Drawing.Point(288, 15);
			this.lblWasserZementWertIst.Name = "lblWasserZementWertIst";
			this.lblWasserZementWertIst.Size = new System.Drawing.Size(131, 13);
			this.lblWasserZementWertIst.TabIndex = 37;
			this.lblWasserZementWertIst.Text = "Wasser-Zement-Wert (Ist):";
			// 
			// lblWassergehaltIstValue
			// 
			this.lblWassergehaltIstValue.AutoSize = true;
			this.lblWassergehaltIstValue.Location = new System.Drawing.Point(426, 68);
			this.lblWassergehaltIstValue.Name = "lblWassergehaltIstValue";
			this.lblWassergehaltIstValue.Size = new System.Drawing.Size(13, 13);
			this.lblWassergehaltIstValue.TabIndex = 36;
			this.lblWassergehaltIstValue.Text = "0";
			// 
			// lblWassergehaltIst
			// 
			this.lblWassergehaltIst.AutoSize = true;
			this.lblWassergehaltIst.Location = new System.Drawing.Point(288, 68);
			this.lblWassergehaltIst.Name = "lblWassergehaltIst";
			this.lblWassergehaltIst.Size = new System.Drawing.Size(126, 13);
			this.lblWassergehaltIst.TabIndex = 35;
			this.lblWassergehaltIst.Text = "Wassergehalt (kg/m³) Ist:";
			// 
			// lblWassergehaltValue
			// 
			this.lblWassergehaltValue.AutoSize = true;
			this.lblWassergehaltValue.Location = new System.Drawing.Point(426, 41);
			this.lblWassergehaltValue.Name = "lblWassergehaltValue";
			this.lblWassergehaltValue.Size = new System.Drawing.Size(39, 13);
			this.lblWassergehaltValue.TabIndex = 34;
			this.lblWassergehaltValue.Text = "0 +/- 0";
			// 
			// lblWasserwert
			// 
			this.lblWasserwert.AutoSize = true;
			this.lblWasserwert.Location = new System.Drawing.Point(288, 41);
			this.lblWasserwert.Name = "lblWasserwert";
			this.lblWasserwert.Size = new System.Drawing.Size(132, 13);
			this.lblWasserwert.TabIndex = 33;
			this.lblWasserwert.Text = "Wassergehalt (kg/m³) Soll:";
			// 
			// cmbWasseranspruch
			// 
			this.cmbWasseranspruch.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbWasseranspruch.FormattingEnabled = true;
			this.cmbWasseranspruch.Items.AddRange(new object[] {
			"groß",
			"klein"});
			this.cmbWasseranspruch.Location = new System.Drawing.Point(151, 92);
			this.cmbWasseranspruch.Name = "cmbWasseranspruch";
			this.cmbWasseranspruch.Size = new System.Drawing.Size(74, 21);
			this.cmbWasseranspruch.TabIndex = 32;
			// 
			// lblWasseranspruch
			// 
			this.lblWasseranspruch.AutoSize = true;
			this.lblWasseranspruch.Location = new System.Drawing.Point(12, 95);
			this.lblWasseranspruch.Name = "lblWasseranspruch";
			this.lblWasseranspruch.Size = new System.Drawing.Size(90, 13);
			this.lblWasseranspruch.TabIndex = 31;
			this.lblWasseranspruch.Text = "Wasseranspruch:";
			// 
			// cmbKonsistenzklasse
			// 
			this.cmbKonsistenzklasse.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbKonsistenzklasse.FormattingEnabled = true;
			this.cmbKonsistenzklasse.Items.AddRange(new object[] {
			"F1",
			"F2",
			"F3"});
			this.cmbKonsistenzklasse.Location = new System.Drawing.Point(151, 65);
			this.cmbKonsistenzklasse.Name = "cmbKonsistenzklasse";
			this.cmbKonsistenzklasse.Size = new System.Drawing.Size(74, 21);
			this.cmbKonsistenzklasse.TabIndex = 30;
			// 
			// lblKonsistenzklasse
			// 
			this.lblKonsistenzklasse.AutoSize = true;
			this.lblKonsistenzklasse.Location = new System.Drawing.Point(11, 68);
			this.lblKonsistenzklasse.Name = "lblKonsistenzklasse";
			this.lblKonsistenzklasse.Size = new System.Drawing.Size(91, 13);
			this.lblKonsistenzklasse.TabIndex = 29;
			this.lblKonsistenzklasse.Text = "Konsistenzklasse:";
			// 
			// cmbSieblinie
			// 
			this.cmbSieblinie.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSieblinie.FormattingEnabled = true;
			this.cmbSieblinie.Items.AddRange(new object[] {
			"A 63",
			"A 32",
			"A 16",
			"A 8",
			"B 63",
			"B 32",
			"B 16",
			"B 8",
			"C 63",
			"C 32",
			"C 16",
			"C 8"});
			this.cmbSieblinie.Location = new System.Drawing.Point(151, 38);
			this.cmbSieblinie.Name = "cmbSieblinie";
			this.cmbSieblinie.Size = new System.Drawing.Size(74, 21);
			this.cmbSieblinie.TabIndex = 28;
			// 
			// lblSieblinie
			// 
			this.lblSieblinie.AutoSize = true;
			this.lblSieblinie.Location = new System.Drawing.Point(11, 41);
			this.lblSieblinie.Name = "lblSieblinie";
			this.lblSieblinie.Size = new System.Drawing.Size(49, 13);
			this.lblSieblinie.TabIndex = 4;
			this.lblSieblinie.Text = "Sieblinie:";
			// 
			// ZutatenDataGrid
			// 
			this.ZutatenDataGrid.AllowUserToAddRows = false;
			this.ZutatenDataGrid.AllowUserToDeleteRows = false;
			this.ZutatenDataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.ZutatenDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.ZutatenDataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.Column5,
			this.Column6,
			this.Column7});
			this.ZutatenDataGrid.Location = new System.Drawing.Point(8, 205);
			this.ZutatenDataGrid.Name = "ZutatenDataGrid";
			this.ZutatenDataGrid.RowHeadersVisible = false;
			this.ZutatenDataGrid.Size = new System.Drawing.Size(720, 339);
			this.ZutatenDataGrid.TabIndex = 3;
			// 
			// Column5
			// 
			this.Column5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.Column5.HeaderText = "Zutat";
			this.Column5.Name = "Column5";
			// 
			// Column6
			// 
			this.Column6.HeaderText = "Menge (kg)";
			this.Column6.Name = "Column6";
			// 
			// Column7
			// 
			this.Column7.HeaderText = "";
			this.Column7.Name = "Column7";
			// 
			// numWasserZement
			// 
			this.numWasserZement.DecimalPlaces = 2;
			this.numWasserZement.Increment = new decimal(new int[] { 5, 0, 0, 131072 });
			this.numWasserZement.Location = new System.Drawing.Point(151, 13);
			this.numWasserZement.Maximum = new decimal(new int[] { 10, 0, 0, 65536 });
			this.numWasserZement.Minimum = new decimal(new int[] { 3, 0, 0, 65536 });
			this.numWasserZement.Name = "numWasserZement";
			this.numWasserZement.Size = new System.Drawing.Size(120, 20);
			this.numWasserZement.TabIndex = 2;
			this.numWasserZement.Value = new decimal(new int[] { 3, 0, 0, 65536 });
			// 
			// lblWasserZement
			// 
			this.lblWasserZement.AutoSize = true;
			this.lblWasserZement.Location = new System.Drawing.Point(8, 15);
			this.lblWasserZement.Name = "lblWasserZement";
			this.lblWasserZement.Size = new System.Drawing.Size(137, 13);
			this.lblWasserZement.TabIndex = 1;
			this.lblWasserZement.Text = "Wasser-Zement-Wert (Soll):";
			// 
			// Column1
			// 
			this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.Column1.HeaderText = "Bezeichnung";
			this.Column1.Name = "Column1";
			// 
			// Column2
			// 
			this.Column2.HeaderText = "Art";
			this.Column2.Items.AddRange(new object[] {
			"Bindemittel",
			"Wasser",
			"Zuschlagstoff",
			"Additiv",
			"Additiv (separat)"});
			this.Column2.Name = "Column2";
			// 
			// Column4
			// 
			this.Column4.HeaderText = "Feuchte-Sensor";
			this.Column4.Name = "Column4";
			this.Column4.Text = "0x+0";
			this.Column4.UseColumnTextForButtonValue = true;
			// 
			// Column8
			// 
			this.Column8.HeaderText = "Dichte (kg/m³)";
			this.Column8.Name = "Column8";
			// 
			// Column3
			// 
			this.Column3.HeaderText = "";
			this.Column3.Name = "Column3";
			// 
			// Keygen3Form
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1403, 609);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(1419, 648);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(1419, 648);
			this.Name = "Keygen3Form";
			this.Text = "Keygen3Form";
			this.panel1.ResumeLayout(false);
			this.tabControl2.ResumeLayout(false);
			this.tabMessages.ResumeLayout(false);
			this.tabMessages.PerformLayout();
			this.tabQRCode.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picQrCode)).EndInit();
			this.tabCheck.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.tabHeader.ResumeLayout(false);
			this.tabHeader.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numHeaderValidTime)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numHeaderPortionSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numHeaderStandortNummer)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numHeaderPortionCount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numHeaderQuittungsnummer)).EndInit();
			this.tabComponents.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.componentDataGrid)).EndInit();
			this.tabKonfiguration.ResumeLayout(false);
			this.tabKonfiguration.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numAdditivCount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numBunkerCount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numSiloCount)).EndInit();
			this.tabPage4.ResumeLayout(false);
			this.tabPage4.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numMischzeit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ZutatenDataGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numWasserZement)).EndInit();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabHeader;
		private System.Windows.Forms.TabPage tabComponents;
		private System.Windows.Forms.Label lblHeaderValidTimeUnit;
		private System.Windows.Forms.NumericUpDown numHeaderValidTime;
		private System.Windows.Forms.CheckBox chkHeaderValidTime;
		private System.Windows.Forms.CheckBox chkHeaderVariableAmount;
		private System.Windows.Forms.CheckBox chkHeaderMixAtOnce;
		private System.Windows.Forms.TextBox txtHeaderLieferscheinNummer;
		private System.Windows.Forms.Label lblHeaderLieferscheinNummer;
		private System.Windows.Forms.TextBox txtHeaderKundennummer;
		private System.Windows.Forms.Label lblHeaderKundennummer;
		private System.Windows.Forms.Label lblHeaderPortionSizeUnit;
		private System.Windows.Forms.Label lblHeaderPortionSize;
		private System.Windows.Forms.NumericUpDown numHeaderPortionSize;
		private System.Windows.Forms.Label lblHeaderStandortNummer;
		private System.Windows.Forms.Label lblHeaderPortionCount;
		private System.Windows.Forms.NumericUpDown numHeaderStandortNummer;
		private System.Windows.Forms.NumericUpDown numHeaderPortionCount;
		private System.Windows.Forms.NumericUpDown numHeaderQuittungsnummer;
		private System.Windows.Forms.CheckBox chkHeaderUnixTimestamp;
		private System.Windows.Forms.Label lblHeaderQuittungsnummer;
		private System.Windows.Forms.DateTimePicker calHeaderDatum;
		private System.Windows.Forms.Label lblHeaderDatum;
		private System.Windows.Forms.DataGridView componentDataGrid;
		private System.Windows.Forms.Button btnAddComponent;
		private System.Windows.Forms.TabPage tabKonfiguration;
		private System.Windows.Forms.ComboBox cmbAdditiv4;
		private System.Windows.Forms.Label lblAdditiv4;
		private System.Windows.Forms.ComboBox cmbAdditiv3;
		private System.Windows.Forms.Label lblAdditiv3;
		private System.Windows.Forms.ComboBox cmbAdditiv2;
		private System.Windows.Forms.Label lblAdditiv2;
		private System.Windows.Forms.ComboBox cmbAdditiv1;
		private System.Windows.Forms.Label lblAdditiv1;
		private System.Windows.Forms.ComboBox cmbBunker6;
		private System.Windows.Forms.Label lblBunker6;
		private System.Windows.Forms.ComboBox cmbBunker5;
		private System.Windows.Forms.Label lblBunker5;
		private System.Windows.Forms.ComboBox cmbBunker4;
		private System.Windows.Forms.Label lblBunker4;
		private System.Windows.Forms.ComboBox cmbBunker3;
		private System.Windows.Forms.Label lblBunker3;
		private System.Windows.Forms.ComboBox cmbBunker2;
		private System.Windows.Forms.Label lblBunker2;
		private System.Windows.Forms.ComboBox cmbBunker1;
		private System.Windows.Forms.Label lblBunker1;
		private System.Windows.Forms.ComboBox cmbSilo4;
		private System.Windows.Forms.Label lblSilo4;
		private System.Windows.Forms.ComboBox cmbSilo3;
		private System.Windows.Forms.Label lblSilo3;
		private System.Windows.Forms.ComboBox cmbSilo2;
		private System.Windows.Forms.Label lblSilo2;
		private System.Windows.Forms.ComboBox cmbSilo1;
		private System.Windows.Forms.Label lblSilo1;
		private System.Windows.Forms.NumericUpDown numAdditivCount;
		private System.Windows.Forms.NumericUpDown numBunkerCount;
		private System.Windows.Forms.NumericUpDown numSiloCount;
		private System.Windows.Forms.Label lblAdditivCount;
		private System.Windows.Forms.Label lblBunkerCount;
		private System.Windows.Forms.Label lblSiloCount;
		private System.Windows.Forms.TabPage tabPage4;
		private System.Windows.Forms.ComboBox cmbAdditiv5;
		private System.Windows.Forms.Label lblAdditiv5;
		private System.Windows.Forms.NumericUpDown numWasserZement;
		private System.Windows.Forms.Label lblWasserZement;
		private System.Windows.Forms.Label lblSieblinie;
		private System.Windows.Forms.DataGridView ZutatenDataGrid;
		private System.Windows.Forms.Label lblKonsistenzklasse;
		private System.Windows.Forms.ComboBox cmbSieblinie;
		private System.Windows.Forms.ComboBox cmbWasseranspruch;
		private System.Windows.Forms.Label lblWasseranspruch;
		private System.Windows.Forms.ComboBox cmbKonsistenzklasse;
		private System.Windows.Forms.Label lblWasserZementWertIstValue;
		private System.Windows.Forms.Label lblWasserZementWertIst;
		private System.Windows.Forms.Label lblWassergehaltIstValue;
		private System.Windows.Forms.Label lblWassergehaltIst;
		private System.Windows.Forms.Label lblWassergehaltValue;
		private System.Windows.Forms.Label lblWasserwert;
		private System.Windows.Forms.Button btnAddZutat;
		private System.Windows.Forms.DataGridViewComboBoxColumn Column5;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column6;
		private System.Windows.Forms.DataGridViewButtonColumn Column7;
		private System.Windows.Forms.TextBox txtRezeptname;
		private System.Windows.Forms.Label lblRezeptname;
		private System.Windows.Forms.Label lblMischzeitUnit;
		private System.Windows.Forms.NumericUpDown numMischzeit;
		private System.Windows.Forms.Label lblMischzeit;
		private System.Windows.Forms.Button btnKeyfile;
		private System.Windows.Forms.Label lblKeyfile;
		private System.Windows.Forms.TabControl tabControl2;
		private System.Windows.Forms.TabPage tabMessages;
		private System.Windows.Forms.TextBox lblMessage;
		private System.Windows.Forms.TabPage tabQRCode;
		private System.Windows.Forms.Label lblTotalVolumeValue;
		private System.Windows.Forms.Label lblTotalVolume;
		private System.Windows.Forms.TabPage tabCheck;
		private System.Windows.Forms.CheckBox chkEndianess;
		private System.Windows.Forms.Label lblKeyLength;
		private System.Windows.Forms.Button btnSaveQrCode;
		private System.Windows.Forms.PictureBox picQrCode;
		private System.Windows.Forms.WebBrowser webCheck;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
		private System.Windows.Forms.DataGridViewComboBoxColumn Column2;
		private System.Windows.Forms.DataGridViewButtonColumn Column4;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column8;
		private System.Windows.Forms.DataGridViewButtonColumn Column3;
	}
}
