namespace Valnezo.Controls
{
    using System;
    using Valnezo.LocalDatabase.Tables;

    partial class ProductButton2
    {
        private Valnezo.LocalDatabase.Tables.Artikel produkt2;

        public Valnezo.LocalDatabase.Tables.Artikel Produkt2
        {
            get => produkt2;

            set
            {
                if (value == null) return;
                produkt2 = value;

                this.isMixable = true;

                int version = Configuration.Terminal.qrcodeVersion;
                if (Configuration.Core.version3) version = 3;

                if (version > 2 && value.Beton != null && value.Beton != Guid.Empty)
                {
                    this.isMixable = false;
                    this.lblName.Text = "[Falsche Rezeptver.] " + value.Name;
                }

                if (version < 3 && value.ExtendedBeton != null && value.ExtendedBeton != Guid.Empty)
                {
                    this.isMixable = false;
                    this.lblName.Text = "[Falsche Rezeptver.] " + value.Name;
                }

                if (version < 3 && value.Beton != null && value.Beton != Guid.Empty && Beton.NachId(value.Beton.Value) == null)
                {
                    this.isMixable = false;
                    this.lblName.Text = "[Fehlende Rezeptur] " + value.Name;
                }

                if (version > 2 && value.ExtendedBeton != null && value.ExtendedBeton != Guid.Empty)
                {
                    var ex = ExtendedBeton.NachId(value.ExtendedBeton.Value);
                    if (ex == null)
                    {
                        this.isMixable = false;
                        this.lblName.Text = "[Fehlende Rezeptur] " + value.Name;
                    }
                    else
                    {
                        string status = ex.Status;
                        if (status != "ok")
                        {
                            this.isMixable = false;
                            this.lblName.Text = "[" + status + "] " + value.Name;
                        }
                    }
                }


                if (isMixable)
                {
                    this.lblName.Text = value.Name;
                }

                this.lblNumber.Text = value.PLU;
                this.lblPrice.Text = string.Format("{0:N2}", value.Price);
                if(value.Image != null)
                {
                    pictureBox1.Image = value.Image;
                }
            }
        }

        private int leftBorderWidth = 12;
        private int topBorderWidth = 12;
        private int bottomBorderWidth = 12;
        private int rightBorderWidth = 12;

        private UIColorStyle colorStyle = UIColorStyle.LightGrey;
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(UIColorStyle.LightGrey)]
        [System.ComponentModel.Description("The color sheme")]
        public UIColorStyle ColorStyle
        {
            get
            {
                return colorStyle;
            }
            set
            {
                colorStyle = value;
                this.Invalidate();
            }
        }

        public bool isMixable = true;
        private bool hideImage = false;
        public bool HideImage
        {
            get => hideImage;
            set
            {
                hideImage = value;
                if (hideImage)
                {
                    this.pictureBox1.Visible = false;
                    this.lblNumber.Location = new System.Drawing.Point(7, 12);
                    this.lblPrice.Location = new System.Drawing.Point(150, 12);
                    this.lblName.Location = new System.Drawing.Point(8, 58);
                    this.lblName.AutoSize = false;
                    this.lblName.Size = new System.Drawing.Size(301, this.Height - 58 - 12);
                }
                else
                {
                    this.pictureBox1.Visible = true;
                    this.pictureBox1.Visible = true;
                    this.pictureBox1.Refresh();
                    this.lblNumber.Location = new System.Drawing.Point(7, this.Height - 24 - 48);
                    this.lblPrice.Location = new System.Drawing.Point(150, this.Height - 24 - 48);
                    this.lblName.Location = new System.Drawing.Point(8, this.Height - 12 - 24);
                    this.lblName.AutoSize = false;
                    this.lblName.Size = new System.Drawing.Size(122, 24);
                }
            }
        }
    }
}
