/*
 * Runs the concrete quantity screen of the till. The customer enters a volume, picks a water
 * level, and chooses how the mix is delivered: one continuous mix, a variable amount, or a manual
 * split into portions. Init must run once before Activate, because it attaches every button
 * handler with +=; a second call would make each click fire twice. The volume box and the water
 * buttons keep the fields value and Water current and refresh the total-weight label. Each
 * delivery-mode button first passes CheckValue, which clamps the volume and sets the allowed
 * portion range. The flow then ends in the retarder choice, or goes straight to SelectPortion when
 * CurrentBeton is null.
 */
using Valnezo;
using Valnezo.Controls;
using Valnezo.Log;
using System;
using System.Drawing;
using System.Windows.Forms;
using Log = Valnezo.Log;
using LocalDatabase = Valnezo.LocalDatabase;

namespace BRANELOR.Kasse.Forms
{
    public partial class NewMainForm
    {
        internal partial class betonmengenwahl
        {
            /// <summary>
            /// Stores the owning form and attaches every handler on the concrete quantity tab. The
            /// handlers share the fields value, Water, curPortionen, minPortionen, maxPortionen,
            /// atOnce and variabel, and each handler reads the values that earlier clicks left in
            /// them.
            /// </summary>
            internal void Init(NewMainForm parent)
            {
                // Every later handler and method reaches the form's controls through Parent, so it
                // must be set before any handler can fire.
                this.Parent = parent;

				// The logo is decoded from the base64 text in the print configuration.
				this.Parent.BetonmengenwahlLogo.Image = Global.FromBase64String(Valnezo.Configuration.Print.logo);

				// Cancel leaves the screen without keeping any of the entered values and returns
				// to the previous product view.
				this.Parent.BetonmengenwahlAbbruch.Click += (sender, args) =>
				{
					Log.Manager.Add("Beton-Mengenwahl", "Abbruch geklickt", Log.Type.Core);
					// Kiosk terminals go back to the product search, and all others go back to the
					// product selection.
					if (Configuration.Terminal.kioskMode)
						this.Parent.Produktsuche.Activate();
					else
						this.Parent.Produktauswahl.Activate();
				};

                // All eleven keypad buttons share one handler, which tells them apart by sender.
                this.Parent.BetonmengenwahlNumPad00.Click += this.ButtonPress;
                this.Parent.BetonmengenwahlNumPad0.Click += this.ButtonPress;
                this.Parent.BetonmengenwahlNumPad1.Click += this.ButtonPress;
                this.Parent.BetonmengenwahlNumPad2.Click += this.ButtonPress;
                this.Parent.BetonmengenwahlNumPad3.Click += this.ButtonPress;
                this.Parent.BetonmengenwahlNumPad4.Click += this.ButtonPress;
                this.Parent.BetonmengenwahlNumPad5.Click += this.ButtonPress;
                this.Parent.BetonmengenwahlNumPad6.Click += this.ButtonPress;
                this.Parent.BetonmengenwahlNumPad7.Click += this.ButtonPress;
                this.Parent.BetonmengenwahlNumPad8.Click += this.ButtonPress;
                this.Parent.BetonmengenwahlNumPad9.Click += this.ButtonPress;

                // Each water button passes its size code to SetWasser, which maps the code to a
                // water offset and refreshes the weight.
                this.Parent.BetonmengenwahlWasserXS.Click += (_sender, _e) =>
                {
                    this.SetWasser("XS");
                };

                this.Parent.BetonmengenwahlWasserS.Click += (_sender, _e) =>
                {
                    this.SetWasser("S");
                };

                this.Parent.BetonmengenwahlWasserM.Click += (_sender, _e) =>
                {
                    this.SetWasser("M");
                };

                this.Parent.BetonmengenwahlWasserL.Click += (_sender, _e) =>
                {
                    this.SetWasser("L");
                };

                this.Parent.BetonmengenwahlWasserXL.Click += (_sender, _e) =>
                {
                    this.SetWasser("XL");
                };

                // Both retarder buttons hand the current delivery mode (atOnce, variabel) and the
                // retarder choice to SelectPortion, so those flags must already be set by the mode
                // button that led here.
                this.Parent.BetonmengenwahlVerzögererNein.Click += (_sender, _e) =>
                {
                    this.SelectPortion(this.atOnce, this.variabel, false);
                    Manager.Add("Beton-Mengenwahl", "Verzögerer Nein geklickt", Log.Type.Core);
                };

                this.Parent.BetonmengenwahlVerzögererJa.Click += (_sender, _e) =>
                {
                    this.SelectPortion(this.atOnce, this.variabel, true);
                    Manager.Add("Beton-Mengenwahl", "Verzögerer Ja geklickt", Log.Type.Core);
                };

                // Continuous mix: the whole volume is delivered in one run, using the smallest
                // portion count CheckValue allows.
                this.Parent.BetonmengenwahlEinePortion.Click += (_sender, _e) =>
                {
                    Manager.Add("Beton-Mengenwahl", "Kontinuierliche Mischung geklickt", Log.Type.Core);
                    // When CheckValue clamps the volume it shows the warning and the handler stops
                    // here, so the customer sees the corrected amount and must click again.
                    if (this.CheckValue() == false)
                        return;
                    // minPortionen is ceil(value / maximum portion), so this is the fewest
                    // portions the model can deliver for this volume.
                    this.curPortionen = this.minPortionen;
                    this.atOnce = true;

                    // Hides every input control (volume, keypad, mode buttons, water buttons and
                    // portion stepper) so that only the retarder question remains.
                    this.Parent.BetonmengenwahlText.Visible = false;
                    this.Parent.BetonmengenwahlMengeWarning.Visible = false;
                    this.Parent.BetonmengenwahlWeightLabel.Visible = false;

                    this.Parent.BetonmengenwahlEinePortion.Visible = false;

                    this.Parent.BetonmengenwahlNumPad00.Visible = false;
                    this.Parent.BetonmengenwahlNumPad0.Visible = false;
                    this.Parent.BetonmengenwahlNumPad1.Visible = false;
                    this.Parent.BetonmengenwahlNumPad2.Visible = false;
                    this.Parent.BetonmengenwahlNumPad3.Visible = false;
                    this.Parent.BetonmengenwahlNumPad4.Visible = false;
                    this.Parent.BetonmengenwahlNumPad5.Visible = false;
                    this.Parent.BetonmengenwahlNumPad6.Visible = false;
                    this.Parent.BetonmengenwahlNumPad7.Visible = false;
                    this.Parent.BetonmengenwahlNumPad8.Visible = false;
                    this.Parent.BetonmengenwahlNumPad9.Visible = false;

                    this.Parent.BetonmengenwahlPortionswahl.Visible = false;
                    this.Parent.BetonmengenwahlVariabel.Visible = false;

                    this.Parent.BetonmengenwahlWasserXS.Visible = false;
                    this.Parent.BetonmengenwahlWasserS.Visible = false;
                    this.Parent.BetonmengenwahlWasserM.Visible = false;
                    this.Parent.BetonmengenwahlWasserL.Visible = false;
                    this.Parent.BetonmengenwahlWasserXL.Visible = false;

                    this.Parent.BetonmengenwahlLess.Visible = false;
                    this.Parent.BetonmengenwahlMore.Visible = false;
                    this.Parent.BetonmengenwahlPortionen.Visible = false;
                    this.Parent.BetonmengenwahlPortionenLabel.Visible = false;
                    this.Parent.BetonmengenwahlPortionenLabelGröße.Visible = false;
                    this.Parent.BetonmengenwahlPortionenBestätigen.Visible = false;

                    // The retarder question appears only for a plain concrete product; when
                    // CurrentBeton is null the flow goes straight to SelectPortion with no
                    // retarder.
                    if (this.Parent.CurrentBeton != null)
                    {
                        this.Parent.BetonmengenwahlVerzögererJa.Visible = true;
                        this.Parent.BetonmengenwahlVerzögererNein.Visible = true;
                        this.Parent.BetonmengenwahlVerzögererLabel.Visible = true;
                        // Retarder price: in "kg" mode it is VerzögererWeight × volume ×
                        // priceAdditiv, otherwise volume × priceAdditiv. For example, with volume
                        // 2 and priceAdditiv 3 it is 6, and in "kg" mode with VerzögererWeight 4
                        // it is 24.
                        decimal addi = Configuration.Terminal.priceTypeAdditiv == "kg" ? (this.Parent.CurrentBeton.VerzögererWeight * (decimal)value) * Configuration.Terminal.priceAdditiv : (decimal)value * Configuration.Terminal.priceAdditiv;
                        this.Parent.BetonmengenwahlVerzögererJa.Text = string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Betonmengenwahl_AdditiveLabel, addi);
                    }
                    else
                    {
                        // With no CurrentBeton the retarder question is skipped and false is
                        // passed for the retarder.
                        this.SelectPortion(this.atOnce, this.variabel, false);
                    }
                };

                // Variable amount: sets the portion count to 1 and sets the variabel flag, then
                // follows the same hide-and-ask path as the continuous mix.
                this.Parent.BetonmengenwahlVariabel.Click += (_sender, _e) =>
                {
                    Manager.Add("Beton-Mengenwahl", "Variable Abgabemenge geklickt", Log.Type.Core);
                    if (this.CheckValue() == false)
                        return;
                    // This count is 1 whatever minPortionen CheckValue computed.
                    this.curPortionen = 1;
                    this.variabel = true;

                    this.Parent.BetonmengenwahlText.Visible = false;
                    this.Parent.BetonmengenwahlMengeWarning.Visible = false;
                    this.Parent.BetonmengenwahlWeightLabel.Visible = false;

                    this.Parent.BetonmengenwahlEinePortion.Visible = false;

                    this.Parent.BetonmengenwahlNumPad00.Visible = false;
                    this.Parent.BetonmengenwahlNumPad0.Visible = false;
                    this.Parent.BetonmengenwahlNumPad1.Visible = false;
                    this.Parent.BetonmengenwahlNumPad2.Visible = false;
                    this.Parent.BetonmengenwahlNumPad3.Visible = false;
                    this.Parent.BetonmengenwahlNumPad4.Visible = false;
                    this.Parent.BetonmengenwahlNumPad5.Visible = false;
                    this.Parent.BetonmengenwahlNumPad6.Visible = false;
                    this.Parent.BetonmengenwahlNumPad7.Visible = false;
                    this.Parent.BetonmengenwahlNumPad8.Visible = false;
                    this.Parent.BetonmengenwahlNumPad9.Visible = false;

                    this.Parent.BetonmengenwahlPortionswahl.Visible = false;
                    this.Parent.BetonmengenwahlVariabel.Visible = false;

                    this.Parent.BetonmengenwahlWasserXS.Visible = false;
                    this.Parent.BetonmengenwahlWasserS.Visible = false;
                    this.Parent.BetonmengenwahlWasserM.Visible = false;
                    this.Parent.BetonmengenwahlWasserL.Visible = false;
                    this.Parent.BetonmengenwahlWasserXL.Visible = false;

                    this.Parent.BetonmengenwahlLess.Visible = false;
                    this.Parent.BetonmengenwahlMore.Visible = false;
                    this.Parent.BetonmengenwahlPortionen.Visible = false;
                    this.Parent.BetonmengenwahlPortionenLabel.Visible = false;
                    this.Parent.BetonmengenwahlPortionenLabelGröße.Visible = false;
                    this.Parent.BetonmengenwahlPortionenBestätigen.Visible = false;

                    if (this.Parent.CurrentBeton != null)
                    {
                        this.Parent.BetonmengenwahlVerzögererJa.Visible = true;
                        this.Parent.BetonmengenwahlVerzögererNein.Visible = true;
                        this.Parent.BetonmengenwahlVerzögererLabel.Visible = true;
                        decimal addi = Configuration.Terminal.priceTypeAdditiv == "kg" ? (this.Parent.CurrentBeton.VerzögererWeight * (decimal)value) * Configuration.Terminal.priceAdditiv : (decimal)value * Configuration.Terminal.priceAdditiv;
                        this.Parent.BetonmengenwahlVerzögererJa.Text = string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Betonmengenwahl_AdditiveLabel, addi);
                    }
                    else
                    {
                        this.SelectPortion(this.atOnce, this.variabel, false);
                    }
                };

                // Manual split: hides the inputs and shows the Less/More stepper, the portion
                // count and the per-portion size label. Nothing is committed until Bestätigen is
                // clicked.
                this.Parent.BetonmengenwahlPortionswahl.Click += (_sender, _e) =>
                {
                    Manager.Add("Beton-Mengenwahl", "Manuelle Portionswahl geklickt", Log.Type.Core);
                    if (this.CheckValue() == false)
                        return;

                    this.Parent.BetonmengenwahlText.Visible = false;
                    this.Parent.BetonmengenwahlMengeWarning.Visible = false;
                    this.Parent.BetonmengenwahlWeightLabel.Visible = false;

                    this.Parent.BetonmengenwahlEinePortion.Visible = false;

                    this.Parent.BetonmengenwahlNumPad00.Visible = false;
                    this.Parent.BetonmengenwahlNumPad0.Visible = false;
                    this.Parent.BetonmengenwahlNumPad1.Visible = false;
                    this.Parent.BetonmengenwahlNumPad2.Visible = false;
                    this.Parent.BetonmengenwahlNumPad3.Visible = false;
                    this.Parent.BetonmengenwahlNumPad4.Visible = false;
                    this.Parent.BetonmengenwahlNumPad5.Visible = false;
                    this.Parent.BetonmengenwahlNumPad6.Visible = false;
                    this.Parent.BetonmengenwahlNumPad7.Visible = false;
                    this.Parent.BetonmengenwahlNumPad8.Visible = false;
                    this.Parent.BetonmengenwahlNumPad9.Visible = false;

                    this.Parent.BetonmengenwahlPortionswahl.Visible = false;
                    this.Parent.BetonmengenwahlVariabel.Visible = false;

                    this.Parent.BetonmengenwahlWasserXS.Visible = false;
                    this.Parent.BetonmengenwahlWasserS.Visible = false;
                    this.Parent.BetonmengenwahlWasserM.Visible = false;
                    this.Parent.BetonmengenwahlWasserL.Visible = false;
                    this.Parent.BetonmengenwahlWasserXL.Visible = false;

                    // The stepper controls stay hidden on every other path and are only shown
                    // here.
                    this.Parent.BetonmengenwahlLess.Visible = true;
                    this.Parent.BetonmengenwahlMore.Visible = true;
                    this.Parent.BetonmengenwahlPortionen.Visible = true;
                    this.Parent.BetonmengenwahlPortionenLabel.Visible = true;
                    this.Parent.BetonmengenwahlPortionenLabelGröße.Visible = true;
                    this.Parent.BetonmengenwahlPortionenBestätigen.Visible = true;

					// The stepper starts at the smallest allowed count. minPortionen was just
					// refreshed by CheckValue.
					this.curPortionen = this.minPortionen;
                    this.Parent.BetonmengenwahlPortionen.Text = this.curPortionen.ToString();

                    if (this.Parent.CurrentBeton != null)
                    {
                        // Per-portion label: volume / portions in the volume unit, and the rounded
                        // weight of one portion. That weight is volume / portions × (Weight −
                        // VerzögererWeight + WaterWeight / 1000 × Water). For example, volume 3, 2
                        // portions, Weight 2300, VerzögererWeight 0, WaterWeight 1000 and Water
                        // 100 give 1.5 × 2400 = 3600.
                        this.Parent.BetonmengenwahlPortionenLabelGröße.Text = string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Betonmengenwahl_PortionLabel, this.value / this.curPortionen, Configuration.Core.volumeUnit, Math.Round((decimal)this.value / (decimal)this.curPortionen * ((decimal)this.Parent.CurrentBeton.Weight - this.Parent.CurrentBeton.VerzögererWeight + this.Parent.CurrentBeton.WaterWeight / 1000 * this.Water)), Configuration.Core.weightUnit);
                    }
                    else
                    {
                        // Extended products store Weight at ten times the scale, so it is divided
                        // by 10 here; for example, 24000 counts as 2400. The rest of the formula
                        // matches the plain-product branch.
                        this.Parent.BetonmengenwahlPortionenLabelGröße.Text = string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Betonmengenwahl_PortionLabel, this.value / this.curPortionen, Configuration.Core.volumeUnit, Math.Round((decimal)this.value / (decimal)this.curPortionen * ((decimal)this.Parent.CurrentExtendedBeton.Weight / 10 - this.Parent.CurrentExtendedBeton.VerzögererWeight + this.Parent.CurrentExtendedBeton.WaterWeight / 1000 * this.Water)), Configuration.Core.weightUnit);
                    }
                };

                // Confirms the manual split. It hides the stepper and then asks about the
                // retarder, or goes to SelectPortion.
                this.Parent.BetonmengenwahlPortionenBestätigen.Click += (_sender, _e) =>
                {
                    string portionen = this.curPortionen.ToString() + " Portionen";
                    // The log text is chosen by flag, and the variabel check runs last, so it wins
                    // when both flags are true.
                    if (this.atOnce == true)
                        portionen = "kontinuierliche Mischung";
                    if (this.variabel == true)
                        portionen = "variable Mischung";
                    Manager.Add("Beton-Mengenwahl", "Portionszahl bestätigt: " + portionen, Log.Type.Core);

                    // Hides every input and stepper control so that only the retarder question or
                    // the next step remains.
                    this.Parent.BetonmengenwahlText.Visible = false;
                    this.Parent.BetonmengenwahlMengeWarning.Visible = false;
                    this.Parent.BetonmengenwahlWeightLabel.Visible = false;

                    this.Parent.BetonmengenwahlEinePortion.Visible = false;

                    this.Parent.BetonmengenwahlNumPad00.Visible = false;
                    this.Parent.BetonmengenwahlNumPad0.Visible = false;
                    this.Parent.BetonmengenwahlNumPad1.Visible = false;
                    this.Parent.BetonmengenwahlNumPad2.Visible = false;
                    this.Parent.BetonmengenwahlNumPad3.Visible = false;
                    this.Parent.BetonmengenwahlNumPad4.Visible = false;
                    this.Parent.BetonmengenwahlNumPad5.Visible = false;
                    this.Parent.BetonmengenwahlNumPad6.Visible = false;
                    this.Parent.BetonmengenwahlNumPad7.Visible = false;
                    this.Parent.BetonmengenwahlNumPad8.Visible = false;
                    this.Parent.BetonmengenwahlNumPad9.Visible = false;

                    this.Parent.BetonmengenwahlPortionswahl.Visible = false;
                    this.Parent.BetonmengenwahlVariabel.Visible = false;

                    this.Parent.BetonmengenwahlWasserXS.Visible = false;
                    this.Parent.BetonmengenwahlWasserS.Visible = false;
                    this.Parent.BetonmengenwahlWasserM.Visible = false;
                    this.Parent.BetonmengenwahlWasserL.Visible = false;
                    this.Parent.BetonmengenwahlWasserXL.Visible = false;

                    this.Parent.BetonmengenwahlLess.Visible = false;
                    this.Parent.BetonmengenwahlMore.Visible = false;
                    this.Parent.BetonmengenwahlPortionen.Visible = false;
                    this.Parent.BetonmengenwahlPortionenLabel.Visible = false;
                    this.Parent.BetonmengenwahlPortionenLabelGröße.Visible = false;
                    this.Parent.BetonmengenwahlPortionenBestätigen.Visible = false;
                    // Same retarder decision as in the continuous-mix handler: ask only for a
                    // plain concrete product, otherwise continue without a retarder.
                    if (this.Parent.CurrentBeton != null)
                    {
                        this.Parent.BetonmengenwahlVerzögererJa.Visible = true;
                        this.Parent.BetonmengenwahlVerzögererNein.Visible = true;
                        this.Parent.BetonmengenwahlVerzögererLabel.Visible = true;
                        decimal addi = Configuration.Terminal.priceTypeAdditiv == "kg" ? (this.Parent.CurrentBeton.VerzögererWeight * (decimal)value) * Configuration.Terminal.priceAdditiv : (decimal)value * Configuration.Terminal.priceAdditiv;
                        this.Parent.BetonmengenwahlVerzögererJa.Text = string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Betonmengenwahl_AdditiveLabel, addi);
                    }
                    else
                    {
                        this.SelectPortion(this.atOnce, this.variabel, false);
                    }
                };

                // Lowers the portion count by one and refreshes the count and the per-portion
                // label with the same formula as the manual-split handler.
                this.Parent.BetonmengenwahlLess.Click += (_sender, _e) =>
                {
                    Manager.Add("Beton-Mengenwahl", "Portionszahl verringern geklickt", Log.Type.Core);
                    // The count never drops below minPortionen, so no single portion exceeds the
                    // maximum portion size.
                    if (this.curPortionen <= this.minPortionen)
                        return;
                    this.curPortionen--;
                    this.Parent.BetonmengenwahlPortionen.Text = this.curPortionen.ToString();
                    if (this.Parent.CurrentBeton != null)
                    {
                        this.Parent.BetonmengenwahlPortionenLabelGröße.Text = string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Betonmengenwahl_PortionLabel, this.value / this.curPortionen, Configuration.Core.volumeUnit, Math.Round((decimal)this.value / (decimal)this.curPortionen * ((decimal)this.Parent.CurrentBeton.Weight - this.Parent.CurrentBeton.VerzögererWeight + this.Parent.CurrentBeton.WaterWeight / 1000 * this.Water)), Configuration.Core.weightUnit);
                    }
                    else
                    {
                        this.Parent.BetonmengenwahlPortionenLabelGröße.Text = string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Betonmengenwahl_PortionLabel, this.value / this.curPortionen, Configuration.Core.volumeUnit, Math.Round((decimal)this.value / (decimal)this.curPortionen * ((decimal)this.Parent.CurrentExtendedBeton.Weight / 10 - this.Parent.CurrentExtendedBeton.VerzögererWeight + this.Parent.CurrentExtendedBeton.WaterWeight / 1000 * this.Water)), Configuration.Core.weightUnit);
                    }
                };

                // Raises the portion count by one and refreshes the labels the same way as Less.
                this.Parent.BetonmengenwahlMore.Click += (_sender, _e) =>
                {
                    Manager.Add("Beton-Mengenwahl", "Portionszahl vergrößern geklickt", Log.Type.Core);
                    // The upper bound is maxPortionen = floor(volume / minimum portion). If
                    // maxPortionen ends up below minPortionen, neither Less nor More changes the
                    // count.
                    if (this.curPortionen >= this.maxPortionen)
                        return;
                    this.curPortionen++;
                    this.Parent.BetonmengenwahlPortionen.Text = this.curPortionen.ToString();
                    if (this.Parent.CurrentBeton != null)
                    {
                        this.Parent.BetonmengenwahlPortionenLabelGröße.Text = string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Betonmengenwahl_PortionLabel, this.value / this.curPortionen, Configuration.Core.volumeUnit, Math.Round((decimal)this.value / (decimal)this.curPortionen * ((decimal)this.Parent.CurrentBeton.Weight - this.Parent.CurrentBeton.VerzögererWeight + this.Parent.CurrentBeton.WaterWeight / 1000 * this.Water)), Configuration.Core.weightUnit);
                    }
                    else
                    {
                        this.Parent.BetonmengenwahlPortionenLabelGröße.Text = string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Betonmengenwahl_PortionLabel, this.value / this.curPortionen, Configuration.Core.volumeUnit, Math.Round((decimal)this.value / (decimal)this.curPortionen * ((decimal)this.Parent.CurrentExtendedBeton.Weight / 10 - this.Parent.CurrentExtendedBeton.VerzögererWeight + this.Parent.CurrentExtendedBeton.WaterWeight / 1000 * this.Water)), Configuration.Core.weightUnit);
                    }
                };

                // Runs whenever the volume entry changes. It hides any earlier clamp warning,
                // stores the new volume and recomputes the total weight.
                this.Parent.BetonmengenwahlText.OnValueChanged += (_sender, _value) =>
                {
                    this.Parent.BetonmengenwahlMengeWarning.Visible = false;
                    // The entered number is divided by volumeFactor before it is stored, so value
                    // and the displayed number can differ by that factor.
                    this.value = (double)_value / Configuration.Core.volumeFactor;
                    double tempvalue = (double)_value;
                    // The log records the number as entered, before the volumeFactor conversion.
                    Manager.Add("Beton-Mengenwahl", "Menge geändert: " + tempvalue.ToString() + "m³", Log.Type.Core);
                    // Total weight = value × weightFactor × (Weight − VerzögererWeight +
                    // WaterWeight / 1000 × Water), rounded. For example, value 2, weightFactor 1,
                    // Weight 2300, VerzögererWeight 0, WaterWeight 1000 and Water −100 give 2 ×
                    // 2200 = 4400. When both products are null the label is left unchanged.
                    if (this.Parent.CurrentBeton != null)
                    {
                        this.Parent.BetonmengenwahlWeightLabel.Text = string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Betonmengenwahl_TotalWeightLabel, Math.Round((decimal)this.value * (decimal)Configuration.Core.weightFactor * ((decimal)this.Parent.CurrentBeton.Weight - this.Parent.CurrentBeton.VerzögererWeight + this.Parent.CurrentBeton.WaterWeight / 1000 * this.Water)), Configuration.Core.weightUnit);
                    }
                    else if (this.Parent.CurrentExtendedBeton != null)
                    {
                        // Extended products use Weight / 10, matching the per-portion formula.
                        this.Parent.BetonmengenwahlWeightLabel.Text = string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Betonmengenwahl_TotalWeightLabel, Math.Round((decimal)this.value * (decimal)Configuration.Core.weightFactor * ((decimal)this.Parent.CurrentExtendedBeton.Weight / 10 - this.Parent.CurrentExtendedBeton.VerzögererWeight + this.Parent.CurrentExtendedBeton.WaterWeight / 1000 * this.Water)), Configuration.Core.weightUnit);
                    }
                };
            }

            /// <summary>
            /// Highlights the chosen water button and sets Water, then logs the change and
            /// refreshes the total weight.
            /// </summary>
            internal void SetWasser(string val)
            {
                // All five buttons are reset first, so exactly one stays highlighted for a known
                // code.
                this.Parent.BetonmengenwahlWasserXS.ColorStyle = UIColorStyle.Secondary;
                this.Parent.BetonmengenwahlWasserS.ColorStyle = UIColorStyle.Secondary;
                this.Parent.BetonmengenwahlWasserM.ColorStyle = UIColorStyle.Secondary;
                this.Parent.BetonmengenwahlWasserL.ColorStyle = UIColorStyle.Secondary;
                this.Parent.BetonmengenwahlWasserXL.ColorStyle = UIColorStyle.Secondary;
                // Water is in tenths of a percent of the product's water weight: XS −150, S −100,
                // M 0, L 100, XL 150. An unknown code leaves Water unchanged and every button
                // unhighlighted.
                switch (val)
                {
                    case "XS":
                        this.Parent.BetonmengenwahlWasserXS.ColorStyle = UIColorStyle.Main;
                        this.Water = -150;
                        break;
                    case "S":
                        this.Parent.BetonmengenwahlWasserS.ColorStyle = UIColorStyle.Main;
                        this.Water = -100;
                        break;
                    case "M":
                        this.Parent.BetonmengenwahlWasserM.ColorStyle = UIColorStyle.Main;
                        this.Water = 0;
                        break;
                    case "L":
                        this.Parent.BetonmengenwahlWasserL.ColorStyle = UIColorStyle.Main;
                        this.Water = 100;
                        break;
                    case "XL":
                        this.Parent.BetonmengenwahlWasserXL.ColorStyle = UIColorStyle.Main;
                        this.Water = 150;
                        break;
                }

                // Water / 10 turns the stored value into percent, so 100 is logged as 10% and −150
                // as −15%.
                Manager.Add("Beton-Mengenwahl", "Wassergehalt geändert: " + (this.Water / 10).ToString() + "%", Log.Type.Core);

                // Uses the same total-weight formula as the volume handler, so the label follows
                // the new water level at once.
                if (this.Parent.CurrentBeton != null)
                {
                    this.Parent.BetonmengenwahlWeightLabel.Text = string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Betonmengenwahl_TotalWeightLabel, Math.Round((decimal)this.value * (decimal)Configuration.Core.weightFactor * ((decimal)this.Parent.CurrentBeton.Weight - this.Parent.CurrentBeton.VerzögererWeight + this.Parent.CurrentBeton.WaterWeight / 1000 * this.Water)), Configuration.Core.weightUnit);
                }
                else if (this.Parent.CurrentExtendedBeton != null)
                {
                    this.Parent.BetonmengenwahlWeightLabel.Text = string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Betonmengenwahl_TotalWeightLabel, Math.Round((decimal)this.value * (decimal)Configuration.Core.weightFactor * ((decimal)this.Parent.CurrentExtendedBeton.Weight / 10 - this.Parent.CurrentExtendedBeton.VerzögererWeight + this.Parent.CurrentExtendedBeton.WaterWeight / 1000 * this.Water)), Configuration.Core.weightUnit);
                }
            }

            /// <summary>
            /// Checks the entered volume against the terminal model's portion limits. If the volume
            /// is out of range it clamps it, shows the warning and returns false. If it is in range
            /// it sets minPortionen and maxPortionen and returns true, and every delivery-mode
            /// handler needs that true before it goes on.
            /// </summary>
            internal bool CheckValue()
            {
                // The per-portion limits come from the model record for the terminal's configured
                // model id.
                decimal minimum = LocalDatabase.Tables.Model.ById((uint)Configuration.Terminal.modelId).MinimumPortion;
                decimal maximum = LocalDatabase.Tables.Model.ById((uint)Configuration.Terminal.modelId).MaximumPortion;

                // An extended product with a positive MaxMixvolume can only lower the maximum
                // portion size, never raise it.
                if (this.Parent.CurrentExtendedBeton != null)
                {
                    if (this.Parent.CurrentExtendedBeton.MaxMixvolume > 0 && this.Parent.CurrentExtendedBeton.MaxMixvolume < maximum)
                    {
                        maximum = this.Parent.CurrentExtendedBeton.MaxMixvolume;
                    }
                }

                // A volume below the smallest portion is raised to that minimum and written back
                // to the entry, and the caller stops.
                if (this.value < (double)minimum)
                {
                    this.value = (double)minimum;
                    this.Parent.BetonmengenwahlText.SetValue(this.value);
                    this.Parent.BetonmengenwahlMengeWarning.Visible = true;
                    return false;
                }
                else if (this.value > 20d)
                {
                    // The overall cap is a fixed 20, not the per-portion maximum, because larger
                    // volumes are split into several portions.
                    this.value = 20d;
                    this.Parent.BetonmengenwahlText.SetValue((double)minimum); // force a value change
                    this.Parent.BetonmengenwahlText.SetValue(this.value);
                    this.Parent.BetonmengenwahlMengeWarning.Visible = true;
                    return false;
                }
                // For example, volume 5 with minimum 1 and maximum 2 gives minPortionen ceil(2.5)
                // = 3 and maxPortionen floor(5) = 5.
                this.minPortionen = (int)Math.Ceiling(this.value / (double)maximum);
                this.maxPortionen = (int)Math.Floor(this.value / (double)minimum);
                return true;
            }

            /// <summary>
            /// Shows the concrete quantity tab as the only page: clears the tab control, resets the
            /// screen state, routes key presses here and lays out the footer.
            /// </summary>
            internal void Activate()
            {
                // Layout is suspended while pages are swapped, so the form redraws once at
                // ResumeLayout.
                this.Parent.SuspendLayout();

                Log.Manager.Add("UI", "Ansicht Beton-Mengenwahl geladen", Log.Type.Core);

                // Updates the form's last-activity time when the screen is shown.
                this.Parent.lastActivity = DateTime.Now;
                // Removes pages from the front until none remain, so the quantity tab ends up as
                // the only page.
                while (this.Parent.TabControl.TabPages.Count > 0)
                    this.Parent.TabControl.TabPages.RemoveAt(0);
                this.Parent.SelectLangauge(this.Parent.BetonmengenwahlTab);

                // Reset runs before the tab is added, so the tab appears with its fresh state.
                this.Reset();
                // From here on, key presses on the form go to this screen's KeyPress.
                this.Parent.ActiveKeyPressHandler = this.KeyPress;
                this.Parent.TabControl.TabPages.Add(this.Parent.BetonmengenwahlTab);
                // Pending window messages are processed before the redraw and the footer
                // placement.
                Application.DoEvents();
                this.Parent.BetonmengenwahlTab.Invalidate(true);
                // The footer's position comes from the tab's Height after the tab has been added,
                // so it sits flush with the tab's bottom edge.
                this.Parent.BetonmengenwahlFooter.Location = new Point(0, this.Parent.BetonmengenwahlTab.Height - this.Parent.BetonmengenwahlFooter.Height);

                this.Parent.ResumeLayout();
            }
        }
    }
}
