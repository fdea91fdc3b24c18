/*
 * Renders a delivery-note receipt for the current cart as HTML and saves it as a temp file for
 * later display or printing. Cart entries are read in order and handled by kind: subtotal markers,
 * articles (with add-ons, fees and sub-items), percentage discounts and fixed prices. After that
 * come the customer discount and the cart-wide fees. Each amount goes into the same running totals
 * and per-rate dictionaries, which the closing blocks read for the balance, tax, net and total
 * rows. The record metadata, the signature area, the footer and any card-payment slip follow.
 */
using System;
using System.IO;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Data.SqlTypes;
using System.Collections.Generic;
using QRCoder;
using s2industries.ZUGFeRD;
using Valnezo;
using Valnezo.LocalDatabase.Tables;
using static Valnezo.Configuration;
using System.Web;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.Rendering;
using PdfSharpCore.Drawing;
using BRANELOR.Kasse.Properties;

namespace BRANELOR.Kasse.Forms
{
	public partial class NewMainForm
	{
		internal partial class cart
		{
			#region HTML

			/// <summary>
			/// Builds the delivery-note receipt as one HTML string and writes it to "Lieferschein
			/// Bon &lt;number&gt;.htm" in the Quasimix temp folder. It returns the full path of
			/// that file. Line items, fees, add-ons, sub-items, discounts and customer discount are
			/// summed into gross (grnet) and net (gnet) running totals and into per-rate buckets
			/// through ApplyTax. The price columns appear only when ShowPrices is set or the
			/// payment is not by invoice.
			/// </summary>
			internal string GenerateLieferscheinBonHtml(string Lieferscheinnummer)
			{
				// The folder is created here so that the WriteAllText at the end cannot fail on a
				// missing directory; TempPath is reassigned to the full file name just before
				// writing.
				string TempPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Quasimix");
				if (!System.IO.Directory.Exists(TempPath)) System.IO.Directory.CreateDirectory(TempPath);

				// This flag only chooses which member of each gross/net pair is printed; both
				// totals are always computed. An active e-invoice setting forces net display even
				// when documentNetPrices is off.
				bool documentNetPrices = Core.documentNetPrices || Core.eRechnungActive;

				string Html = "";

				// The last-cell rule right-aligns every second column and stops it wrapping, so
				// each amount stays on one line at the right edge.
				Html += @"<!DOCTYPE html>
<html>
    <head>
        <meta http-equiv=""Content-Type"" content=""text/html; charset=utf-8"">
        <meta charset=""utf-8"">
        <style>
            td:last-child {
                padding-left: 1em; 
                text-align: right;
                white-space: nowrap;
            } 
            td {
                vertical-align: top;
            }
            body {
                font-family: 'Lucida Console', monospace; 
                font-size: 9px; 
                font-weight: bold;
            } 
            body {
                margin: 0; 
                overflow-x: hidden;
            } 
            img {
                max-width: 100%; 
                width: 96%; 
            }
            h1 {
                text-align: center;
                font-size: 20px;
            }
        </style>
    </head>
    <body>";
				// The logo string is placed as-is into a base64 PNG data URI. An empty logo skips
				// the image even when PrintKopflogo is set.
				if (Print.Common.Logo.Length > 0 && Print.Lieferscheine.PrintKopflogo)
				{
					Html += @"
        <p align=""center"">
            <img src=""data:image/png;base64," + Print.Common.Logo + @""" />
        </p>";
				}

				if (Print.Lieferscheine.PrintKopftext)
				{
					// Placeholders are replaced before HtmlEncode, so the inserted company and
					// division values are encoded as well. Unlike the footer, newlines in the
					// header text are not turned into line breaks.
					Html += @"
        <p align=""center"">
            " + HttpUtility.HtmlEncode(Print.Lieferscheine.Kopftext
						.Replace("[company_name]", Terminal.companyName)
						.Replace("[devision_name]", Core.DevisionName)
						.Replace("[devision_address]", Core.DevisionAdress)
						.Replace("[devision_street]", Core.DevisionStreet)
						.Replace("[devision_streetnumber]", Core.DevisionNumber)
						.Replace("[devision_zipcode]", Core.DevisionZip)
						.Replace("[devision_city]", Core.DevisionCity)
						.Replace("[devision_ustid]", Core.DevisionUstid)) + @"
        </p>";
				}

				// grnet is the running gross total and gnet the running net total. Each net part
				// is rounded to two decimals on its own before it is added, so gnet can differ by
				// cents from the rounded grnet divided by the rate.
				decimal grnet = 0;
				decimal gnet = 0;
				// These are keyed by tax rate. taxts gives the letter printed beside each amount,
				// bruttoSummen/nettoSummen/steuerSummen hold the per-rate sums, and rabattBasis sums the gross of
				// discountable items per rate, which is the base for the customer discount.
				Dictionary<decimal, char> taxts = new Dictionary<decimal, char>();
				Dictionary<decimal, decimal> bruttoSummen = new Dictionary<decimal, decimal>();
				Dictionary<decimal, decimal> nettoSummen = new Dictionary<decimal, decimal>();
				Dictionary<decimal, decimal> steuerSummen = new Dictionary<decimal, decimal>();
				Dictionary<decimal, decimal> rabattBasis = new Dictionary<decimal, decimal>();

				// Invoice payment gets the plain delivery-list headline; every other payment type
				// gets the delivery-list-and-bill headline.
				Html += @"
        <h1>
            " + HttpUtility.HtmlEncode(Bezahlung == PaymentType.Invoice ? _strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_BonInvoiceHeadlineDeliveryList : _strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_BonInvoiceHeadlineDeliveryListBill) + @"
        </h1>";

				// The same show-prices test gates every price row below. When it is false, this
				// table is never opened and the totals are still computed, but nothing that
				// carries an amount is written.
				if (Print.Lieferscheine.ShowPrices || Bezahlung != PaymentType.Invoice)
				{
					Html += @"
        <table cellpadding=""0"" cellborder=""0"" cellspacing=""0"" width=""100%"" id=""main"">
            <tbody>";
				}

				foreach (CartItem Item in Items)
				{
					// The subtotal row shows the running total reached so far, net or gross, which
					// covers only the entries before it. When prices are hidden, a subtotal entry
					// is not caught here and is tested against the branches below instead.
					if (Item.IsZws && (Print.Lieferscheine.ShowPrices || Bezahlung != PaymentType.Invoice))
					{
						Html += @"
                <tr>
                    <td colspan=""2"">&nbsp;</td>
                </tr>
                <tr>
                    <td>" + HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_Subtotal) + @"</td>
                    <td>" + string.Format("{0:C2}", (documentNetPrices ? gnet : grnet)) + @"&nbsp;&nbsp;&nbsp;</td>
                </tr>
                <tr>
                    <td colspan=""2"">&nbsp;</td>
                </tr>";
					}
					else if (Item.Artikel != null)
					{
						// Unit gross price from Staffelpreis for the ordered quantity.
						var iprc = Item.Artikel.Staffelpreis(Item.Menge);

						// The Verzoegerer surcharge is added per unit. With price type "kg" it is
						// the stored weight times priceAdditiv, so weight 2 at 1.50 adds 3.00;
						// otherwise priceAdditiv is added flat.
						if (Item.Artikel.Beton != null && Item.Artikel.Beton != Guid.Empty && Item.BetonProperties.Verzoegerer)
						{
							iprc += Terminal.priceTypeAdditiv == "kg" ? Beton.NachId(Item.Artikel.Beton.Value).VerzögererWeight * Terminal.priceAdditiv : Terminal.priceAdditiv;
						}

						var _mg = Item.Menge;
						var _ps = Item.Artikel.Tax;
						var _pg = iprc;
						// Net unit price is gross divided by (1 + rate/100), rounded to two
						// decimals; for example, 119.00 at 19 gives 100.00.
						var _pn = Math.Round((iprc) / (1 + (_ps / 100)), 2);

						var _gg = iprc * _mg;
						// The line net is taken from the line gross, not from _pn times quantity,
						// so it is rounded only once. Example: unit 10.00 at 19 with quantity 3
						// gives 30/1.19 = 25.21, whereas 8.40 × 3 = 25.20.
						var _gn = Math.Round((iprc * _mg) / (1 + (_ps / 100)), 2);

						if (Item.Artikel.Discountable)
						{
							// The bucket for a rate is created by the first discountable article
							// that uses it.
							if (!rabattBasis.ContainsKey(_ps)) rabattBasis[_ps] = 0;

							rabattBasis[_ps] += _gg;
						}

						grnet += _gg;
						gnet += _gn;

						// ApplyTax must run before taxts[_ps] is read further down, because that
						// lookup needs the rate to be present.
						ApplyTax(_gg, _gn, _ps, ref taxts, ref bruttoSummen, ref nettoSummen, ref steuerSummen);

						// pref is the tier entry that applies to this quantity; when it is null,
						// no tier line is printed.
						var pref = Item.Artikel.StaffelpreisValue(Item.Menge);

						if (Print.Lieferscheine.ShowPrices || Bezahlung != PaymentType.Invoice)
						{
							// The concrete layout is used when either the Beton or the
							// ExtendedBeton reference is set to a non-empty id.
							if ((Item.Artikel.Beton != null && Item.Artikel.Beton != Guid.Empty) || (Item.Artikel.ExtendedBeton != null && Item.Artikel.ExtendedBeton != Guid.Empty))
							{
								Html += @"
                <tr>
                    <td>
                        " + HttpUtility.HtmlEncode(Item.Artikel.Name);

								if (pref != null)
								{
									Html += "<br />\r\n                        &nbsp;&nbsp;&nbsp;" + HttpUtility.HtmlEncode(string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_BulkPrice, pref.MinAmount, Item.Artikel.Unit, documentNetPrices ? _pn : _pg));
								}

								// Quantity is always printed in m³ with two decimals here,
								// whatever the article's UnitDecimals.
								Html += @"<br />
                        &nbsp;&nbsp;&nbsp;" + string.Format("{0:N2} m³ x {1:C2}", Item.Menge, documentNetPrices ? _pn : _pg);
								// Only one delivery mode is printed, checked in this order:
								// AtOnce, then VariableMenge, then the portions split.
								if (Item.BetonProperties.AtOnce)
								{
									Html += @"<br />
                        &nbsp;&nbsp;&nbsp" + HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_ConcreteAtOnce);

								}
								else if (Item.BetonProperties.VariableMenge)
								{
									Html += @"<br />
                        &nbsp;&nbsp;&nbsp;" + HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_ConcreteVariableAmount);
								}
								else
								{
									// Quantity per portion is Menge / Portionen, so 6 m³ in 3
									// portions prints 2. Portionen must be non-zero, since decimal
									// division by zero throws.
									Html += @"<br />
                        &nbsp;&nbsp;&nbsp;" + HttpUtility.HtmlEncode(string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_ConcretePortions, Item.BetonProperties.Portionen, Item.Menge / Item.BetonProperties.Portionen));
								}
								// The stored water value is divided by 10 before formatting, so a
								// stored 25 prints as 2.5.
								if (Item.BetonProperties.Water != 0)
								{
									Html += @"<br />
                        &nbsp;&nbsp;&nbsp;" + HttpUtility.HtmlEncode(string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_BonInvoiceWaterAmount, Item.BetonProperties.Water / 10M));
								}
								if (Item.BetonProperties.Verzoegerer)
								{
									Html += @"<br />
                        &nbsp;&nbsp;&nbsp;" + HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_ConcreteWithAdditive);
								}

								Html += @"
                    </td>
                    <td>" + string.Format("{0:C2}&nbsp;{1}{2}", (documentNetPrices ? _gn : _gg), taxts[_ps], (Item.Artikel.Discountable ? "*" : "&nbsp;")) + @"</td>
                </tr>";

								// Add-on rows are built only in the concrete branch, and only
								// while prices are shown. Each add-on price is added once, not
								// multiplied by the quantity, and its net uses the article's rate.
								foreach (var ad in Item.Additive)
								{
									var bpf = ad.BasePriceFactor;
									var bpt = Item.Artikel.Tax;
									var bpg = ad.BasePriceValue;
									var bpn = Math.Round(ad.BasePriceValue / (1 + (_ps / 100)), 2);

									var lpg = ad.Price;
									var lpn = Math.Round(ad.Price / (1 + (_ps / 100)), 2);

									grnet += lpg;
									gnet += lpn;

									// Add-on prices count toward the totals but not toward rabattBasis,
									// so the customer discount never applies to them.
									ApplyTax(lpg, lpn, bpt, ref taxts, ref bruttoSummen, ref nettoSummen, ref steuerSummen);

									// The label shows the add-on name followed by its BasePrice in
									// parentheses.
									Html += @"
                    <tr>
                        <td>
                            " + "+ " + String.Format("{0} ({1})", HttpUtility.HtmlEncode(ad.Name), ad.BasePrice) + @"
                        </td>
                        <td>" + string.Format("{0:C2}&nbsp;{1}{2}", (documentNetPrices ? lpn : lpg), taxts[bpt], "&nbsp;") + @"</td>
                    </tr>";
								}
							}
							else
							{
								// Non-concrete articles print a quantity line only when the
								// quantity differs from 1. Its decimals come from UnitDecimals;
								// for example, 3 builds the format "{0:N3}".
								Html += @"
            <tr>
                <td>
                        " + HttpUtility.HtmlEncode(Item.Artikel.Name);
								if (pref != null)
								{
									Html += @"<br />
                        &nbsp;&nbsp;&nbsp;" + HttpUtility.HtmlEncode(string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_BulkPrice, pref.MinAmount, Item.Artikel.Unit, documentNetPrices ? _pn : _pg));
								}
								if (Item.Menge != 1M)
								{
									Html += @"<br />
                    &nbsp;&nbsp;&nbsp;" + String.Format("{0:N" + Item.Artikel.UnitDecimals.ToString() + "} {1} x {2:C2}", Item.Menge, Item.Artikel.Unit, documentNetPrices ? _pn : _pg);
								}

								Html += @"
                </td>
                <td>" + string.Format("{0:C2}&nbsp;{1}{2}", (documentNetPrices ? _gn : _gg), taxts[_ps], (Item.Artikel.Discountable ? "*" : "&nbsp;")) + @"</td>
            </tr>";
							}

							// Per-article fees sit inside the show-prices block, so they reach the
							// totals only when prices are shown. A fixed price wins over a
							// percentage. It is multiplied by the quantity when Mengenabhaengig is
							// set and counted once otherwise. A percentage is taken of the
							// article's line gross, so 5 on 200.00 gives 10.00. With neither set,
							// a zero row is still printed.
							foreach (Gebühren gbhr in Item.Gebühren)
							{
								decimal menge = 0;
								decimal _gps = Item.Artikel.Tax;
								decimal _gpg = 0;
								decimal _gpn = 0;
								decimal _ggg = 0;
								decimal _ggn = 0;

								if (gbhr.FixedPrice > 0)
								{
									menge = gbhr.Mengenabhaengig ? Item.Menge : 1;
									_gpg = gbhr.FixedPrice;
									_gpn = Math.Round(gbhr.FixedPrice / (1 + (_gps / 100)), 2);

									_ggg = (gbhr.FixedPrice * menge);
									_ggn = Math.Round((gbhr.FixedPrice * menge) / (1 + (_gps / 100)), 2);
								}
								else if (gbhr.Percentage > 0)
								{
									menge = gbhr.Percentage / 100;
									_gpg = _gg;
									_gpn = Math.Round((_gg) / (1 + (_gps / 100)), 2);

									_ggg = _gg * menge;
									_ggn = Math.Round((_gg * menge) / (1 + (_gps / 100)), 2);
								}

								grnet += _ggg;
								gnet += _ggn;

								ApplyTax(_ggg, _ggn, _gps, ref taxts, ref bruttoSummen, ref nettoSummen, ref steuerSummen);

								Html += @"
                <tr>
                    <td>
                        " + "+ " + HttpUtility.HtmlEncode(gbhr.Name) + @"
                    </td>
                    <td>" + string.Format("{0:C2}&nbsp;{1}{2}", (documentNetPrices ? _ggn : _ggg), taxts[_gps], "&nbsp;") + @"</td>
                </tr>";
							}

							// Sub-items are also summed only while prices are shown. The Curreny
							// unit counts Value once, and Percent takes Amount/100 of Value, so 10
							// on 50.00 gives 5.00. Any other unit leaves the factor at 0.
							foreach (CartItem.SubItem si in Item.SubItems)
							{
								decimal menge = 0;
								decimal _gps = Item.Artikel.Tax;
								decimal _gpg = 0;
								decimal _gpn = 0;
								decimal _ggg = 0;
								decimal _ggn = 0;

								if (si.Unt == CartItem.SubItem.SubItemUnit.Curreny)
								{
									menge = 1;
								}
								else if (si.Unt == CartItem.SubItem.SubItemUnit.Percent)
								{
									menge = si.Amount / 100;
								}

								_gpg = si.Value;
								_gpn = Math.Round(si.Value / (1 + (_gps / 100)), 2);

								_ggg = _gpg * menge;
								_ggn = Math.Round((_gpg * menge) / (1 + (_gps / 100)), 2);

								grnet += _ggg;
								gnet += _ggn;

								ApplyTax(_ggg, _ggn, _gps, ref taxts, ref bruttoSummen, ref nettoSummen, ref steuerSummen);

								Html += @"
                <tr>
                    <td>
                        " + "+ " + String.Format(si.Unt == CartItem.SubItem.SubItemUnit.Percent ? "{0} ({1}%)" : "{0} ({1:C2})", HttpUtility.HtmlEncode(si.Name), si.Unt == CartItem.SubItem.SubItemUnit.Percent ? si.Amount : (documentNetPrices ? _gpn : _gpg)) + @"
                    </td>
                    <td>" + string.Format("{0:C2}&nbsp;{1}{2}", (documentNetPrices ? _ggn : _ggg), taxts[_gps], "&nbsp;") + @"</td>
                </tr>";
							}
						}
					}
					else if (Item.Percent > 0)
					{
						// The factor is negative, so a Percent of 10 gives -0.10. The base is the
						// base article's tiered price times its quantity, without the Verzoegerer
						// surcharge, fees or sub-items, or else the base entry's FixedPrice.
						// Example: 10 on 200.00 at 19 gives -20.00 gross and -16.81 net.
						decimal _pgp = -Item.Percent / 100;
						decimal _gps = 0;
						decimal _gpg = 0;
						decimal _gpn = 0;
						decimal _ggg = 0;
						decimal _ggn = 0;

						if (Item.BaseItem.Artikel != null)
						{
							_gps = Item.BaseItem.Artikel.Tax;
							_gpg = Item.BaseItem.Artikel.Staffelpreis(Item.BaseItem.Menge) * Item.BaseItem.Menge;
							_gpn = Math.Round((_gpg) / (1 + (_gps / 100)), 2);
						}
						else if (Item.BaseItem.FixedPrice > 0)
						{
							_gps = Item.BaseItem.Tax;
							_gpg = Item.BaseItem.FixedPrice;
							_gpn = Math.Round((_gpg) / (1 + (_gps / 100)), 2);
						}

						_ggg = _gpg * _pgp;
						_ggn = Math.Round((_gpg * _pgp) / (1 + (_gps / 100)), 2);

						grnet += _ggg;
						gnet += _ggn;

						ApplyTax(_ggg, _ggn, _gps, ref taxts, ref bruttoSummen, ref nettoSummen, ref steuerSummen);

						if (Item.BaseItem.Artikel != null && Item.BaseItem.Artikel.Discountable)
						{
							// This lowers the discountable base so that the customer discount is
							// not also applied to an amount already discounted. The rabattBasis key
							// exists only if a discountable base item came earlier in Items, which
							// this line relies on.
							rabattBasis[_gps] += _ggg;
						}

						if (Print.Lieferscheine.ShowPrices || Bezahlung != PaymentType.Invoice)
						{
							Html += @"
            <tr>
                <td>&nbsp;&nbsp;&nbsp;" + HttpUtility.HtmlEncode(string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_Discount, Item.Percent)) + @"</td>
                <td>" + string.Format("{0:C2}&nbsp;{1}", (documentNetPrices ? _ggn : _ggg), taxts[_gps]) + @"</td>
            </tr>";
						}
					}
					else if (Item.FixedPrice > 0)
					{
						// A fixed-price entry counts its amount once, at the entry's own tax rate.
						decimal _fxm = 1;
						decimal _gpt = Item.Tax;
						decimal _gpg = Item.FixedPrice;
						decimal _gpn = Math.Round((_gpg) / (1 + (_gpt / 100)), 2);
						decimal _ggg = _gpg * _fxm;
						decimal _ggn = Math.Round((_gpg * _fxm) / (1 + (_gpt / 100)), 2);

						grnet += _ggg;
						gnet += _ggn;

						ApplyTax(_ggg, _ggn, _gpt, ref taxts, ref bruttoSummen, ref nettoSummen, ref steuerSummen);

						if (Print.Lieferscheine.ShowPrices || Bezahlung != PaymentType.Invoice)
						{
							Html += @"
            <tr>
                <td>" + HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_FixedPrice) + @"</td>
                <td>" + string.Format("{0:C2}&nbsp;{1}", (documentNetPrices ? _ggn : _ggg), taxts[_gpt]) + @"</td>
            </tr>";
						}
					}
				}

				// The customer discount is applied per tax rate to rabattBasis, and it runs after all
				// items so that rabattBasis is complete. For example, 3 % on 1000.00 discountable gross
				// gives -30.00.
				if (this.Parent.CurrentCustomer != null && this.Parent.CurrentCustomer.Discount > 0)
				{
					// This blank separator row is written only when prices are shown, so it stays
					// inside the open table.
					if (Print.Lieferscheine.ShowPrices || Bezahlung != PaymentType.Invoice)
						Html += @"
            <tr><td colspan=""2"">&nbsp;</td></tr>";

					foreach (var td in rabattBasis)
					{
						// The discount is applied once per rate bucket, so each rate gets its own
						// discount row and its own tax adjustment.
						decimal _pgp = -Convert.ToDecimal(this.Parent.CurrentCustomer.Discount) / 100;
						decimal _gps = td.Key;
						decimal _gpg = td.Value;
						decimal _gpn = Math.Round(td.Value / (1 + (_gps / 100)), 2);

						decimal _ggg = _gpg * _pgp;
						decimal _ggn = Math.Round((_gpg * _pgp) / (1 + (_gps / 100)), 2);

						grnet += _ggg;
						gnet += _ggn;

						ApplyTax(_ggg, _ggn, _gps, ref taxts, ref bruttoSummen, ref nettoSummen, ref steuerSummen);

						if (Print.Lieferscheine.ShowPrices || Bezahlung != PaymentType.Invoice)
						{
							Html += @"
            <tr>
                <td>" + HttpUtility.HtmlEncode(string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_CustomerDiscount,
									this.Parent.CurrentCustomer.Discount.ToString(), (documentNetPrices ? _gpn : _gpg))) + @"</td>
                <td>" + string.Format("{0:C2}", (documentNetPrices ? _ggn : _ggg)).PadLeft(6) + @"&nbsp;" + taxts[td.Key] + @"</td>
            </tr>";
						}
					}
					Html += "\r\n";
				}

				// zwnet freezes the gross after all entries and the customer discount. Percentage
				// cart fees are therefore taken from this same base and do not compound: on
				// 500.00, fees of 2 and 3 give 10.00 and 15.00.
				var zwnet = grnet;

				foreach (Gebühren gbhr in AusgewählteGebühren)
				{
					decimal menge = 0;
					// Cart-wide fees always use the base tax rate, and a fixed fee is counted once
					// regardless of quantities.
					decimal _gps = Core.baseTax;
					decimal _gpg = 0;
					decimal _gpn = 0;
					decimal _ggg = 0;
					decimal _ggn = 0;

					if (gbhr.FixedPrice > 0)
					{
						menge = 1;
						_gpg = gbhr.FixedPrice;
						_gpn = Math.Round(gbhr.FixedPrice / (1 + (_gps / 100)), 2);
						_ggg = gbhr.FixedPrice;
						_ggn = Math.Round(gbhr.FixedPrice / (1 + (_gps / 100)), 2);
					}
					else if (gbhr.Percentage > 0)
					{
						menge = gbhr.Percentage / 100;
						_gpg = zwnet;
						_gpn = Math.Round((zwnet) / (1 + (_gps / 100)), 2);
						_ggg = zwnet * menge;
						_ggn = Math.Round((zwnet * menge) / (1 + (_gps / 100)), 2);
					}

					grnet += _ggg;
					gnet += _ggn;

					ApplyTax(_ggg, _ggn, _gps, ref taxts, ref bruttoSummen, ref nettoSummen, ref steuerSummen);

					// These fee rows are written only when prices are shown, so they stay inside
					// the table.
					if (Print.Lieferscheine.ShowPrices || Bezahlung != PaymentType.Invoice)
						Html += @"
            <tr>
                <td>
                    " + "+ " + HttpUtility.HtmlEncode(gbhr.Name) + @"
                </td>
                <td>" + String.Format("{0:C2}", (documentNetPrices ? _ggn : _ggg)).PadLeft(6) + @"&nbsp;" + taxts[_gps] + @"</td>
            </tr>";
				}

				// This closes the item table and opens the table that holds the summary rows.
				if (Print.Lieferscheine.ShowPrices || Bezahlung != PaymentType.Invoice)
					Html += @"
            </tbody>
        </table>
        <table width=""100%"" style=""margin-Bottom: 0;"">";

				// For invoice payment, the whole amount is printed as a negative account balance
				// with matching negative tax rows. The buckets and totals are then zeroed, so the
				// net, tax and total rows that follow print zero.
				if (Bezahlung == PaymentType.Invoice)
				{
					// Bezahlung is always Invoice inside this branch, so only ShowPrices decides
					// whether these rows appear.
					if (Print.Lieferscheine.ShowPrices || Bezahlung != PaymentType.Invoice)
						Html += @"
            <tr><td colspan=""2"">&nbsp;</td></tr>
            <tr>
                <td>" + HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_AccountBalance) + @"</td>
                <td align=""right"">" + string.Format("-{0:C2}", (documentNetPrices ? gnet : grnet)) + @"&nbsp;&nbsp;</td>
            </tr>";

					foreach (var tk in taxts)
					{
						var _pv = steuerSummen[tk.Key];

						if (Print.Lieferscheine.ShowPrices || Bezahlung != PaymentType.Invoice)
						{
							Html += @"
            <tr>
                <td>" + HttpUtility.HtmlEncode(string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_AccountTax, tk.Value, tk.Key, nettoSummen[tk.Key])).Replace(" ", "&nbsp;") + @"</td>
                <td align=""right"">" + string.Format("-{0:C2}", _pv) + @"&nbsp;&nbsp;</td>
            </tr>";
						}

						// Only the values are zeroed; the rates stay in taxts, so the tax loop
						// below still prints one zero row per rate.
						bruttoSummen[tk.Key] = nettoSummen[tk.Key] = steuerSummen[tk.Key] = 0;
					}

					grnet = 0;
					gnet = 0;
				}

				if (Print.Lieferscheine.ShowPrices || Bezahlung != PaymentType.Invoice)
				{
					Html += @"
            <tr><td colspan=""2"">&nbsp;</td></tr>";

					// In net display the net sum comes before the tax rows; in gross display it is
					// printed after them further down.
					if (documentNetPrices)
					{
						Html += @"
            <tr>
                <td>" + _strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_NetSum + @"</td>
                <td align=""right"" valign=""top"">" + string.Format("{0:C2}", gnet) + @"&nbsp;&nbsp;</td>
            </tr>";
					}
				}

				// tx collects the tax from all rates so that the net-mode total can be rebuilt
				// from it.
				decimal tx = 0;
				foreach (var tk in taxts)
				{
					var tv = steuerSummen[tk.Key];

					if (Print.Lieferscheine.ShowPrices || Bezahlung != PaymentType.Invoice)
						Html += @"
            <tr>
                <td>" + HttpUtility.HtmlEncode(string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_Tax, tk.Value, tk.Key, nettoSummen[tk.Key])).Replace("\n", "<br />").Replace(" ", "&nbsp;") + "</td>" + @"
                <td align=""right"" valign=""top"">" + string.Format("{0:C2}", tv) + @"&nbsp;&nbsp;</td>
            </tr>";

					tx += tv;
				}

				if (documentNetPrices)
				{
					// In net mode the total is rebuilt as net plus the summed tax rather than
					// taken from the running gross, so net 100.00 and tax 19.00 print 119.00. In
					// gross mode grnet is kept as it is.
					grnet = gnet + tx;
				}

				if (Print.Lieferscheine.ShowPrices || Bezahlung != PaymentType.Invoice)
				{
					if (!documentNetPrices)
					{
						Html += @"
            <tr><td colspan=""2"">&nbsp;</td></tr>
            <tr>
                <td>" + HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_NetSum) + @"</td>
                <td align=""right"">" + string.Format("{0:C2}", gnet) + @"&nbsp;&nbsp;</td>
            </tr>";
					}

					Html += @"
            <tr><td colspan=""2"">&nbsp;</td></tr>
            <tr>
                <td><strong>" + HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_Total) + @"</strong></td>
                <td align=""right"">" + string.Format("{0:C2}", grnet) + @"&nbsp;&nbsp;</td>
            </tr>
            <tr><td colspan=""2"">&nbsp;</td></tr>
        </table>";
				}

				// The discountable note is printed whether or not prices are shown.
				Html += @"
        <p>" + HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_Discountable) + @"</p>";

				Html += @"
        <table width=""100%"" style=""margin-Bottom: 0;"">
            <tr>
                <td>" + HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_BonDate) + @"</td>
                <td>" + Record.CreateDate.ToString() + @"</td>
            </tr>
            <tr>
                <td>" + HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_BonDeliveryListNumber) + @"</td>
                <td>" + HttpUtility.HtmlEncode(Record.NumberFormatted) + @"</td>
            </tr>";

				// Every payment type other than invoice needs Record.Invoice to hold a value,
				// since reading .Value on an empty nullable throws.
				if (Bezahlung != PaymentType.Invoice)
				{
					Html += @"
            <tr>
                <td>" + HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_BonInvoiceNumber) + @"</td>
                <td>" + HttpUtility.HtmlEncode(Rechnung.NachId(Record.Invoice.Value).NumberFormatted) + @"</td>
            </tr>";
				}

				Html += @"
            <tr>
                <td>" + HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_TerminalNumber) + @"</td>
                <td>" + Terminal.standortnummer.ToString() + @"</td>
            </tr>
            <tr>
                <td>" + HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_Cashier) + @"</td>
                <td>" + HttpUtility.HtmlEncode(Global.CurrentUser.Name) + @"</td>
            </tr>";

				// The customer's Parent is looked up and printed in place of the customer; when
				// that lookup returns null, the customer itself is used.
				if (Record.CustomerId != null && Record.CustomerId != Guid.Empty)
				{
					var kunde = Kunde.NachId(Record.CustomerId.Value);
					var endkunde = Kunde.NachId(kunde.Parent);
					if (endkunde == null)
					{
						endkunde = kunde;
					}

					Html += @"
            <tr>
                <td>" + HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_Customer) + @"</td>
                <td>" + HttpUtility.HtmlEncode(endkunde.NumberFormatted) + @"</td>
            </tr>";

					// The condition groups as (no company name and printName 0) or printName 1, so
					// printName 1 always prints the person's name.
					if (String.IsNullOrWhiteSpace(endkunde.CompanyName) && Print.printName == 0 || Print.printName == 1)
					{
						Html += @"
            <tr>
                <td colspan=""2"">&nbsp;&nbsp;&nbsp;" + HttpUtility.HtmlEncode(endkunde.FirstName + " " + endkunde.LastName) + @"</td>
            </tr>";
					}

					if (!String.IsNullOrWhiteSpace(endkunde.CompanyName))
					{
						Html += @"
            <tr>
                <td colspan=""2"">&nbsp;&nbsp;&nbsp;" + HttpUtility.HtmlEncode(endkunde.CompanyName) + @"</td>
            </tr>";
					}
				}

				if (!string.IsNullOrWhiteSpace(Referenz))
				{
					Html += @"
            <tr>
                <td colspan=""2"">" + HttpUtility.HtmlEncode(String.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_Reference, Referenz)) + @"</td>
            </tr>";
				}

				// A captured signature is embedded as a data-URI image; without one, an empty
				// bordered row leaves space to sign by hand.
				if (Unterschrift != null)
				{
					Html += @"
            <tr>
                <td colspan=""2"" align=""center""><img src=""" + Global.ImageToB64Uri(Unterschrift) + @""" /></td>
            </tr>";
				}
				else
				{
					Html += @"
            <tr>
                <td colspan=""2"" style=""border-bottom: 2px solid #000; height: 3em;""></td>
            </tr>";
				}

				Html += @"
            <tr>
                <td colspan=""2"" align=""center"">" + HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_Signature) + @"</td>
            </tr>
        </table>";

				// The footer uses the same placeholders as the header. After encoding, newlines
				// become <br /> and the result is trimmed.
				if (Print.Lieferscheine.PrintFusstext)
				{
					Html += @"
        <p align=""center"">
            " + HttpUtility.HtmlEncode(Print.Lieferscheine.Fusstext
						.Replace("[company_name]", Terminal.companyName)
						.Replace("[devision_name]", Core.DevisionName)
						.Replace("[devision_address]", Core.DevisionAdress)
						.Replace("[devision_street]", Core.DevisionStreet)
						.Replace("[devision_streetnumber]", Core.DevisionNumber)
						.Replace("[devision_zipcode]", Core.DevisionZip)
						.Replace("[devision_city]", Core.DevisionCity)
						.Replace("[devision_ustid]", Core.DevisionUstid)).Replace("\n", "<br />").Trim() + @"
        </p>";
				}

				// The footer logo is a fixed embedded resource, not the configured header logo.
				if (Print.Lieferscheine.PrintFusslogo)
				{
					Html += @"
        <p align=""center"" style=""padding-top: 25%;"" style=""margin-bottom: 0;"">
            <img src=""" + Global.ImageToB64Uri(Resources.quasi_mix) + @""" />
        </p>";
				}

				// The card-payment slip is encoded and wrapped in pre so that its fixed-width
				// lines keep their layout.
				if (!string.IsNullOrWhiteSpace(ECBeleg))
				{
					Html += @"
        <p style=""text-align: center; font-size: 1.5em; padding-bottom:1em;"">" + HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_CardPaymentReciept) + @"</p>
        <pre style=""font-family: monospace; font-size: 1.2em; border-top: 2px solid #000; padding-top:1em; margin: 0 auto;"">
             " + HttpUtility.HtmlEncode(ECBeleg) + @"
        </pre>";
				}

				Html += @"
    </body>
</html>";

				// The file name uses the number passed in, while the body prints
				// Record.NumberFormatted. An existing file of the same name is overwritten.
				TempPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Quasimix", "Lieferschein Bon " + Lieferscheinnummer + ".htm");
				// WriteAllText without an encoding argument writes UTF-8, which matches the
				// charset declared in the head.
				System.IO.File.WriteAllText(TempPath, Html);

				return TempPath;
			}

			#endregion
		}
	}
}
