namespace BRANELOR.Kasse {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class _strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal _strings() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BRANELOR.Kasse._strings", typeof(_strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string Bills_Manager_OrderCollection_HTML_Page {
            get {
                return ResourceManager.GetString("Bills.Manager.OrderCollection.HTML.Page", resourceCulture);
            }
        }

        internal static string Bills_Manager_OrderCollection_HTML_Page2 {
            get {
                return ResourceManager.GetString("Bills.Manager.OrderCollection.HTML.Page2", resourceCulture);
            }
        }
        
        internal static string BRANELOR_Kasse_Forms_NewMainForm_Anmeldung_ErrorLabel {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Anmeldung.ErrorLabel", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Anmeldung_LoggedInUserLabel {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Anmeldung.LoggedInUserLabel", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Anmeldung_NotLoggedInMessage {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Anmeldung.NotLoggedInMessage", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Anmeldung_PinLabel {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Anmeldung.PinLabel", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Anmeldung_UserLabel {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Anmeldung.UserLabel", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Betonmengenwahl_AdditiveLabel {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Betonmengenwahl.AdditiveLabel", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Betonmengenwahl_PortionLabel {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Betonmengenwahl.PortionLabel", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Betonmengenwahl_TotalWeightLabel {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Betonmengenwahl.TotalWeightLabel", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Amount {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4Amount", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4CustomerCharge {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4CustomerCharge", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4CustomerChargeTax {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4CustomerChargeTax", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4CustomerDiscount {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4CustomerDiscount", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4CustomerNumber {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4CustomerNumber", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Datum {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4Datum", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4DeliveryDate {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4DeliveryDate", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4DeliveryNo {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4DeliveryNo", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Discount {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4Discount", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4FixedPrice {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4FixedPrice", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4FootNotice {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4FootNotice", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4FootNotice_1 {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4FootNotice.1", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4FootNotice_2 {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4FootNotice.2", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4FootNotice_3 {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4FootNotice.3", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4FootNotice_4 {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4FootNotice.4", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4GrandTotal {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4GrandTotal", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Guest {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4Guest", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4InvoiceNo {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4InvoiceNo", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Items {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4Items", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Kennzeichen {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4Kennzeichen", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4NettoSum {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4NettoSum", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Number {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4Number", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4PaymentType {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4PaymentType", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4PickupCustomer {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4PickupCustomer", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Price {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4Price", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Product {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4Product", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Reference {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4Reference", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4SignatureCashier {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4SignatureCashier", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4SignatureCustomer {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4SignatureCustomer", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Sum {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4Sum", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Tax {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4Tax", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4TaxID {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4TaxID", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4TaxItem {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4TaxItem", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4TaxNo {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4TaxNo", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Timetable1 {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4Timetable1", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Timetable2 {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4Timetable2", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Timetable3 {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4Timetable3", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Timetable4 {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4Timetable4", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Timetable5 {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4Timetable5", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Timetable6 {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4Timetable6", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Timetable7 {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4Timetable7", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Unit {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.A4Unit", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_AccountBalance {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.AccountBalance", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_AccountTax {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.AccountTax", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_BonDate {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.BonDate", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_BonDeliveryListNumber {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.BonDeliveryListNumber", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_BonId {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.BonId", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_BonInvoiceHeadlineDeliveryList {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.BonInvoiceHeadlineDeliveryList", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_BonInvoiceHeadlineDeliveryListBill {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.BonInvoiceHeadlineDeliveryListBill", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_BonInvoiceNumber {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.BonInvoiceNumber", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_BonInvoiceWaterAmount {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.BonInvoiceWaterAmount", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_CardPaymentReciept {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.CardPaymentReciept", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_Cashier {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.Cashier", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_Customer {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.Customer", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_ArticleHeadline {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.HtmlBon.ArticleHeadline", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_BulkPrice {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.HtmlBon.BulkPrice", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_ConcreteAtOnce {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.HtmlBon.ConcreteAtOnce", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_ConcretePortions {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.HtmlBon.ConcretePortions", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_ConcreteVariableAmount {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.HtmlBon.ConcreteVariableAmount", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_ConcreteWithAdditive {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.HtmlBon.ConcreteWithAdditive", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_ConcreteWithoutAdditive {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.HtmlBon.ConcreteWithoutAdditive", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_CustomerDiscount {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.HtmlBon.CustomerDiscount", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_Discount {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.HtmlBon.Discount", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_Discountable {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.HtmlBon.Discountable", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_FixedPrice {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.HtmlBon.FixedPrice", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_NetSum {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.HtmlBon.NetSum", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_PriceHeadline {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.HtmlBon.PriceHeadline", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_Subtotal {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.HtmlBon.Subtotal", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_Tax {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.HtmlBon.Tax", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_Total {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.HtmlBon.Total", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_PaymentCard {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.PaymentCard", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_PaymentCash {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.PaymentCash", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_PaymentInvoice {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.PaymentInvoice", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupAtOnce {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.PickupAtOnce", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupBrutto {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.PickupBrutto", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupCashier {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.PickupCashier", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupCode {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.PickupCode", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupContents {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.PickupContents", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupDate {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.PickupDate", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupDeliveryListNumber {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.PickupDeliveryListNumber", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupHeadline {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.PickupHeadline", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupId {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.PickupId", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupInvoiceNumber {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.PickupInvoiceNumber", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupPortions {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.PickupPortions", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupPortionsize {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.PickupPortionsize", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupPortionType {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.PickupPortionType", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupPortionweight {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.PickupPortionweight", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupProduct {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.PickupProduct", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupReference {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.PickupReference", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupSingle {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.PickupSingle", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupTerminal {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.PickupTerminal", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupTotalAmount {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.PickupTotalAmount", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupTotalWeight {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.PickupTotalWeight", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupVariable {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.PickupVariable", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_Reference {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.Reference", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_Signature {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.Signature", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Cart_TerminalNumber {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Cart.TerminalNumber", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Kartenzahlung_Abort {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Kartenzahlung.Abort", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Kartenzahlung_Error {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Kartenzahlung.Error", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Kartenzahlung_Fail {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Kartenzahlung.Fail", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Kartenzahlung_FailMessage {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Kartenzahlung.FailMessage", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Kartenzahlung_Hint {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Kartenzahlung.Hint", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Kartenzahlung_Message {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Kartenzahlung.Message", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Kartenzahlung_NotSupported {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Kartenzahlung.NotSupported", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Kartenzahlung_PaymentFailed {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Kartenzahlung.PaymentFailed", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Kartenzahlung_Timeout {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Kartenzahlung.Timeout", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Kartenzahlung_Unknown {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Kartenzahlung.Unknown", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Kassenbon_ExportDirectoryNotFound {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Kassenbon.ExportDirectoryNotFound", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Kassenbon_ExportDirectoryNotFoundTitle {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Kassenbon.ExportDirectoryNotFoundTitle", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Kassenbon_ExportFilename {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Kassenbon.ExportFilename", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Kundenwahl_LoginFailed {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Kundenwahl.LoginFailed", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Kundenwahl_PinError {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Kundenwahl.PinError", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Kundenwahl_UnknownUUID {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Kundenwahl.UnknownUUID", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Ladungswarnung_Message {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Ladungswarnung.Message", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Lieferschein_FilenameDeliveryList {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Lieferschein.FilenameDeliveryList", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Lieferschein_FilenameInvoice {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Lieferschein.FilenameInvoice", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Produktauswahl_EnterAmountMessage {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Produktauswahl.EnterAmountMessage", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Produktauswahl_EnterDiscountMessage {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Produktauswahl.EnterDiscountMessage", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Produktauswahl_EnterFixedPriceMessage {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Produktauswahl.EnterFixedPriceMessage", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Produktauswahl_EnterPLUMessage {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Produktauswahl.EnterPLUMessage", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Produktauswahl_EnterTaxMessage {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Produktauswahl.EnterTaxMessage", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Produktauswahl_NoProductFound {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Produktauswahl.NoProductFound", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_Produktsuche_EmptyCategory {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.Produktsuche.EmptyCategory", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_NewMainForm_SyncSuccess {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.NewMainForm.SyncSuccess", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_TerminalRegisterForm_ApiError {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.TerminalRegisterForm.ApiError", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_TerminalRegisterForm_ApiError2 {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.TerminalRegisterForm.ApiError2", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_TerminalRegisterForm_ApiError3 {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.TerminalRegisterForm.ApiError3", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_TerminalRegisterForm_DbError {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.TerminalRegisterForm.DbError", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_TerminalRegisterForm_DbError2 {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.TerminalRegisterForm.DbError2", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_TerminalRegisterForm_ErrorTitle {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.TerminalRegisterForm.ErrorTitle", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Forms_TerminalRegisterForm_PasswordError {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Forms.TerminalRegisterForm.PasswordError", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Program_GeneratePasswordHash_ErrorHeadline {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Program.GeneratePasswordHash.ErrorHeadline", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Program_GeneratePasswordHash_ErrorMessage {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Program.GeneratePasswordHash.ErrorMessage", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Program_UpgradeDatabase_ErrorHeadline {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Program.UpgradeDatabase.ErrorHeadline", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Program_UpgradeDatabase_ErrorMessage {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Program.UpgradeDatabase.ErrorMessage", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Program_UpgradeDatabase_UsersGeneratedHeadline {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Program.UpgradeDatabase.UsersGeneratedHeadline", resourceCulture);
            }
        }

        internal static string BRANELOR_Kasse_Program_UpgradeDatabase_UsersGeneratedMessage {
            get {
                return ResourceManager.GetString("BRANELOR.Kasse.Program.UpgradeDatabase.UsersGeneratedMessage", resourceCulture);
            }
        }
    }
}
