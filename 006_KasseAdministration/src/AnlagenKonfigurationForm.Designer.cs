using System;
using System.Resources;

namespace KasseAdministration
{
    using Valnezo.LocalDatabase.Tables;
    using System.Collections.Generic;
    using System.Windows.Forms;

    public class AnlagenKonfigurationForm : Form
    {
        public class KomponenteItem
        {
            public String Name { get; set; }
            public Valnezo.LocalDatabase.Tables.Komponente Komponente { get; set; }

            public override String ToString() => Name;
        }

        private Dictionary<String, Anlagenkonfiguration.Item> Settings;

        public AnlagenKonfigurationForm()
        {
            InitializeComponent();

            FormClosed += (o, e) => { Program.MainForm.CurrentAnlagenKonfigurationForm = null; };

            Shown += delegate
            {
                var none = new KomponenteItem
                {
                    Name = _strings.AnlagenkonfigurationForm_Empty,
                    Komponente = null
                };

                Settings = Anlagenkonfiguration.Values;

                {
                    cmbSiloCount.Enabled = cmbBunkerCount.Enabled = cmbAdditivCount.Enabled = Program.MainForm.SupportFunctionsEnabled;

                    cmbSiloCount.SelectedIndex = (int)Settings["silo"].Count - 1;
                    cmbBunkerCount.SelectedIndex = (int)Settings["bunker"].Count - 1;
                    cmbAdditivCount.SelectedIndex = (int)Settings["additiv"].Count;

                    cmbSilo1.Items.Clear();
                    cmbSilo2.Items.Clear();
                    cmbSilo3.Items.Clear();
                    cmbSilo4.Items.Clear();
                    cmbBunker1.Items.Clear();
                    cmbBunker2.Items.Clear();
                    cmbBunker3.Items.Clear();
                    cmbBunker4.Items.Clear();
                    cmbBunker5.Items.Clear();
                    cmbBunker6.Items.Clear();
                    cmbAdditiv1.Items.Clear();
                    cmbAdditiv2.Items.Clear();
                    cmbAdditiv3.Items.Clear();
                    cmbAdditiv4.Items.Clear();
                    cmbAdditiv5.Items.Clear();

                    cmbSilo1.Items.Add(none);
                    cmbSilo2.Items.Add(none);
                    cmbSilo3.Items.Add(none);
                    cmbSilo4.Items.Add(none);
                    cmbBunker1.Items.Add(none);
                    cmbBunker2.Items.Add(none);
                    cmbBunker3.Items.Add(none);
                    cmbBunker4.Items.Add(none);
                    cmbBunker5.Items.Add(none);
                    cmbBunker6.Items.Add(none);
                    cmbAdditiv1.Items.Add(none);
                    cmbAdditiv2.Items.Add(none);
                    cmbAdditiv3.Items.Add(none);
                    cmbAdditiv4.Items.Add(none);
                    cmbAdditiv5.Items.Add(none);

                    foreach (var komp in Komponente.All())
                    {
                        var komponente = komp.Value;

                        switch (komponente.Art)
                        {
                            case Valnezo.LocalDatabase.Tables.Komponente.KomponenteArt.Silo:
                                cmbSilo1.Items.Add(new KomponenteItem { Name = komponente.Name, Komponente = komponente });
                                cmbSilo2.Items.Add(new KomponenteItem { Name = komponente.Name, Komponente = komponente });
                                cmbSilo3.Items.Add(new KomponenteItem { Name = komponente.Name, Komponente = komponente });
                                cmbSilo4.Items.Add(new KomponenteItem { Name = komponente.Name, Komponente = komponente });
                                break;
                            case Valnezo.LocalDatabase.Tables.Komponente.KomponenteArt.Bunker:
                                cmbBunker1.Items.Add(new KomponenteItem { Name = komponente.Name, Komponente = komponente });
                                cmbBunker2.Items.Add(new KomponenteItem { Name = komponente.Name, Komponente = komponente });
                                cmbBunker3.Items.Add(new KomponenteItem { Name = komponente.Name, Komponente = komponente });
                                cmbBunker4.Items.Add(new KomponenteItem { Name = komponente.Name, Komponente = komponente });
                                cmbBunker5.Items.Add(new KomponenteItem { Name = komponente.Name, Komponente = komponente });
                                cmbBunker6.Items.Add(new KomponenteItem { Name = komponente.Name, Komponente = komponente });
                                break;
                            case Valnezo.LocalDatabase.Tables.Komponente.KomponenteArt.Additiv:
                                cmbAdditiv1.Items.Add(new KomponenteItem { Name = komponente.Name, Komponente = komponente });
                                cmbAdditiv2.Items.Add(new KomponenteItem { Name = komponente.Name, Komponente = komponente });
                                cmbAdditiv3.Items.Add(new KomponenteItem { Name = komponente.Name, Komponente = komponente });
                                cmbAdditiv4.Items.Add(new KomponenteItem { Name = komponente.Name, Komponente = komponente });
                                cmbAdditiv5.Items.Add(new KomponenteItem { Name = komponente.Name, Komponente = komponente });
                                break;
                        }
                    }

                    cmbSilo2.Visible = lblSilo2.Visible = cmbSiloCount.SelectedIndex > 0;
                    cmbSilo3.Visible = lblSilo3.Visible = cmbSiloCount.SelectedIndex > 1;
                    cmbSilo4.Visible = lblSilo4.Visible = cmbSiloCount.SelectedIndex > 2;

                    cmbSilo1.SelectedIndex = 0;
                    foreach (KomponenteItem silo in cmbSilo1.Items) if (silo.Komponente?.Id == Settings["silo"].Item1?.Id) cmbSilo1.SelectedItem = silo;
                    cmbSilo2.SelectedIndex = 0;
                    foreach (KomponenteItem silo in cmbSilo2.Items) if (silo.Komponente?.Id == Settings["silo"].Item2?.Id) cmbSilo2.SelectedItem = silo;
                    cmbSilo3.SelectedIndex = 0;
                    foreach (KomponenteItem silo in cmbSilo3.Items) if (silo.Komponente?.Id == Settings["silo"].Item3?.Id) cmbSilo3.SelectedItem = silo;
                    cmbSilo4.SelectedIndex = 0;
                    foreach (KomponenteItem silo in cmbSilo4.Items) if (silo.Komponente?.Id == Settings["silo"].Item4?.Id) cmbSilo4.SelectedItem = silo;

                    cmbBunker2.Visible = lblBunker2.Visible = cmbBunkerCount.SelectedIndex > 0;
                    cmbBunker3.Visible = lblBunker3.Visible = cmbBunkerCount.SelectedIndex > 1;
                    cmbBunker4.Visible = lblBunker4.Visible = cmbBunkerCount.SelectedIndex > 2;
                    cmbBunker5.Visible = lblBunker5.Visible = cmbBunkerCount.SelectedIndex > 3;
                    cmbBunker6.Visible = lblBunker6.Visible = cmbBunkerCount.SelectedIndex > 4;

                    cmbBunker1.SelectedIndex = 0;
                    foreach (KomponenteItem bunker in cmbBunker1.Items) if (bunker.Komponente?.Id == Settings["bunker"].Item1?.Id) cmbBunker1.SelectedItem = bunker;
                    cmbBunker2.SelectedIndex = 0;
                    foreach (KomponenteItem bunker in cmbBunker2.Items) if (bunker.Komponente?.Id == Settings["bunker"].Item2?.Id) cmbBunker2.SelectedItem = bunker;
                    cmbBunker3.SelectedIndex = 0;
                    foreach (KomponenteItem bunker in cmbBunker3.Items) if (bunker.Komponente?.Id == Settings["bunker"].Item3?.Id) cmbBunker3.SelectedItem = bunker;
                    cmbBunker4.SelectedIndex = 0;
                    foreach (KomponenteItem bunker in cmbBunker4.Items) if (bunker.Komponente?.Id == Settings["bunker"].Item4?.Id) cmbBunker4.SelectedItem = bunker;
                    cmbBunker5.SelectedIndex = 0;
                    foreach (KomponenteItem bunker in cmbBunker5.Items) if (bunker.Komponente?.Id == Settings["bunker"].Item5?.Id) cmbBunker5.SelectedItem = bunker;
                    cmbBunker6.SelectedIndex = 0;
                    foreach (KomponenteItem bunker in cmbBunker6.Items) if (bunker.Komponente?.Id == Settings["bunker"].Item6?.Id) cmbBunker6.SelectedItem = bunker;

                    cmbAdditiv1.Visible = lblAdditiv1.Visible = cmbAdditivCount.SelectedIndex > 0;
                    cmbAdditiv2.Visible = lblAdditiv2.Visible = cmbAdditivCount.SelectedIndex > 1;
                    cmbAdditiv3.Visible = lblAdditiv3.Visible = cmbAdditivCount.SelectedIndex > 2;
                    cmbAdditiv4.Visible = lblAdditiv4.Visible = cmbAdditivCount.SelectedIndex > 3;
                    cmbAdditiv5.Visible = lblAdditiv5.Visible = cmbAdditivCount.SelectedIndex > 4;

                    cmbAdditiv1.SelectedIndex = 0;
                    foreach (KomponenteItem additiv in cmbAdditiv1.Items) if (additiv.Komponente?.Id == Settings["additiv"].Item1?.Id) cmbAdditiv1.SelectedItem = additiv;
                    cmbAdditiv2.SelectedIndex = 0;
                    foreach (KomponenteItem additiv in cmbAdditiv2.Items) if (additiv.Komponente?.Id == Settings["additiv"].Item2?.Id) cmbAdditiv2.SelectedItem = additiv;
                    cmbAdditiv3.SelectedIndex = 0;
                    foreach (KomponenteItem additiv in cmbAdditiv3.Items) if (additiv.Komponente?.Id == Settings["additiv"].Item3?.Id) cmbAdditiv3.SelectedItem = additiv;
                    cmbAdditiv4.SelectedIndex = 0;
                    foreach (KomponenteItem additiv in cmbAdditiv4.Items) if (additiv.Komponente?.Id == Settings["additiv"].Item4?.Id) cmbAdditiv4.SelectedItem = additiv;
                    cmbAdditiv5.SelectedIndex = 0;
                    foreach (KomponenteItem additiv in cmbAdditiv5.Items) if (additiv.Komponente?.Id == Settings["additiv"].Item5?.Id) cmbAdditiv5.SelectedItem = additiv;
                }
            };

            Activated += delegate
            {
                Program.MainForm.ActiveForm = this;
            };
            Deactivate += delegate
            {
                if (Program.MainForm.ActiveForm == this) Program.MainForm.ActiveForm = null;
            };

            btnSave.Click += Speichern;
            btnCancel.Click += (o, e) => { this.Close(); };

            FormClosed += delegate { Program.MainForm.CurrentAnlagenKonfigurationForm = null; };

            cmbSiloCount.SelectedIndexChanged += CheckConfig;
            cmbBunkerCount.SelectedIndexChanged += CheckConfig;
            cmbAdditivCount.SelectedIndexChanged += CheckConfig;

            btnSave.Enabled = Program.CurrentUserGroup.AnlagenkonfigurationSchreiben;
        }

        void CheckConfig(object sender, EventArgs e)
        {
            cmbSilo2.Visible = lblSilo2.Visible = cmbSiloCount.SelectedIndex > 0;
            cmbSilo3.Visible = lblSilo3.Visible = cmbSiloCount.SelectedIndex > 1;
            cmbSilo4.Visible = lblSilo4.Visible = cmbSiloCount.SelectedIndex > 2;

            cmbBunker2.Visible = lblBunker2.Visible = cmbBunkerCount.SelectedIndex > 0;
            cmbBunker3.Visible = lblBunker3.Visible = cmbBunkerCount.SelectedIndex > 1;
            cmbBunker4.Visible = lblBunker4.Visible = cmbBunkerCount.SelectedIndex > 2;
            cmbBunker5.Visible = lblBunker5.Visible = cmbBunkerCount.SelectedIndex > 3;
            cmbBunker6.Visible = lblBunker6.Visible = cmbBunkerCount.SelectedIndex > 4;

            cmbAdditiv1.Visible = lblAdditiv1.Visible = cmbAdditivCount.SelectedIndex > 0;
            cmbAdditiv2.Visible = lblAdditiv2.Visible = cmbAdditivCount.SelectedIndex > 1;
            cmbAdditiv3.Visible = lblAdditiv3.Visible = cmbAdditivCount.SelectedIndex > 2;
            cmbAdditiv4.Visible = lblAdditiv4.Visible = cmbAdditivCount.SelectedIndex > 3;
            cmbAdditiv5.Visible = lblAdditiv5.Visible = cmbAdditivCount.SelectedIndex > 4;
        }

        void Speichern(Object sender, EventArgs e)
        {
            Settings["silo"].Count = (UInt32)(cmbSiloCount.SelectedIndex + 1);
            Settings["bunker"].Count = (UInt32)(cmbBunkerCount.SelectedIndex + 1);
            Settings["additiv"].Count = (UInt32)cmbAdditivCount.SelectedIndex;

            Settings["silo"].Item1 = ((KomponenteItem)cmbSilo1.SelectedItem).Komponente;
            Settings["silo"].Item2 = ((KomponenteItem)cmbSilo2.SelectedItem).Komponente;
            Settings["silo"].Item3 = ((KomponenteItem)cmbSilo3.SelectedItem).Komponente;
            Settings["silo"].Item4 = ((KomponenteItem)cmbSilo4.SelectedItem).Komponente;

            Settings["bunker"].Item1 = ((KomponenteItem)cmbBunker1.SelectedItem).Komponente;
            Settings["bunker"].Item2 = ((KomponenteItem)cmbBunker2.SelectedItem).Komponente;
            Settings["bunker"].Item3 = ((KomponenteItem)cmbBunker3.SelectedItem).Komponente;
            Settings["bunker"].Item4 = ((KomponenteItem)cmbBunker4.SelectedItem).Komponente;
            Settings["bunker"].Item5 = ((KomponenteItem)cmbBunker5.SelectedItem).Komponente;
            Settings["bunker"].Item6 = ((KomponenteItem)cmbBunker6.SelectedItem).Komponente;

            Settings["additiv"].Item1 = ((KomponenteItem)cmbAdditiv1.SelectedItem).Komponente;
            Settings["additiv"].Item2 = ((KomponenteItem)cmbAdditiv2.SelectedItem).Komponente;
            Settings["additiv"].Item3 = ((KomponenteItem)cmbAdditiv3.SelectedItem).Komponente;
            Settings["additiv"].Item4 = ((KomponenteItem)cmbAdditiv4.SelectedItem).Komponente;
            Settings["additiv"].Item5 = ((KomponenteItem)cmbAdditiv5.SelectedItem).Komponente;
            Anlagenkonfiguration.Values = Settings;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Program.MainForm.OpenHelpForm("Kassensoftware/Administrationsbereich/Rezepturen/Anlagen-Konfiguration.html");
        }

        #region 
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnlagenKonfigurationForm));
            this.lblCustomer = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.cmbSiloCount = new System.Windows.Forms.ComboBox();
            this.cmbBunkerCount = new System.Windows.Forms.ComboBox();
            this.cmbAdditivCount = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.lblSilo1 = new System.Windows.Forms.Label();
            this.cmbSilo1 = new System.Windows.Forms.ComboBox();
            this.cmbSilo2 = new System.Windows.Forms.ComboBox();
            this.cmbSilo3 = new System.Windows.Forms.ComboBox();
            this.cmbSilo4 = new System.Windows.Forms.ComboBox();
            this.lblSilo2 = new System.Windows.Forms.Label();
            this.lblSilo3 = new System.Windows.Forms.Label();
            this.lblSilo4 = new System.Windows.Forms.Label();
            this.lblBunker1 = new System.Windows.Forms.Label();
            this.cmbBunker1 = new System.Windows.Forms.ComboBox();
            this.lblBunker2 = new System.Windows.Forms.Label();
            this.cmbBunker2 = new System.Windows.Forms.ComboBox();
            this.lblBunker3 = new System.Windows.Forms.Label();
            this.cmbBunker3 = new System.Windows.Forms.ComboBox();
            this.lblBunker4 = new System.Windows.Forms.Label();
            this.cmbBunker4 = new System.Windows.Forms.ComboBox();
            this.lblBunker5 = new System.Windows.Forms.Label();
            this.cmbBunker5 = new System.Windows.Forms.ComboBox();
            this.lblBunker6 = new System.Windows.Forms.Label();
            this.cmbBunker6 = new System.Windows.Forms.ComboBox();
            this.label15 = new System.Windows.Forms.Label();
            this.lblAdditiv1 = new System.Windows.Forms.Label();
            this.cmbAdditiv1 = new System.Windows.Forms.ComboBox();
            this.lblAdditiv2 = new System.Windows.Forms.Label();
            this.cmbAdditiv2 = new System.Windows.Forms.ComboBox();
            this.lblAdditiv3 = new System.Windows.Forms.Label();
            this.cmbAdditiv3 = new System.Windows.Forms.ComboBox();
            this.lblAdditiv4 = new System.Windows.Forms.Label();
            this.cmbAdditiv4 = new System.Windows.Forms.ComboBox();
            this.lblAdditiv5 = new System.Windows.Forms.Label();
            this.cmbAdditiv5 = new System.Windows.Forms.ComboBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblCustomer
            // 
            resources.ApplyResources(this.lblCustomer, "lblCustomer");
            this.lblCustomer.Name = "lblCustomer";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // cmbSiloCount
            // 
            resources.ApplyResources(this.cmbSiloCount, "cmbSiloCount");
            this.cmbSiloCount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSiloCount.FormattingEnabled = true;
            this.cmbSiloCount.Items.AddRange(new object[] {
            resources.GetString("cmbSiloCount.Items"),
            resources.GetString("cmbSiloCount.Items1"),
            resources.GetString("cmbSiloCount.Items2"),
            resources.GetString("cmbSiloCount.Items3")});
            this.cmbSiloCount.Name = "cmbSiloCount";
            // 
            // cmbBunkerCount
            // 
            resources.ApplyResources(this.cmbBunkerCount, "cmbBunkerCount");
            this.cmbBunkerCount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBunkerCount.FormattingEnabled = true;
            this.cmbBunkerCount.Items.AddRange(new object[] {
            resources.GetString("cmbBunkerCount.Items"),
            resources.GetString("cmbBunkerCount.Items1"),
            resources.GetString("cmbBunkerCount.Items2"),
            resources.GetString("cmbBunkerCount.Items3"),
            resources.GetString("cmbBunkerCount.Items4"),
            resources.GetString("cmbBunkerCount.Items5")});
            this.cmbBunkerCount.Name = "cmbBunkerCount";
            // 
            // cmbAdditivCount
            // 
            resources.ApplyResources(this.cmbAdditivCount, "cmbAdditivCount");
            this.cmbAdditivCount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAdditivCount.FormattingEnabled = true;
            this.cmbAdditivCount.Items.AddRange(new object[] {
            resources.GetString("cmbAdditivCount.Items"),
            resources.GetString("cmbAdditivCount.Items1"),
            resources.GetString("cmbAdditivCount.Items2"),
            resources.GetString("cmbAdditivCount.Items3"),
            resources.GetString("cmbAdditivCount.Items4"),
            resources.GetString("cmbAdditivCount.Items5")});
            this.cmbAdditivCount.Name = "cmbAdditivCount";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // lblSilo1
            // 
            resources.ApplyResources(this.lblSilo1, "lblSilo1");
            this.lblSilo1.Name = "lblSilo1";
            // 
            // cmbSilo1
            // 
            resources.ApplyResources(this.cmbSilo1, "cmbSilo1");
            this.cmbSilo1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSilo1.FormattingEnabled = true;
            this.cmbSilo1.Items.AddRange(new object[] {
            resources.GetString("cmbSilo1.Items")});
            this.cmbSilo1.Name = "cmbSilo1";
            // 
            // cmbSilo2
            // 
            resources.ApplyResources(this.cmbSilo2, "cmbSilo2");
            this.cmbSilo2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSilo2.FormattingEnabled = true;
            this.cmbSilo2.Items.AddRange(new object[] {
            resources.GetString("cmbSilo2.Items")});
            this.cmbSilo2.Name = "cmbSilo2";
            // 
            // cmbSilo3
            // 
            resources.ApplyResources(this.cmbSilo3, "cmbSilo3");
            this.cmbSilo3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSilo3.FormattingEnabled = true;
            this.cmbSilo3.Items.AddRange(new object[] {
            resources.GetString("cmbSilo3.Items")});
            this.cmbSilo3.Name = "cmbSilo3";
            // 
            // cmbSilo4
            // 
            resources.ApplyResources(this.cmbSilo4, "cmbSilo4");
            this.cmbSilo4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSilo4.FormattingEnabled = true;
            this.cmbSilo4.Items.AddRange(new object[] {
            resources.GetString("cmbSilo4.Items")});
            this.cmbSilo4.Name = "cmbSilo4";
            // 
            // lblSilo2
            // 
            resources.ApplyResources(this.lblSilo2, "lblSilo2");
            this.lblSilo2.Name = "lblSilo2";
            // 
            // lblSilo3
            // 
            resources.ApplyResources(this.lblSilo3, "lblSilo3");
            this.lblSilo3.Name = "lblSilo3";
            // 
            // lblSilo4
            // 
            resources.ApplyResources(this.lblSilo4, "lblSilo4");
            this.lblSilo4.Name = "lblSilo4";
            // 
            // lblBunker1
            // 
            resources.ApplyResources(this.lblBunker1, "lblBunker1");
            this.lblBunker1.Name = "lblBunker1";
            // 
            // cmbBunker1
            // 
            resources.ApplyResources(this.cmbBunker1, "cmbBunker1");
            this.cmbBunker1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBunker1.FormattingEnabled = true;
            this.cmbBunker1.Items.AddRange(new object[] {
            resources.GetString("cmbBunker1.Items")});
            this.cmbBunker1.Name = "cmbBunker1";
            // 
            // lblBunker2
            // 
            resources.ApplyResources(this.lblBunker2, "lblBunker2");
            this.lblBunker2.Name = "lblBunker2";
            // 
            // cmbBunker2
            // 
            resources.ApplyResources(this.cmbBunker2, "cmbBunker2");
            this.cmbBunker2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBunker2.FormattingEnabled = true;
            this.cmbBunker2.Items.AddRange(new object[] {
            resources.GetString("cmbBunker2.Items")});
            this.cmbBunker2.Name = "cmbBunker2";
            // 
            // lblBunker3
            // 
            resources.ApplyResources(this.lblBunker3, "lblBunker3");
            this.lblBunker3.Name = "lblBunker3";
            // 
            // cmbBunker3
            // 
            resources.ApplyResources(this.cmbBunker3, "cmbBunker3");
            this.cmbBunker3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBunker3.FormattingEnabled = true;
            this.cmbBunker3.Items.AddRange(new object[] {
            resources.GetString("cmbBunker3.Items")});
            this.cmbBunker3.Name = "cmbBunker3";
            // 
            // lblBunker4
            // 
            resources.ApplyResources(this.lblBunker4, "lblBunker4");
            this.lblBunker4.Name = "lblBunker4";
            // 
            // cmbBunker4
            // 
            resources.ApplyResources(this.cmbBunker4, "cmbBunker4");
            this.cmbBunker4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBunker4.FormattingEnabled = true;
            this.cmbBunker4.Items.AddRange(new object[] {
            resources.GetString("cmbBunker4.Items")});
            this.cmbBunker4.Name = "cmbBunker4";
            // 
            // lblBunker5
            // 
            resources.ApplyResources(this.lblBunker5, "lblBunker5");
            this.lblBunker5.Name = "lblBunker5";
            // 
            // cmbBunker5
            // 
            resources.ApplyResources(this.cmbBunker5, "cmbBunker5");
            this.cmbBunker5.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBunker5.FormattingEnabled = true;
            this.cmbBunker5.Items.AddRange(new object[] {
            resources.GetString("cmbBunker5.Items")});
            this.cmbBunker5.Name = "cmbBunker5";
            // 
            // lblBunker6
            // 
            resources.ApplyResources(this.lblBunker6, "lblBunker6");
            this.lblBunker6.Name = "lblBunker6";
            // 
            // cmbBunker6
            // 
            resources.ApplyResources(this.cmbBunker6, "cmbBunker6");
            this.cmbBunker6.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBunker6.FormattingEnabled = true;
            this.cmbBunker6.Items.AddRange(new object[] {
            resources.GetString("cmbBunker6.Items")});
            this.cmbBunker6.Name = "cmbBunker6";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // lblAdditiv1
            // 
            resources.ApplyResources(this.lblAdditiv1, "lblAdditiv1");
            this.lblAdditiv1.Name = "lblAdditiv1";
            // 
            // cmbAdditiv1
            // 
            resources.ApplyResources(this.cmbAdditiv1, "cmbAdditiv1");
            this.cmbAdditiv1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAdditiv1.FormattingEnabled = true;
            this.cmbAdditiv1.Items.AddRange(new object[] {
            resources.GetString("cmbAdditiv1.Items")});
            this.cmbAdditiv1.Name = "cmbAdditiv1";
            // 
            // lblAdditiv2
            // 
            resources.ApplyResources(this.lblAdditiv2, "lblAdditiv2");
            this.lblAdditiv2.Name = "lblAdditiv2";
            // 
            // cmbAdditiv2
            // 
            resources.ApplyResources(this.cmbAdditiv2, "cmbAdditiv2");
            this.cmbAdditiv2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAdditiv2.FormattingEnabled = true;
            this.cmbAdditiv2.Items.AddRange(new object[] {
            resources.GetString("cmbAdditiv2.Items")});
            this.cmbAdditiv2.Name = "cmbAdditiv2";
            // 
            // lblAdditiv3
            // 
            resources.ApplyResources(this.lblAdditiv3, "lblAdditiv3");
            this.lblAdditiv3.Name = "lblAdditiv3";
            // 
            // cmbAdditiv3
            // 
            resources.ApplyResources(this.cmbAdditiv3, "cmbAdditiv3");
            this.cmbAdditiv3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAdditiv3.FormattingEnabled = true;
            this.cmbAdditiv3.Items.AddRange(new object[] {
            resources.GetString("cmbAdditiv3.Items")});
            this.cmbAdditiv3.Name = "cmbAdditiv3";
            // 
            // lblAdditiv4
            // 
            resources.ApplyResources(this.lblAdditiv4, "lblAdditiv4");
            this.lblAdditiv4.Name = "lblAdditiv4";
            // 
            // cmbAdditiv4
            // 
            resources.ApplyResources(this.cmbAdditiv4, "cmbAdditiv4");
            this.cmbAdditiv4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAdditiv4.FormattingEnabled = true;
            this.cmbAdditiv4.Items.AddRange(new object[] {
            resources.GetString("cmbAdditiv4.Items")});
            this.cmbAdditiv4.Name = "cmbAdditiv4";
            // 
            // lblAdditiv5
            // 
            resources.ApplyResources(this.lblAdditiv5, "lblAdditiv5");
            this.lblAdditiv5.Name = "lblAdditiv5";
            // 
            // cmbAdditiv5
            // 
            resources.ApplyResources(this.cmbAdditiv5, "cmbAdditiv5");
            this.cmbAdditiv5.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAdditiv5.FormattingEnabled = true;
            this.cmbAdditiv5.Items.AddRange(new object[] {
            resources.GetString("cmbAdditiv5.Items")});
            this.cmbAdditiv5.Name = "cmbAdditiv5";
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // AnlagenKonfigurationForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.button1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.lblAdditiv5);
            this.Controls.Add(this.cmbAdditiv5);
            this.Controls.Add(this.lblAdditiv4);
            this.Controls.Add(this.cmbAdditiv4);
            this.Controls.Add(this.lblAdditiv3);
            this.Controls.Add(this.cmbAdditiv3);
            this.Controls.Add(this.lblAdditiv2);
            this.Controls.Add(this.cmbAdditiv2);
            this.Controls.Add(this.lblAdditiv1);
            this.Controls.Add(this.cmbAdditiv1);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.lblBunker6);
            this.Controls.Add(this.cmbBunker6);
            this.Controls.Add(this.lblBunker5);
            this.Controls.Add(this.cmbBunker5);
            this.Controls.Add(this.lblBunker4);
            this.Controls.Add(this.cmbBunker4);
            this.Controls.Add(this.lblBunker3);
            this.Controls.Add(this.cmbBunker3);
            this.Controls.Add(this.lblBunker2);
            this.Controls.Add(this.cmbBunker2);
            this.Controls.Add(this.lblBunker1);
            this.Controls.Add(this.cmbBunker1);
            this.Controls.Add(this.lblSilo4);
            this.Controls.Add(this.lblSilo3);
            this.Controls.Add(this.lblSilo2);
            this.Controls.Add(this.cmbSilo4);
            this.Controls.Add(this.cmbSilo3);
            this.Controls.Add(this.cmbSilo2);
            this.Controls.Add(this.cmbSilo1);
            this.Controls.Add(this.lblSilo1);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cmbAdditivCount);
            this.Controls.Add(this.cmbBunkerCount);
            this.Controls.Add(this.cmbSiloCount);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblCustomer);
            this.Name = "AnlagenKonfigurationForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #endregion
        private Label lblCustomer;
        private Label label1;
        private Label label2;
        private Label label3;
        private ComboBox cmbSiloCount;
        private ComboBox cmbBunkerCount;
        private ComboBox cmbAdditivCount;
        private Label label4;
        private Label lblSilo1;
        private ComboBox cmbSilo1;
        private ComboBox cmbSilo2;
        private ComboBox cmbSilo3;
        private ComboBox cmbSilo4;
        private Label lblSilo2;
        private Label lblSilo3;
        private Label lblSilo4;
        private Label lblBunker1;
        private ComboBox cmbBunker1;
        private Label lblBunker2;
        private ComboBox cmbBunker2;
        private Label lblBunker3;
        private ComboBox cmbBunker3;
        private Label lblBunker4;
        private ComboBox cmbBunker4;
        private Label lblBunker5;
        private ComboBox cmbBunker5;
        private Label lblBunker6;
        private ComboBox cmbBunker6;
        private Label label15;
        private Label lblAdditiv1;
        private ComboBox cmbAdditiv1;
        private Label lblAdditiv2;
        private ComboBox cmbAdditiv2;
        private Label lblAdditiv3;
        private ComboBox cmbAdditiv3;
        private Label lblAdditiv4;
        private ComboBox cmbAdditiv4;
        private Label lblAdditiv5;
        private ComboBox cmbAdditiv5;
        private Button btnSave;
        private Button btnCancel;
        private Button button1;
    }
}
