// Stands in for s2industries.ZUGFeRD.InvoiceDescriptor of the ZUGFeRD library (not served): holds the
// invoice data the callers set (seller, buyer, notes, line items, taxes, totals, payment) and saves it
// as a UN/CEFACT Cross Industry Invoice (CII) XML document.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace s2industries.ZUGFeRD
{
    public class GlobalID
    {
        public string SchemeID { get; set; }
        public string ID { get; set; }
    }

    public class Party
    {
        public string Name { get; set; }
        public string Postcode { get; set; }
        public string City { get; set; }
        public string Street { get; set; }
        public CountryCodes Country { get; set; }
        public string ID { get; set; }
        public GlobalID GlobalID { get; set; }
        public string Receiver { get; set; }
    }

    public class Contact
    {
        public string Name { get; set; }
        public string OrgUnit { get; set; }
        public string EmailAddress { get; set; }
        public string PhoneNo { get; set; }
        public string FaxNo { get; set; }
    }

    public class TradeLineItem
    {
        public string LineID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public QuantityCodes UnitCode { get; set; }
        public decimal? UnitQuantity { get; set; }
        public decimal? GrossUnitPrice { get; set; }
        public decimal? NetUnitPrice { get; set; }
        public decimal BilledQuantity { get; set; }
        public decimal LineTotalAmount { get; set; }
        public TaxTypes TaxType { get; set; }
        public TaxCategoryCodes TaxCategoryCode { get; set; }
        public decimal TaxPercent { get; set; }
        public string Comment { get; set; }
        public GlobalID GlobalID { get; set; }
        public string SellerAssignedID { get; set; }
    }

    public class InvoiceDescriptor
    {
        private class Note { public string Content; public SubjectCodes SubjectCode; }
        private class Tax { public decimal BasisAmount; public decimal Percent; public TaxTypes TypeCode; public TaxCategoryCodes? CategoryCode; public decimal? AllowanceChargeBasisAmount; }
        private class PaymentTerms { public string Description; public DateTime? DueDate; public int? DueDays; public decimal? Percentage; public decimal? BaseAmount; }

        public string InvoiceNo { get; set; }
        public DateTime InvoiceDate { get; set; }
        public CurrencyCodes Currency { get; set; }
        public string InvoiceNoAsReference { get; set; }
        public string Name { get; set; }
        public string ReferenceOrderNo { get; set; }
        public string BusinessProcess { get; set; }
        public DateTime? ActualDeliveryDate { get; set; }

        public Party Buyer { get; private set; }
        public Party Seller { get; private set; }
        public Contact BuyerContact { get; private set; }
        public Contact SellerContact { get; private set; }
        public List<TradeLineItem> TradeLineItems { get; } = new List<TradeLineItem>();

        private readonly List<Note> notes = new List<Note>();
        private readonly List<Tax> taxes = new List<Tax>();
        private readonly List<PaymentTerms> paymentTerms = new List<PaymentTerms>();
        private readonly List<KeyValuePair<string, TaxRegistrationSchemeID>> buyerTaxRegistration = new List<KeyValuePair<string, TaxRegistrationSchemeID>>();
        private readonly List<KeyValuePair<string, TaxRegistrationSchemeID>> sellerTaxRegistration = new List<KeyValuePair<string, TaxRegistrationSchemeID>>();
        private KeyValuePair<string, ElectronicAddressSchemeIdentifiers>? buyerElectronicAddress;
        private KeyValuePair<string, ElectronicAddressSchemeIdentifiers>? sellerElectronicAddress;
        private decimal lineTotalAmount, chargeTotalAmount, allowanceTotalAmount, taxBasisAmount, taxTotalAmount, grandTotalAmount, duePayableAmount, totalPrepaidAmount;
        private decimal? roundingAmount;
        private PaymentMeansTypeCodes paymentMeansType = PaymentMeansTypeCodes.Unknown;
        private string paymentMeansInformation;

        public static InvoiceDescriptor CreateInvoice(string invoiceNo, DateTime invoiceDate, CurrencyCodes currency, string invoiceNoAsReference = "")
        {
            return new InvoiceDescriptor { InvoiceNo = invoiceNo, InvoiceDate = invoiceDate, Currency = currency, InvoiceNoAsReference = invoiceNoAsReference };
        }

        public void AddNote(string note, SubjectCodes subjectCode = SubjectCodes.Unknown)
        {
            notes.Add(new Note { Content = note, SubjectCode = subjectCode });
        }

        public void SetBuyer(string name, string postcode, string city, string street, CountryCodes country, string id = null, GlobalID globalID = null, string receiver = "")
        {
            Buyer = new Party { Name = name, Postcode = postcode, City = city, Street = street, Country = country, ID = id, GlobalID = globalID, Receiver = receiver };
        }

        public void SetSeller(string name, string postcode, string city, string street, CountryCodes country, string id = null, GlobalID globalID = null)
        {
            Seller = new Party { Name = name, Postcode = postcode, City = city, Street = street, Country = country, ID = id, GlobalID = globalID };
        }

        public void SetBuyerContact(string name, string orgunit = "", string emailAddress = "", string phoneno = "", string faxno = "")
        {
            BuyerContact = new Contact { Name = name, OrgUnit = orgunit, EmailAddress = emailAddress, PhoneNo = phoneno, FaxNo = faxno };
        }

        public void SetSellerContact(string name = "", string orgunit = "", string emailAddress = "", string phoneno = "", string faxno = "")
        {
            SellerContact = new Contact { Name = name, OrgUnit = orgunit, EmailAddress = emailAddress, PhoneNo = phoneno, FaxNo = faxno };
        }

        public void AddBuyerTaxRegistration(string no, TaxRegistrationSchemeID schemeID)
        {
            buyerTaxRegistration.Add(new KeyValuePair<string, TaxRegistrationSchemeID>(no, schemeID));
        }

        public void AddSellerTaxRegistration(string no, TaxRegistrationSchemeID schemeID)
        {
            sellerTaxRegistration.Add(new KeyValuePair<string, TaxRegistrationSchemeID>(no, schemeID));
        }

        public void SetBuyerElectronicAddress(string address, ElectronicAddressSchemeIdentifiers electronicAddressSchemeID)
        {
            buyerElectronicAddress = new KeyValuePair<string, ElectronicAddressSchemeIdentifiers>(address, electronicAddressSchemeID);
        }

        public void SetSellerElectronicAddress(string address, ElectronicAddressSchemeIdentifiers electronicAddressSchemeID)
        {
            sellerElectronicAddress = new KeyValuePair<string, ElectronicAddressSchemeIdentifiers>(address, electronicAddressSchemeID);
        }

        public TradeLineItem AddTradeLineItem(string lineID, string name, string description, QuantityCodes unitCode, decimal? unitQuantity, decimal? grossUnitPrice, decimal? netUnitPrice,
            decimal billedQuantity, decimal lineTotalAmount, TaxTypes taxType, TaxCategoryCodes categoryCode, decimal taxPercent, string comment = null, GlobalID id = null, string sellerAssignedID = "")
        {
            TradeLineItem item = new TradeLineItem
            {
                LineID = lineID, Name = name, Description = description, UnitCode = unitCode, UnitQuantity = unitQuantity, GrossUnitPrice = grossUnitPrice,
                NetUnitPrice = netUnitPrice, BilledQuantity = billedQuantity, LineTotalAmount = lineTotalAmount, TaxType = taxType, TaxCategoryCode = categoryCode,
                TaxPercent = taxPercent, Comment = comment, GlobalID = id, SellerAssignedID = sellerAssignedID
            };
            TradeLineItems.Add(item);
            return item;
        }

        public void AddApplicableTradeTax(decimal basisAmount, decimal percent, TaxTypes typeCode, TaxCategoryCodes? categoryCode = null, decimal? allowanceChargeBasisAmount = null, TaxExemptionReasonCodes? exemptionReasonCode = null)
        {
            taxes.Add(new Tax { BasisAmount = basisAmount, Percent = percent, TypeCode = typeCode, CategoryCode = categoryCode, AllowanceChargeBasisAmount = allowanceChargeBasisAmount });
        }

        public void SetTotals(decimal lineTotalAmount, decimal chargeTotalAmount, decimal allowanceTotalAmount, decimal taxBasisAmount, decimal taxTotalAmount, decimal grandTotalAmount,
            decimal duePayableAmount, decimal totalPrepaidAmount, decimal? roundingAmount = null)
        {
            this.lineTotalAmount = lineTotalAmount;
            this.chargeTotalAmount = chargeTotalAmount;
            this.allowanceTotalAmount = allowanceTotalAmount;
            this.taxBasisAmount = taxBasisAmount;
            this.taxTotalAmount = taxTotalAmount;
            this.grandTotalAmount = grandTotalAmount;
            this.duePayableAmount = duePayableAmount;
            this.totalPrepaidAmount = totalPrepaidAmount;
            this.roundingAmount = roundingAmount;
        }

        public void AddTradePaymentTerms(string description, DateTime? dueDate = null, PaymentTermsType? paymentTermsType = null, int? dueDays = null, decimal? percentage = null, decimal? baseAmount = null)
        {
            paymentTerms.Add(new PaymentTerms { Description = description, DueDate = dueDate, DueDays = dueDays, Percentage = percentage, BaseAmount = baseAmount });
        }

        public void SetPaymentMeans(PaymentMeansTypeCodes paymentCode, string information = "", string identifikationsnummer = null, string mandatsnummer = null)
        {
            paymentMeansType = paymentCode;
            paymentMeansInformation = information;
        }

        /// <summary>Writes the invoice as CII XML into the stream (left open).</summary>
        public void Save(Stream stream, ZUGFeRDVersion version, Profile profile, ZUGFeRDFormats format)
        {
            const string rsm = "urn:un:unece:uncefact:data:standard:CrossIndustryInvoice:100";
            const string ram = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100";
            const string udt = "urn:un:unece:uncefact:data:standard:UnqualifiedDataType:100";
            XmlWriterSettings settings = new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true, CloseOutput = false };
            using (XmlWriter w = XmlWriter.Create(stream, settings))
            {
                w.WriteStartDocument();
                w.WriteStartElement("rsm", "CrossIndustryInvoice", rsm);
                w.WriteAttributeString("xmlns", "ram", null, ram);
                w.WriteAttributeString("xmlns", "udt", null, udt);

                w.WriteStartElement("rsm", "ExchangedDocumentContext", rsm);
                if (!string.IsNullOrEmpty(BusinessProcess))
                {
                    w.WriteStartElement("ram", "BusinessProcessSpecifiedDocumentContextParameter", ram);
                    w.WriteElementString("ram", "ID", ram, BusinessProcess);
                    w.WriteEndElement();
                }
                w.WriteStartElement("ram", "GuidelineSpecifiedDocumentContextParameter", ram);
                w.WriteElementString("ram", "ID", ram, GuidelineId(version, profile));
                w.WriteEndElement();
                w.WriteEndElement();

                w.WriteStartElement("rsm", "ExchangedDocument", rsm);
                w.WriteElementString("ram", "ID", ram, InvoiceNo);
                if (!string.IsNullOrEmpty(Name)) w.WriteElementString("ram", "Name", ram, Name);
                w.WriteElementString("ram", "TypeCode", ram, "380");
                WriteDate(w, "IssueDateTime", InvoiceDate, ram, udt);
                foreach (Note note in notes)
                {
                    w.WriteStartElement("ram", "IncludedNote", ram);
                    w.WriteElementString("ram", "Content", ram, note.Content);
                    if (note.SubjectCode != SubjectCodes.Unknown) w.WriteElementString("ram", "SubjectCode", ram, note.SubjectCode.ToString());
                    w.WriteEndElement();
                }
                w.WriteEndElement();

                w.WriteStartElement("rsm", "SupplyChainTradeTransaction", rsm);
                foreach (TradeLineItem item in TradeLineItems)
                {
                    w.WriteStartElement("ram", "IncludedSupplyChainTradeLineItem", ram);
                    w.WriteStartElement("ram", "AssociatedDocumentLineDocument", ram);
                    w.WriteElementString("ram", "LineID", ram, item.LineID);
                    if (!string.IsNullOrEmpty(item.Comment)) { w.WriteStartElement("ram", "IncludedNote", ram); w.WriteElementString("ram", "Content", ram, item.Comment); w.WriteEndElement(); }
                    w.WriteEndElement();
                    w.WriteStartElement("ram", "SpecifiedTradeProduct", ram);
                    if (!string.IsNullOrEmpty(item.SellerAssignedID)) w.WriteElementString("ram", "SellerAssignedID", ram, item.SellerAssignedID);
                    w.WriteElementString("ram", "Name", ram, item.Name ?? "");
                    if (!string.IsNullOrEmpty(item.Description)) w.WriteElementString("ram", "Description", ram, item.Description);
                    w.WriteEndElement();
                    w.WriteStartElement("ram", "SpecifiedLineTradeAgreement", ram);
                    if (item.GrossUnitPrice.HasValue) WritePrice(w, "GrossPriceProductTradePrice", item.GrossUnitPrice.Value, item.UnitQuantity, item.UnitCode, ram);
                    WritePrice(w, "NetPriceProductTradePrice", item.NetUnitPrice ?? 0m, item.UnitQuantity, item.UnitCode, ram);
                    w.WriteEndElement();
                    w.WriteStartElement("ram", "SpecifiedLineTradeDelivery", ram);
                    WriteQuantity(w, "BilledQuantity", item.BilledQuantity, item.UnitCode, ram);
                    w.WriteEndElement();
                    w.WriteStartElement("ram", "SpecifiedLineTradeSettlement", ram);
                    WriteTax(w, null, item.TaxType, item.TaxCategoryCode, null, item.TaxPercent, ram);
                    w.WriteStartElement("ram", "SpecifiedTradeSettlementLineMonetarySummation", ram);
                    w.WriteElementString("ram", "LineTotalAmount", ram, Amount(item.LineTotalAmount));
                    w.WriteEndElement();
                    w.WriteEndElement();
                    w.WriteEndElement();
                }

                w.WriteStartElement("ram", "ApplicableHeaderTradeAgreement", ram);
                if (!string.IsNullOrEmpty(Buyer?.Receiver)) w.WriteElementString("ram", "BuyerReference", ram, Buyer.Receiver);
                WriteParty(w, "SellerTradeParty", Seller, SellerContact, sellerElectronicAddress, sellerTaxRegistration, ram);
                WriteParty(w, "BuyerTradeParty", Buyer, BuyerContact, buyerElectronicAddress, buyerTaxRegistration, ram);
                if (!string.IsNullOrEmpty(ReferenceOrderNo))
                {
                    w.WriteStartElement("ram", "BuyerOrderReferencedDocument", ram);
                    w.WriteElementString("ram", "IssuerAssignedID", ram, ReferenceOrderNo);
                    w.WriteEndElement();
                }
                w.WriteEndElement();

                w.WriteStartElement("ram", "ApplicableHeaderTradeDelivery", ram);
                if (ActualDeliveryDate.HasValue)
                {
                    w.WriteStartElement("ram", "ActualDeliverySupplyChainEvent", ram);
                    WriteDate(w, "OccurrenceDateTime", ActualDeliveryDate.Value, ram, udt);
                    w.WriteEndElement();
                }
                w.WriteEndElement();

                w.WriteStartElement("ram", "ApplicableHeaderTradeSettlement", ram);
                if (!string.IsNullOrEmpty(InvoiceNoAsReference)) w.WriteElementString("ram", "PaymentReference", ram, InvoiceNoAsReference);
                w.WriteElementString("ram", "InvoiceCurrencyCode", ram, Currency.ToString());
                if (paymentMeansType != PaymentMeansTypeCodes.Unknown)
                {
                    w.WriteStartElement("ram", "SpecifiedTradeSettlementPaymentMeans", ram);
                    w.WriteElementString("ram", "TypeCode", ram, ((int)paymentMeansType).ToString(CultureInfo.InvariantCulture));
                    if (!string.IsNullOrEmpty(paymentMeansInformation)) w.WriteElementString("ram", "Information", ram, paymentMeansInformation);
                    w.WriteEndElement();
                }
                foreach (Tax tax in taxes)
                {
                    WriteTax(w, tax.BasisAmount, tax.TypeCode, tax.CategoryCode, tax.AllowanceChargeBasisAmount, tax.Percent, ram);
                }
                foreach (PaymentTerms terms in paymentTerms)
                {
                    w.WriteStartElement("ram", "SpecifiedTradePaymentTerms", ram);
                    if (!string.IsNullOrEmpty(terms.Description)) w.WriteElementString("ram", "Description", ram, terms.Description);
                    if (terms.DueDate.HasValue) WriteDate(w, "DueDateDateTime", terms.DueDate.Value, ram, udt);
                    w.WriteEndElement();
                }
                w.WriteStartElement("ram", "SpecifiedTradeSettlementHeaderMonetarySummation", ram);
                w.WriteElementString("ram", "LineTotalAmount", ram, Amount(lineTotalAmount));
                w.WriteElementString("ram", "ChargeTotalAmount", ram, Amount(chargeTotalAmount));
                w.WriteElementString("ram", "AllowanceTotalAmount", ram, Amount(allowanceTotalAmount));
                w.WriteElementString("ram", "TaxBasisTotalAmount", ram, Amount(taxBasisAmount));
                w.WriteStartElement("ram", "TaxTotalAmount", ram);
                w.WriteAttributeString("currencyID", Currency.ToString());
                w.WriteString(Amount(taxTotalAmount));
                w.WriteEndElement();
                if (roundingAmount.HasValue) w.WriteElementString("ram", "RoundingAmount", ram, Amount(roundingAmount.Value));
                w.WriteElementString("ram", "GrandTotalAmount", ram, Amount(grandTotalAmount));
                w.WriteElementString("ram", "TotalPrepaidAmount", ram, Amount(totalPrepaidAmount));
                w.WriteElementString("ram", "DuePayableAmount", ram, Amount(duePayableAmount));
                w.WriteEndElement();
                w.WriteEndElement();

                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndDocument();
            }
        }

        private static string GuidelineId(ZUGFeRDVersion version, Profile profile)
        {
            // ZUGFeRD 2.3 with the XRechnung profile, the one profile written here.
            return "urn:cen.eu:en16931:2017#compliant#urn:xeinkauf.de:kosit:xrechnung_3.0";
        }

        private static string Amount(decimal value)
        {
            return Math.Round(value, 2, MidpointRounding.AwayFromZero).ToString("0.00", CultureInfo.InvariantCulture);
        }

        private static string UnitCode(QuantityCodes code)
        {
            switch (code)
            {
                case QuantityCodes.Item: return "C62";
                case QuantityCodes.Percent: return "P1";
                case QuantityCodes.Unknown: return "C62";
                default: return code.ToString();
            }
        }

        private static void WriteDate(XmlWriter w, string name, DateTime date, string ram, string udt)
        {
            w.WriteStartElement("ram", name, ram);
            w.WriteStartElement("udt", "DateTimeString", udt);
            w.WriteAttributeString("format", "102");
            w.WriteString(date.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
            w.WriteEndElement();
            w.WriteEndElement();
        }

        private static void WriteQuantity(XmlWriter w, string name, decimal quantity, QuantityCodes unit, string ram)
        {
            w.WriteStartElement("ram", name, ram);
            w.WriteAttributeString("unitCode", UnitCode(unit));
            w.WriteString(quantity.ToString("0.####", CultureInfo.InvariantCulture));
            w.WriteEndElement();
        }

        private static void WritePrice(XmlWriter w, string name, decimal price, decimal? basisQuantity, QuantityCodes unit, string ram)
        {
            w.WriteStartElement("ram", name, ram);
            w.WriteElementString("ram", "ChargeAmount", ram, price.ToString("0.00##", CultureInfo.InvariantCulture));
            if (basisQuantity.HasValue) WriteQuantity(w, "BasisQuantity", basisQuantity.Value, unit, ram);
            w.WriteEndElement();
        }

        private static void WriteTax(XmlWriter w, decimal? basisAmount, TaxTypes type, TaxCategoryCodes? category, decimal? allowanceChargeBasisAmount, decimal percent, string ram)
        {
            w.WriteStartElement("ram", "ApplicableTradeTax", ram);
            if (basisAmount.HasValue) w.WriteElementString("ram", "CalculatedAmount", ram, Amount(basisAmount.Value * percent / 100m));
            w.WriteElementString("ram", "TypeCode", ram, type.ToString());
            if (basisAmount.HasValue) w.WriteElementString("ram", "BasisAmount", ram, Amount(basisAmount.Value));
            if (allowanceChargeBasisAmount.HasValue) w.WriteElementString("ram", "AllowanceChargeBasisAmount", ram, Amount(allowanceChargeBasisAmount.Value));
            if (category.HasValue) w.WriteElementString("ram", "CategoryCode", ram, category.Value.ToString());
            w.WriteElementString("ram", "RateApplicablePercent", ram, percent.ToString("0.##", CultureInfo.InvariantCulture));
            w.WriteEndElement();
        }

        private static void WriteParty(XmlWriter w, string name, Party party, Contact contact, KeyValuePair<string, ElectronicAddressSchemeIdentifiers>? address,
            List<KeyValuePair<string, TaxRegistrationSchemeID>> registrations, string ram)
        {
            if (party == null) return;
            w.WriteStartElement("ram", name, ram);
            if (!string.IsNullOrEmpty(party.ID)) w.WriteElementString("ram", "ID", ram, party.ID);
            if (party.GlobalID != null)
            {
                w.WriteStartElement("ram", "GlobalID", ram);
                w.WriteAttributeString("schemeID", party.GlobalID.SchemeID ?? "");
                w.WriteString(party.GlobalID.ID ?? "");
                w.WriteEndElement();
            }
            w.WriteElementString("ram", "Name", ram, party.Name ?? "");
            if (contact != null)
            {
                w.WriteStartElement("ram", "DefinedTradeContact", ram);
                if (!string.IsNullOrEmpty(contact.Name)) w.WriteElementString("ram", "PersonName", ram, contact.Name);
                if (!string.IsNullOrEmpty(contact.OrgUnit)) w.WriteElementString("ram", "DepartmentName", ram, contact.OrgUnit);
                if (!string.IsNullOrEmpty(contact.PhoneNo)) { w.WriteStartElement("ram", "TelephoneUniversalCommunication", ram); w.WriteElementString("ram", "CompleteNumber", ram, contact.PhoneNo); w.WriteEndElement(); }
                if (!string.IsNullOrEmpty(contact.FaxNo)) { w.WriteStartElement("ram", "FaxUniversalCommunication", ram); w.WriteElementString("ram", "CompleteNumber", ram, contact.FaxNo); w.WriteEndElement(); }
                if (!string.IsNullOrEmpty(contact.EmailAddress)) { w.WriteStartElement("ram", "EmailURIUniversalCommunication", ram); w.WriteElementString("ram", "URIID", ram, contact.EmailAddress); w.WriteEndElement(); }
                w.WriteEndElement();
            }
            w.WriteStartElement("ram", "PostalTradeAddress", ram);
            w.WriteElementString("ram", "PostcodeCode", ram, party.Postcode ?? "");
            w.WriteElementString("ram", "LineOne", ram, party.Street ?? "");
            w.WriteElementString("ram", "CityName", ram, party.City ?? "");
            w.WriteElementString("ram", "CountryID", ram, party.Country.ToString());
            w.WriteEndElement();
            if (address.HasValue)
            {
                w.WriteStartElement("ram", "URIUniversalCommunication", ram);
                w.WriteStartElement("ram", "URIID", ram);
                w.WriteAttributeString("schemeID", address.Value.Value == ElectronicAddressSchemeIdentifiers.EmailAddress ? "EM" : ((int)address.Value.Value).ToString("0000"));
                w.WriteString(address.Value.Key ?? "");
                w.WriteEndElement();
                w.WriteEndElement();
            }
            foreach (KeyValuePair<string, TaxRegistrationSchemeID> registration in registrations)
            {
                w.WriteStartElement("ram", "SpecifiedTaxRegistration", ram);
                w.WriteStartElement("ram", "ID", ram);
                w.WriteAttributeString("schemeID", registration.Value.ToString());
                w.WriteString(registration.Key ?? "");
                w.WriteEndElement();
                w.WriteEndElement();
            }
            w.WriteEndElement();
        }
    }
}
