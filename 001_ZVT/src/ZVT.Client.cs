/*
 * Drives a card terminal through the static CardTermNET calls, covering registration, end of day
 * and card payment. Each operation sets Busy, stops the background poller and makes one
 * CardTermNET call. It then logs the return code with its ErrorCodes text and starts a new poller.
 * Registration and payment start the poller only when the call returned 0; end of day always
 * starts it. The poller reads terminal messages, uses the paymentRunning and endOfDayRunning flags
 * to decide what a COMPLETION or ABORT means, and raises the receipt, completion and failure
 * events. Two static tables describe return codes and list countries with their currencies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace ZVT {
  /// <summary>
  /// All state is static, so every caller in the process shares one poller thread, one set of
  /// running flags and one Busy and Success pair.
  /// </summary>
  public static class Client {

    /// <summary>
    /// Lookup table from the short return codes of the CardTermNET calls to display text of the
    /// form "hex value, name, description". AddOutputElement's callers use that text as the logged
    /// state.
    /// </summary>
    public class ErrorCodes {
      /// <summary>
      /// Keys are short rather than byte because the last group starts at 0x12C, which is 300.
      /// Dictionary.Add throws on a repeated key, so each code appears here once.
      /// </summary>
      public static Dictionary<short, String> Codes = new Dictionary<short, String>();

      /// <summary>
      /// Runs once, before Codes is first touched. That makes the table complete by the time any
      /// registration, end of day or payment looks up its return code.
      /// </summary>
      static ErrorCodes() {
        Codes.Add(0x00, "0x00 OK - no error");
        Codes.Add(0x64, "0x64 THREAD_CREATE_ERROR - CreateThread Error for background thread");
        Codes.Add(0x65, "0x65 THREAD_BUSY_ERROR - Background thread already running");
        Codes.Add(0x66, "0x66 OPEN_PRINTFILE_ERROR - Print file open error");
        Codes.Add(0x67, "0x67 OPEN_PORT_ERROR - Port (serial/tcpip) open error");
        Codes.Add(0x68, "0x68 READ_PORT_ERROR - port (serial/tcpip) read error");
        Codes.Add(0x69, "0x69 SEND_PORT_ERROR - port (serial/tcpip) send error");
        Codes.Add(0x6A, "0x6A RECEIVE_CRC_ERROR - serial CRC error");
        Codes.Add(0x6B, "0x6B RECEIVE_ACK_TIMEOUT - no ACK received in TIMEOUT T2 (5sec)");
        Codes.Add(0x6C, "0x6C RECEIVE_COMPLETION_TIMEOUT - no Completion (80/84) in TIMEOUT T3 (5sec)");
        Codes.Add(0x6D, "0x6D RECEIVE_TX_TIMEOUT - transaction timeout (defined in [Port]/Timeout)");
        Codes.Add(0x6E, "0x6E RECEIVE_NACK - NAK received");
        Codes.Add(0x6F, "0x6F RECEIVE_NEGATIVE_COMPLETION - negative Completion received");
        Codes.Add(0x70, "0x70 RECEIVE_INVALID_COMPLETION - invalid completion received (no 80/84)");
        Codes.Add(0x71, "0x71 INVALID_TERMINALID - invalid terminal id (valid: 540*-546*, 750*-754*, 440*)");

        Codes.Add(0xC8, "0xC8 INPUT_CONFIG_BYTE - invalid input config byte");
        Codes.Add(0xC9, "0xC9 INPUT_SERVICE_BYTE - invalid input service byte");
        Codes.Add(0xCA, "0xCA INPUT_AMOUNT - invalid input amount");
        Codes.Add(0xCB, "0xCB INPUT_RECEIPT_NUMBER - invalid input receipt number");
        Codes.Add(0xCC, "0xCC INPUT_CURRENCY_CODE - invalid input currency code");
        Codes.Add(0xCD, "0xCD INPUT_PAYMENT_TYPE - invalid input payment type");
        Codes.Add(0xCE, "0xCE INPUT_CARD_TYPE - invalid input card type");
        Codes.Add(0xCF, "0xCF INPUT_EXPIRY_DATE - invalid input expiry date");
        Codes.Add(0xD0, "0xD0 INPUT_CARD_NUMBER - invalid input card number");
        Codes.Add(0xD1, "0xD1 INPUT_CVV_CVC - invalid input cvv or cvc");
        Codes.Add(0xD2, "0xD2 TRACE_NUMBER - invalid input trace number");
        Codes.Add(0xD3, "0xD3 INPUT_AID - invalid input AID");
        Codes.Add(0xD4, "0xD4 INPUT_PUMP_NUMBER - invalid input pump number");
        Codes.Add(0xD5, "0xD5 PREPAID_CARD_ID - invalid input prepaid card ID");
        Codes.Add(0xD6, "0xD6 PAYMENT_MODE - invalid input payment mode");
        Codes.Add(0xD7, "0xD7 PASSWORD - invalid input password");
        Codes.Add(0xD8, "0xD8 NEW_PASSWORD - invalid input new password");
        Codes.Add(0xD9, "0xD9 RECEIPT_NUMBER_FROM - invalid input receipt number from");
        Codes.Add(0xDA, "0xDA RECEIPT_NUMBER_TO - invalid input receipt number to");
        Codes.Add(0xDB, "0xDB DATE - invalid input date");
        Codes.Add(0xDC, "0xDC TIME - invalid input time");
        Codes.Add(0xDD, "0xDD ADDITIONAL_DATA - invalid input additional data");
        Codes.Add(0xDE, "0xDE TLV_CONTAINER - invalid input TLV container");
        Codes.Add(0xDF, "0xDF CLASS_INSTRUCTION - internal error");
        Codes.Add(0xE0, "0xE0 HEX_INPUT - invalid hex input for command line");

        // This group is 0x12C to 0x12F, which is 300 to 303. These values are above the byte
        // range, which is why the table is keyed by short.
        Codes.Add(0x12C, "0x12C MANDATORY_FIELD_RECEIPT_FROM - missing receipt from field");
        Codes.Add(0x12D, "0x12D MANDATORY_BMPAA_DATE - missing date field");
        Codes.Add(0x12E, "0x12E MANDATORY_BMP0C_TIME - missing time field");
        Codes.Add(0x12F, "0x12F MANDATORY_FIELD_NEW_PASSWORD - missing new password field");
      }
    }

    /// <summary>
    /// One row of a country to currency table. CurrencyCode holds the numeric ISO 4217 code, and
    /// CurrencyShort holds the three-letter code.
    /// </summary>
    public class Currency {
      public String CountryName;
      public String CurrencyName;
      public String CurrencyShort;
      /// <summary>
      /// Parsed from the string given to the constructor. The largest value in the table is 997, so
      /// short is wide enough.
      /// </summary>
      public short CurrencyCode;
      /// <summary>
      /// Filled by the static constructor in the order of its Add calls. A country with several
      /// currencies appears once per currency, for example BHUTAN, CHILE and SCHWEIZ. A currency
      /// shared by many countries repeats as well. Neither the country name nor the code is unique
      /// in the list.
      /// </summary>
      public static List<Currency> Currencies;
      /// <summary>
      /// The parameters have the same names as the fields, so the assignments below need "this." to
      /// reach the fields.
      /// </summary>
      public Currency (string CountryName, string CurrencyName, string CurrencyShort, string CurrencyCode) {
        this.CountryName = CountryName;
        this.CurrencyName = CurrencyName;
        this.CurrencyShort = CurrencyShort;
        // short.Parse drops leading zeros, so "008" becomes 8 and "971" becomes 971. The rows for
        // places without their own currency pass an empty string. That makes Parse throw, so the
        // catch stores 0 for those rows.
        try {
          this.CurrencyCode = short.Parse(CurrencyCode);
        } catch {
          this.CurrencyCode = 0;
        }
      }
      /// <summary>
      /// Builds the whole list once, before Currencies is first used. The rows run roughly
      /// alphabetically by their German country name.
      /// </summary>
      static Currency() {
        Currencies = new List<Currency>();
        Currencies.Add(new Currency("AFGHANISTAN", "Afghani", "AFN", "971"));
        Currencies.Add(new Currency("ALBANIEN", "Lek", "ALL", "008"));
        Currencies.Add(new Currency("ALGERIEN", "Algerischer Dinar", "DZD", "012"));
        Currencies.Add(new Currency("AMERIKANISCH-SAMOA", "US Dollar", "USD", "840"));
        Currencies.Add(new Currency("ANDORRA", "Euro", "EUR", "978"));
        Currencies.Add(new Currency("ANGOLA", "Kwanza", "AOA", "973"));
        Currencies.Add(new Currency("ANGUILLA", "Ostkaribischer Dollar", "XCD", "951"));
        // Example of a row with no currency. CurrencyShort is empty and the constructor turns the
        // empty code into CurrencyCode 0.
        Currencies.Add(new Currency("ANTARKTIKA", "Keine Universalwährung", "", ""));
        Currencies.Add(new Currency("ANTIGUA UND BARBUDA", "Ostkaribischer Dollar", "XCD", "951"));
        Currencies.Add(new Currency("ARGENTINIEN", "Argentinischer Peso", "ARS", "032"));
        Currencies.Add(new Currency("ARMENIEN", "Armenischer Dram", "AMD", "051"));
        Currencies.Add(new Currency("ARUBA", "Aruban Florin", "AWG", "533"));
        Currencies.Add(new Currency("ASERBAIDSCHAN", "Aserbaidschanischer Manat", "AZN", "944"));
        Currencies.Add(new Currency("AUSTRALIEN", "Australischer Dollar", "AUD", "036"));
        Currencies.Add(new Currency("BAHAMAS (DIE)", "Bahama-Dollar", "BSD", "044"));
        Currencies.Add(new Currency("BAHRAIN", "Bahrainischer Dinar", "BHD", "048"));
        Currencies.Add(new Currency("BANGLADESCH", "Taka", "BDT", "050"));
        Currencies.Add(new Currency("BARBADOS", "Barbados-Dollar", "BBD", "052"));
        Currencies.Add(new Currency("BELGIEN", "Euro", "EUR", "978"));
        Currencies.Add(new Currency("BELIZE", "Belize-Dollar", "BZD", "084"));
        Currencies.Add(new Currency("BENIN", "CFA Franc BCEAO", "XOF", "952"));
        Currencies.Add(new Currency("BERMUDA", "Bermudischer Dollar", "BMD", "060"));
        Currencies.Add(new Currency("BHUTAN", "Ngultrum", "BTN", "064"));
        Currencies.Add(new Currency("BHUTAN", "Indische Rupie", "INR", "356"));
        Currencies.Add(new Currency("BOLIVIEN (PLURINATIONALER STAAT VON)", "Boliviano", "BOB", "068"));
        Currencies.Add(new Currency("BOLIVIEN (PLURINATIONALER STAAT VON)", "Mvdol", "BOV", "984"));
        Currencies.Add(new Currency("BONAIRE, SINT EUSTATIUS UND SABA", "US Dollar", "USD", "840"));
        Currencies.Add(new Currency("BOSNIEN UND HERZEGOWINA", "Konvertible Mark", "BAM", "977"));
        Currencies.Add(new Currency("BOTSWANA", "Pula", "BWP", "072"));
        Currencies.Add(new Currency("BOUVET INSEL", "Norwegische Krone", "NOK", "578"));
        Currencies.Add(new Currency("BRASILIEN", "Brasilianischer Real", "BRL", "986"));
        Currencies.Add(new Currency("BRITISCHE JUNGFERNINSELN", "US Dollar", "USD", "840"));
        Currencies.Add(new Currency("BRITISCHES TERRITORIUM IM INDISCHEN OZEAN (DAS)", "US Dollar", "USD", "840"));
        Currencies.Add(new Currency("BRUNEI DARUSSALAM", "Brunei Dollar", "BND", "096"));
        Currencies.Add(new Currency("BULGARIEN", "Bulgarischer Lev", "BGN", "975"));
        Currencies.Add(new Currency("BURKINA FASO", "CFA Franc BCEAO", "XOF", "952"));
        Currencies.Add(new Currency("BURUNDI", "Burundi-Franc", "BIF", "108"));
        Currencies.Add(new Currency("CHILE", "Unidad de Fomento", "CLF", "990"));
        Currencies.Add(new Currency("CHILE", "Chilenischer Peso", "CLP", "152"));
        Currencies.Add(new Currency("CHINA", "Yuan Renminbi", "CNY", "156"));
        Currencies.Add(new Currency("COOKINSELN (DIE)", "Neuseeland-Dollar", "NZD", "554"));
        Currencies.Add(new Currency("COSTA RICA", "Costa Rican Colon", "CRC", "188"));
        Currencies.Add(new Currency("CURAÇAO", "Niederländischer Antillengulden", "ANG", "532"));
        Currencies.Add(new Currency("CÔTE D'IVOIRE", "CFA Franc BCEAO", "XOF", "952"));
        Currencies.Add(new Currency("DEMOKRATISCHE VOLKSREPUBLIK LAOS (DIE)", "Kip", "LAK", "418"));
        Currencies.Add(new Currency("DEUTSCHLAND", "Euro", "EUR", "978"));
        Currencies.Add(new Currency("DOMINIKA", "Ostkaribischer Dollar", "XCD", "951"));
        Currencies.Add(new Currency("DOMINIKANISCHE REPUBLIK (DIE)", "Dominikanischer Peso", "DOP", "214"));
        Currencies.Add(new Currency("DSCHIBUTI", "Dschibuti-Franc", "DJF", "262"));
        Currencies.Add(new Currency("DÄNEMARK", "Dänische Krone", "DKK", "208"));
        Currencies.Add(new Currency("ECUADOR", "US Dollar", "USD", "840"));
        Currencies.Add(new Currency("EL SALVADOR", "El Salvador Colon", "SVC", "222"));
        Currencies.Add(new Currency("EL SALVADOR", "US Dollar", "USD", "840"));
        Currencies.Add(new Currency("ERITREA", "Nakfa", "ERN", "232"));
        Currencies.Add(new Currency("ESTLAND", "Euro", "EUR", "978"));
        Currencies.Add(new Currency("EUROPÄISCHE UNION", "Euro", "EUR", "978"));
        Currencies.Add(new Currency("FALKLANDINSELN (DIE) [MALVINAS]", "Falklandinseln Pfund", "FKP", "238"));
        Currencies.Add(new Currency("FIDSCHI", "Fidschi Dollar", "FJD", "242"));
        Currencies.Add(new Currency("FINNLAND", "Euro", "EUR", "978"));
        Currencies.Add(new Currency("FRANKREICH", "Euro", "EUR", "978"));
        Currencies.Add(new Currency("FRANZÖSISCH GUIANA", "Euro", "EUR", "978"));
        Currencies.Add(new Currency("FRANZÖSISCH-POLYNESIEN", "CFP Franc", "XPF", "953"));
        Currencies.Add(new Currency("FRANZÖSISCHE SÜDTERRITORIEN (DIE)", "Euro", "EUR", "978"));
        Currencies.Add(new Currency("FÄRÖER-INSELN (DIE)", "Dänische Krone", "DKK", "208"));
        Currencies.Add(new Currency("GABON", "CFA Franc BEAC", "XAF", "950"));
        Currencies.Add(new Currency("GAMBIA", "Dalasi", "GMD", "270"));
        Currencies.Add(new Currency("GEORGIEN", "Lari", "GEL", "981"));
        Currencies.Add(new Currency("GHANA", "Ghana Cedi", "GHS", "936"));
        Currencies.Add(new Currency("GIBRALTAR", "Gibraltar-Pfund", "GIP", "292"));
        Currencies.Add(new Currency("GRENADA", "Ostkaribischer Dollar", "XCD", "951"));
        Currencies.Add(new Currency("GRIECHENLAND", "Euro", "EUR", "978"));
        Currencies.Add(new Currency("GRÜNLAND", "Dänische Krone", "DKK", "208"));
        Currencies.Add(new Currency("GUADELOUPE", "Euro", "EUR", "978"));
        Currencies.Add(new Currency("GUAM", "US Dollar", "USD", "840"));
        Currencies.Add(new Currency("GUATEMALA", "Quetzal", "GTQ", "320"));
        Currencies.Add(new Currency("GUERNSEY", "Pfund Sterling", "GBP", "826"));
        Currencies.Add(new Currency("GUINEA", "Guinea Franc", "GNF", "324"));
        Currencies.Add(new Currency("GUINEA-BISSAU", "CFA Franc BCEAO", "XOF", "952"));
        Currencies.Add(new Currency("GUYANA", "Guyana Dollar", "GYD", "328"));
        Currencies.Add(new Currency("HAITI", "Gourde", "HTG", "332"));
        Currencies.Add(new Currency("HAITI", "US Dollar", "USD", "840"));
        Currencies.Add(new Currency("HEARD UND McDONALDINSELN", "Australischer Dollar", "AUD", "036"));
        Currencies.Add(new Currency("HELIGER STUHL (DER)", "Euro", "EUR", "978"));
        Currencies.Add(new Currency("HONDURAS", "Lempira", "HNL", "340"));
        Currencies.Add(new Currency("HONG KONG", "Hong Kong Dollar", "HKD", "344"));
        Currencies.Add(new Currency("INDIEN", "Indische Rupie", "INR", "356"));
        Currencies.Add(new Currency("INDONESIEN", "Rupiah", "IDR", "360"));
        Currencies.Add(new Currency("INTERNATIONALER WÄHRUNGSFONDS (IWF) ", "SZR (Sonderziehungsrecht)", "XDR", "960"));
        Currencies.Add(new Currency("IRAK", "Irakischer Dinar", "IQD", "368"));
        Currencies.Add(new Currency("IRAN (ISLAMISCHE REPUBLIK)", "Iranischer Rial", "IRR", "364"));
        Currencies.Add(new Currency("IRLAND", "Euro", "EUR", "978"));
        Currencies.Add(new Currency("ISLAND", "Isländische Krone", "ISK", "352"));
        Currencies.Add(new Currency("ISLE OF MAN", "Pfund Sterling", "GBP", "826"));
        Currencies.Add(new Currency("ISRAEL", "Neuer israelischer Schekel", "ILS", "376"));
        Currencies.Add(new Currency("ITALIEN", "Euro", "EUR", "978"));
        Currencies.Add(new Currency("JAMAIKA", "Jamaikanischer Dollar", "JMD", "388"));
        Currencies.Add(new Currency("JAPAN", "Yen", "JPY", "392"));
        Currencies.Add(new Currency("JERSEY", "Pfund Sterling", "GBP", "826"));
        Currencies.Add(new Currency("JORDIEN", "Jordanian Dinar", "JOD", "400"));
        Currencies.Add(new Currency("JUNGFRÄULICHE INSELN (USA)", "US Dollar", "USD", "840"));
        Currencies.Add(new Currency("KAIMANINSELN (DIE)", "Kaimaninseln Dollar", "KYD", "136"));
        Currencies.Add(new Currency("KAMBODSCHA", "Riel", "KHR", "116"));
        Currencies.Add(new Currency("Kamerun", "CFA Franc BEAC", "XAF", "950"));
        Currencies.Add(new Currency("KANADA", "Kanadischer Dollar", "CAD", "124"));
        Currencies.Add(new Currency("KAP VERDE", "Kap Verde Escudo", "CVE", "132"));
        Currencies.Add(new Currency("KASACHSTAN", "Tenge", "KZT", "398"));
        Currencies.Add(new Currency("KATAR", "Katar-Riyal", "QAR", "634"));
        Currencies.Add(new Currency("KENIA", "Kenia-Schilling", "KES", "404"));
        Currencies.Add(new Currency("KIRGISISTAN", "Som", "KGS", "417"));
        Currencies.Add(new Currency("KIRIBATI", "Australischer Dollar", "AUD", "036"));
        Currencies.Add(new Currency("KOKOS (KEELING) INSELN (DIE)", "Australischer Dollar", "AUD", "036"));
        Currencies.Add(new Currency("KOLUMBIEN", "Kolumbianischer Peso", "COP", "170"));
        Currencies.Add(new Currency("KOLUMBIEN", "Unidad de Valor Real", "COU", "970"));
        Currencies.Add(new Currency("KOMOREN (DIE)", "Comoro Franc", "KMF", "174"));
        Currencies.Add(new Currency("KONGO (DER)", "CFA Franc BEAC", "XAF", "950"));
        Currencies.Add(new Currency("KONGO (DIE DEMOKRATISCHE REPUBLIK)", "Congolese Franc", "CDF", "976"));
        Currencies.Add(new Currency("KOREA (DIE DEMOKRATISCHE VOLKSREPUBLIK)", "Nordkoreanischer Won", "KPW", "408"));
        Currencies.Add(new Currency("KOREA (DIE REPUBLIK)", "Won", "KRW", "410"));
        Currencies.Add(new Currency("KROATIEN", "Kuna", "HRK", "191"));
        Currencies.Add(new Currency("KUBA", "Peso Convertible", "CUC", "931"));
        Currencies.Add(new Currency("KUBA", "Kubanischer Peso", "CUP", "192"));
        Currencies.Add(new Currency("KUWAIT", "Kuwaitischer Dinar", "KWD", "414"));
        Currencies.Add(new Currency("LESOTHO", "Loti", "LSL", "426"));
        Currencies.Add(new Currency("LESOTHO", "Rand", "ZAR", "710"));
        Currencies.Add(new Currency("LETTLAND", "Euro", "EUR", "978"));
        Currencies.Add(new Currency("LIBANON", "Libanesisches Pfund", "LBP", "422"));
        Currencies.Add(new Currency("LIBERIA", "Liberianischer Dollar", "LRD", "430"));
        Currencies.Add(new Currency("LIBYEN", "Libyscher Dinar", "LYD", "434"));
        Currencies.Add(new Currency("LIECHTENSTEIN", "Schweizer Franken", "CHF", "756"));
        Currencies.Add(new Currency("LITAUEN", "Euro", "EUR", "978"));
        Currencies.Add(new Currency("LUXEMBOURG", "Euro", "EUR", "978"));
        Currencies.Add(new Currency("MACAO", "Pataca", "MOP", "446"));
        Currencies.Add(new Currency("MADAGASKAR", "Madagaskar Ariary", "MGA", "969"));
        Currencies.Add(new Currency("MALAWI", "Kwacha", "MWK", "454"));
        Currencies.Add(new Currency("MALAYSIEN", "Malaysischer Ringgit", "MYR", "458"));
        Currencies.Add(new Currency("MALDIVEN", "Rufiyaa", "MVR", "462"));
        Currencies.Add(new Currency("MALI", "CFA Franc BCEAO", "XOF", "952"));
        Currencies.Add(new Currency("MALTA", "Euro", "EUR", "978"));
        Currencies.Add(new Currency("MAROKKO", "Marokkanischer Dirham", "MAD", "504"));
        Currencies.Add(new Currency("MARSHALLINSELN (DIE)", "US Dollar", "USD", "840"));
        Currencies.Add(new Currency("MARTINIQUE", "Euro", "EUR", "978"));
        Currencies.Add(new Currency("MAURITANIEN", "Ouguiya", "MRO", "478"));
        Currencies.Add(new Currency("MAURITIUS", "Mauritius-Rupie", "MUR", "480"));
        Currencies.Add(new Currency("MAYOTTE", "Euro", "EUR", "978"));
        Currencies.Add(new Currency("MAZEDONIEN", "Denar", "MKD", "807"));
        Currencies.Add(new Currency("MEXIKO", "Mexikanischer Peso", "MXN", "484"));
        Currencies.Add(new Currency("MEXIKO", "Mexikanische Unidad de Inversion (UDI)", "MXV", "979"));
        Currencies.Add(new Currency("MIKRONESIEN (FÖDERIERTE STAATEN VON)", "US Dollar", "USD", "840"));
        Currencies.Add(new Currency("MITGLIEDSTAATEN DER AFRIKANISCHEN ENTWICKLUNGSBANKGRUPPE", "ADB Rechnungseinheit", "XUA", "965"));
        Currencies.Add(new Currency("MOLDAWIEN (DIE REPUBLIK)", "Moldovan Leu", "MDL", "498"));
        Currencies.Add(new Currency("MONACO", "Euro", "EUR", "978"));
        Currencies.Add(new Currency("MONGOLEI", "Tugrik", "MNT", "496"));
        Currencies.Add(new Currency("MONTENEGRO", "Euro", "EUR", "978"));
        Currencies.Add(new Currency("MONTSERRAT", "Ostkaribischer Dollar", "XCD", "951"));
        Currencies.Add(new Currency("MOSAMBIK", "Mosambik Metical", "MZN", "943"));
        Currencies.Add(new Currency("MYANMAR", "Kyat", "MMK", "104"));
        Currencies.Add(new Currency("NAMIBIEN", "Namibia-Dollar", "NAD", "516"));
        Currencies.Add(new Currency("NAMIBIEN", "Rand", "ZAR", "710"));
        Currencies.Add(new Currency("NAURU", "Australischer Dollar", "AUD", "036"));
        Currencies.Add(new Currency("NEPAL", "Nepalesische Rupie", "NPR", "524"));
        Currencies.Add(new Currency("NETHERLANDS (THE)", "Euro", "EUR", "978"));
        Currencies.Add(new Currency("NEUKALEDONIEN", "CFP Franc", "XPF", "953"));
        Currencies.Add(new Currency("NEUSEELAND", "Neuseeland-Dollar", "NZD", "554"));
        Currencies.Add(new Currency("NICARAGUA", "Cordoba Oro", "NIO", "558"));
        Currencies.Add(new Currency("NIGER (DER)", "CFA Franc BCEAO", "XOF", "952"));
        Currencies.Add(new Currency("NIGERIA", "Naira", "NGN", "566"));
        Currencies.Add(new Currency("NIUE", "Neuseeland-Dollar", "NZD", "554"));
        Currencies.Add(new Currency("NORFOLKINSEL", "Australischer Dollar", "AUD", "036"));
        Currencies.Add(new Currency("NORWEGEN", "Norwegische Krone", "NOK", "578"));
        Currencies.Add(new Currency("NÖRDLICHE MARIANENINSELN (DIE)", "US Dollar", "USD", "840"));
        Currencies.Add(new Currency("OMAN", "Rial Omani", "OMR", "512"));
        Currencies.Add(new Currency("PAKISTAN", "Pakistanische Rupie", "PKR", "586"));
        Currencies.Add(new Currency("PALAU", "US Dollar", "USD", "840"));
        Currencies.Add(new Currency("PALÄSTINA, STAAT VON", "Keine Universalwährung", "", ""));
        Currencies.Add(new Currency("PANAMA", "Balboa", "PAB", "590"));
        Currencies.Add(new Currency("PANAMA", "US Dollar", "USD", "840"));
        Currencies.Add(new Currency("PAPUA NEW GUINEA", "Kina", "PGK", "598"));
        Currencies.Add(new Currency("PARAGUAY", "Guarani", "PYG", "600"));
        Currencies.Add(new Currency("PERU", "Nuevo Sol", "PEN", "604"));
        Currencies.Add(new Currency("PHILIPPINEN (DIE)", "Philippinischer Peso", "PHP", "608"));
        Currencies.Add(new Currency("PITCAIRN", "Neuseeland-Dollar", "NZD", "554"));
        Currencies.Add(new Currency("POLEN", "Zloty", "PLN", "985"));
        Currencies.Add(new Currency("PORTUGAL", "Euro", "EUR", "978"));
        Currencies.Add(new Currency("PUERTO RICO", "US Dollar", "USD", "840"));
        Currencies.Add(new Currency("RUMÄNIEN", "Rumänischer Leu", "RON", "946"));
        Currencies.Add(new Currency("RUSSISCHE FÖDERATION (DIE)", "Russischer Rubel", "RUB", "643"));
        Currencies.Add(new Currency("RWANDA", "Rwanda Franc", "RWF", "646"));
        Currencies.Add(new Currency("RÉUNION", "Euro", "EUR", "978"));
        Currencies.Add(new Currency("SAINT BARTHÉLEMY", "Euro", "EUR", "978"));
        Currencies.Add(new Currency("SALOMONINSELN", "Salomonen-Dollar", "SBD", "090"));
        Currencies.Add(new Currency("SAMBIA", "Sambische Kwacha", "ZMW", "967"));
        Currencies.Add(new Currency("SAMOA", "Tala", "WST", "882"));
        Currencies.Add(new Currency("SAN MARINO", "Euro", "EUR", "978"));
        Currencies.Add(new Currency("SAO TOME UND PRINCIPE", "Dobra", "STD", "678"));
        Currencies.Add(new Currency("SAUDI ARABIEN", "Saudi-Riyal", "SAR", "682"));
        Currencies.Add(new Currency("SCHWEDEN", "Schwedische Krone", "SEK", "752"));
        Currencies.Add(new Currency("SCHWEIZ", "WIR Euro", "CHE", "947"));
        Currencies.Add(new Currency("SCHWEIZ", "Schweizer Franken", "CHF", "756"));
        Currencies.Add(new Currency("SCHWEIZ", "WIR Franc", "CHW", "948"));
        Currencies.Add(new Currency("SENEGAL", "CFA Franc BCEAO", "XOF", "952"));
        Currencies.Add(new Currency("SERBIEN", "Serbischer Dinar", "RSD", "941"));
        Currencies.Add(new Currency("SEYCHELLEN", "Seychellen-Rupie", "SCR", "690"));
        Currencies.Add(new Currency("SIERRA LEONE", "Leone", "SLL", "694"));
        Currencies.Add(new Currency("SIMBABWE", "Simbabwe-Dollar", "ZWL", "932"));
        Currencies.Add(new Currency("SINGAPUR", "Singapur-Dollar", "SGD", "702"));
        Currencies.Add(new Currency("SINT MAARTEN (HOLLÄNDISCHER TEIL)", "Niederländischer Antillengulden", "ANG", "532"));
        Currencies.Add(new Currency("SISTEMA UNITARIO DE COMPENSACION REGIONAL DE PAGOS SUCRE", "Sucre", "XSU", "994"));
        Currencies.Add(new Currency("SLOWAKEI", "Euro", "EUR", "978"));
        Currencies.Add(new Currency("SLOWENIEN", "Euro", "EUR", "978"));
        Currencies.Add(new Currency("SOMALIA", "Somali-Schilling", "SOS", "706"));
        Currencies.Add(new Currency("SPANIEN", "Euro", "EUR", "978"));
        Currencies.Add(new Currency("SRI LANKA", "Sri Lanka Rupee", "LKR", "144"));
        Currencies.Add(new Currency("ST. HELENA, ASCENSION UND TRISTAN DA CUNHA", "St. Helena Pfund", "SHP", "654"));
        Currencies.Add(new Currency("ST. KITTS UND NEVIS", "Ostkaribischer Dollar", "XCD", "951"));
        Currencies.Add(new Currency("ST. LUCIA", "Ostkaribischer Dollar", "XCD", "951"));
        Currencies.Add(new Currency("ST. MARTIN (FRANZÖSISCHER TEIL)", "Euro", "EUR", "978"));
        Currencies.Add(new Currency("ST. PIERRE UND MIQUELON", "Euro", "EUR", "978"));
        Currencies.Add(new Currency("ST. VINCENT UND DIE GRENADINEN", "Ostkaribischer Dollar", "XCD", "951"));
        Currencies.Add(new Currency("SUDAN (DER)", "Sudanesisches Pfund", "SDG", "938"));
        Currencies.Add(new Currency("SURINAME", "Surinamischer Dollar", "SRD", "968"));
        Currencies.Add(new Currency("SVALBARD UND JAN MAYEN", "Norwegische Krone", "NOK", "578"));
        Currencies.Add(new Currency("SWASILAND", "Lilangeni", "SZL", "748"));
        Currencies.Add(new Currency("SYRISCHE ARABISCHE REPUBLIK", "Syrisches Pfund", "SYP", "760"));
        Currencies.Add(new Currency("SÜD SUDAN", "Südsudanesisches Pfund", "SSP", "728"));
        Currencies.Add(new Currency("SÜDAFRIKA", "Rand", "ZAR", "710"));
        Currencies.Add(new Currency("SÜDGEORGIEN UND DIE SÜDLICHEN SANDWICHINSELN", "Keine Universalwährung", "", ""));
        Currencies.Add(new Currency("TAIWAN (PROVINZ CHINA)", "Neuer Taiwan-Dollar", "TWD", "901"));
        Currencies.Add(new Currency("TAJIKISTAN", "Somoni", "TJS", "972"));
        Currencies.Add(new Currency("TANSANIA, VEREINIGTE REPUBLIK TANSANIA", "Tanzanian Shilling", "TZS", "834"));
        Currencies.Add(new Currency("THAILAND", "Baht", "THB", "764"));
        Currencies.Add(new Currency("TIMOR-LESTE", "US Dollar", "USD", "840"));
        Currencies.Add(new Currency("TOGO", "CFA Franc BCEAO", "XOF", "952"));
        Currencies.Add(new Currency("TOKELAU", "Neuseeland-Dollar", "NZD", "554"));
        Currencies.Add(new Currency("TONGA", "Pa’anga", "TOP", "776"));
        Currencies.Add(new Currency("TRINIDAD UND TOBAGO", "Trinidad und Tobago Dollar", "TTD", "780"));
        Currencies.Add(new Currency("TSCHAD", "CFA Franc BEAC", "XAF", "950"));
        Currencies.Add(new Currency("TSCHECHISCHE REPUBLIK (DIE)", "Tschechische Krone", "CZK", "203"));
        Currencies.Add(new Currency("TUNESIEN", "Tunesischer Dinar", "TND", "788"));
        Currencies.Add(new Currency("TURKMENISTAN", "Turkmenistan-Manat", "TMT", "934"));
        Currencies.Add(new Currency("TURKS- UND CAICOSINSELN (DIE)", "US Dollar", "USD", "840"));
        Currencies.Add(new Currency("TUVALU", "Australischer Dollar", "AUD", "036"));
        Currencies.Add(new Currency("TÜRKEI", "Türkische Lira", "TRY", "949"));
        Currencies.Add(new Currency("UGANDA", "Uganda-Schilling", "UGX", "800"));
        Currencies.Add(new Currency("UKRAINE", "Hryvnia", "UAH", "980"));
        Currencies.Add(new Currency("UNGARN", "Forint", "HUF", "348"));
        Currencies.Add(new Currency("UNITED STATES MINOR OUTLYING ISLANDS", "US Dollar", "USD", "840"));
        Currencies.Add(new Currency("URUGUAY", "Uruguay Peso en Unidades Indexadas (URUIURUI)", "UYI", "940"));
        Currencies.Add(new Currency("URUGUAY", "Peso Uruguayo", "UYU", "858"));
        Currencies.Add(new Currency("UZBEKISTAN", "Soʻm", "UZS", "860"));
        Currencies.Add(new Currency("VANUATU", "Vatu", "VUV", "548"));
        Currencies.Add(new Currency("VENEZUELA (BOLIVARISCHE REPUBLIK)", "Bolivar", "VEF", "937"));
        Currencies.Add(new Currency("VEREINIGTE ARABISCHE EMIRATE (DIE)", "UAE Dirham", "AED", "784"));
        Currencies.Add(new Currency("VEREINIGTE STAATEN VON AMERIKA (DIE)", "US Dollar", "USD", "840"));
        Currencies.Add(new Currency("VEREINIGTE STAATEN VON AMERIKA (DIE)", "US Dollar (Nächster Tag)", "USN", "997"));
        Currencies.Add(new Currency("VEREINIGTES KÖNIGREICH GROSSBRITANNIEN UND NORDIRLAND", "Pfund Sterling", "GBP", "826"));
        Currencies.Add(new Currency("VIET NAM", "Dong", "VND", "704"));
        Currencies.Add(new Currency("WALLIS UD FUTUNA", "CFP Franc", "XPF", "953"));
        Currencies.Add(new Currency("WEIHNACHTSINSEL", "Australischer Dollar", "AUD", "036"));
        Currencies.Add(new Currency("WEISSRUSSLAND", "Weißrussischer Rubel", "BYR", "974"));
        Currencies.Add(new Currency("WESTLICHE SAHARA", "Marokkanischer Dirham", "MAD", "504"));
        Currencies.Add(new Currency("YEMEN", "Jemenitische Rial", "YER", "886"));
        Currencies.Add(new Currency("ZENTRALAFRIKANISCHE REPUBLIK (DIE)", "CFA Franc BEAC", "XAF", "950"));
        Currencies.Add(new Currency("ZYPERN", "Euro", "EUR", "978"));
        Currencies.Add(new Currency("ÄGYPTEN", "Ägyptisches Pfund", "EGP", "818"));
        Currencies.Add(new Currency("ÄQUATORIALGUINEA", "CFA Franc BEAC", "XAF", "950"));
        Currencies.Add(new Currency("ÄTHIOPIEN", "Äthiopischer Birr", "ETB", "230"));
        Currencies.Add(new Currency("ÅLAND INSELN", "Euro", "EUR", "978"));
        Currencies.Add(new Currency("ÖSTERREICH", "Euro", "EUR", "978"));
      }
      /// <summary>
      /// Formats a row as "country: name (short)". For example, the row at the Bhutan entry gives
      /// "BHUTAN: Ngultrum (BTN)". A row with no currency gives "ANTARKTIKA: Keine Universalwährung
      /// ()".
      /// </summary>
      public override string ToString() {
        return String.Format("{0}: {1} ({2})", CountryName, CurrencyName, CurrencyShort);
      }
    }

    /// <summary>
    /// Carries free text for the user. It receives INTERMEDIATE messages from the poller thread and
    /// the "eod start" steps from the thread that runs Tagesabschluss.
    /// </summary>
    public static event SetIntermediateStatusEventHandler OnSetIntermediateStatus;

    /// <summary>
    /// Each private raiser below only invokes its event when at least one handler is attached, so
    /// raising with no subscribers does nothing.
    /// </summary>
    private static void SetIntermediateStatus (String message) {
      if (OnSetIntermediateStatus != null) OnSetIntermediateStatus(message);
    }

    public delegate void SetIntermediateStatusEventHandler(string message);

    /// <summary>
    /// Receives every line logged by AddOutputElement: the title, the state text, both return codes
    /// and the message. On the poller thread this includes every message type that the switch
    /// handles.
    /// </summary>
    public static event AddOutputEventHandler OnAddOutput;

    private static void AddOutput(String Title, String state, short retCode, short retCodeZvt, String message) {
      if (OnAddOutput != null) OnAddOutput(Title, state, retCode, retCodeZvt, message);
    }

    public delegate void AddOutputEventHandler(String Title, String state, short retCode, short retCodeZvt, String message);

    /// <summary>
    /// Raised from the poller thread when a COMPLETION arrives while a payment is running. A
    /// handler that updates Windows Forms controls runs off the UI thread.
    /// </summary>
    public static event PaymentCompletedEventHandler OnPaymentCompleted;

    private static void PaymentCompleted () {
      if (OnPaymentCompleted != null) OnPaymentCompleted();
    }

    public delegate void PaymentCompletedEventHandler ();

    /// <summary>
    /// Raised from two places. The poller thread raises it on ABORT during a payment. Bezahlung
    /// raises it on its own calling thread when authorization returns a non-zero code.
    /// </summary>
    public static event PaymentFailedEventHandler OnPaymentFailed;

    private static void PaymentFailed () {
      if (OnPaymentFailed != null) OnPaymentFailed();
    }

    public delegate void PaymentFailedEventHandler();


    /// <summary>
    /// Raised from the poller thread only, on COMPLETION after Tagesabschluss. An ABORT during end
    /// of day raises no event of its own.
    /// </summary>
    public static event EndOfDayCompletedEventHandler OnEndOfDayCompleted;

    private static void EndOfDayCompleted () {
      if (OnEndOfDayCompleted != null) OnEndOfDayCompleted();
    }

    public delegate void EndOfDayCompletedEventHandler ();
    

    /// <summary>
    /// Carries the text built by ReadReciept. It is raised on COMPLETION of a payment or end of
    /// day, and only when that text is not empty or whitespace.
    /// </summary>
    public static event RecieptEventHandler OnReciept;

    private static void Reciept (String reciept) {
      if (OnReciept != null) OnReciept(reciept);
    }

    public delegate void RecieptEventHandler(String reciept);

    /// <summary>
    /// Written by the thread that wants the poller to stop and read by the poller on each loop
    /// pass. volatile makes the poller see the new value on its next check.
    /// </summary>
    private static volatile bool messageThreadStopRequested;

    /// <summary>
    /// Builds receipt text from the configured print file. Only records whose control byte is 0x64
    /// are used, each as one line ending in CRLF, and all other records are skipped. If the file
    /// cannot be read within the retry window, data stays empty and the method returns an empty
    /// string.
    /// </summary>
    public static String ReadReciept () {
      String ret = "";
      byte[] data = new byte[0];
      bool done = false;
      int tries = 0;
      // The print file is read again every 100 ms until the read succeeds. While the file is
      // missing or locked, it is tried for 5 seconds; then the receipt stays empty.
      do {
        try {
          // The path is taken from configuration on every try, so a changed setting is used on the
          // next attempt.
          data = System.IO.File.ReadAllBytes(Valnezo.Configuration.Zvt.PrintFile);
          done = true;
        } catch { System.Threading.Thread.Sleep(100); }
      } while (!done && ++tries < 50);
      // ptr moves from record to record. After a record is read, ptr points at the next record's
      // control byte.
      var ptr = 0;
      // The loop stops when fewer than two bytes are left. A file of 0 or 1 bytes therefore
      // produces no lines.
      while (ptr < data.Length - 1) {
        var control = data[ptr]; ptr++;
        // Each record in the print file is a control byte, a two-byte length, a checksum byte,
        // then the payload; the payload occupies length - 1 bytes after the checksum. The length
        // is high * 256 + low, so high byte 1 and low byte 4 give 260.
        var length = (ushort)(data[ptr] * 256 + data[ptr + 1]); ptr += 2;
        var checkSum = data[ptr]; ptr++;
        // subdata has length bytes, but only length - 1 are copied into it. The last byte stays 0,
        // and the Replace of "\0" below removes it from the text.
        var subdata = new byte[length];
        for (int n = 0; n < length - 1; n++) {
          subdata[n] = data[ptr + n];
        }
        // Moving past the payload happens for every record, so skipped control bytes do not break
        // the walk to the next record.
        ptr += length - 1;
        if(control == 0x64) {
          // Encoding.Default turns the bytes into text, and the Replace drops every NUL. For
          // example, a payload of "SUMME" followed by a zero byte adds "SUMME\r\n" to the result.
          ret += System.Text.Encoding.Default.GetString(subdata).Replace("\0", "") + "\r\n";
        }
      }
      return ret;
    }

    /// <summary>
    /// Makes sure at most one poller is running. If one exists, it requests a stop and calls
    /// Application.DoEvents in a loop until that poller clears messageThread on exit. This keeps
    /// the message loop of the calling thread running while it waits. It then starts a new poller.
    /// </summary>
    private static void StartMessageThread () {
      if (messageThread != null) { 
        StopMessageThread();
        while (messageThread != null) {
          Application.DoEvents();
        }
      }
      // The reset has to come after the old poller has gone. Clearing the flag earlier could let
      // the old poller see false and keep running beside the new one.
      messageThreadStopRequested = false;

      messageThread = new System.Threading.Thread(() => {
        // CardTermNET updates firstTime through ref on each call. Its value after the call is part
        // of the loop condition below.
        byte firstTime = 0;
        bool ok;
        do {
          CardTermNET.MESSAGE_INFO message_info = new CardTermNET.MESSAGE_INFO();
          // Each call yields at most one message. A negative retCode means no message was filled
          // in, so the switch is skipped for that pass.
          short retCode = CardTermNET._tcs4_get_message_info(ref message_info, ref firstTime);
          if (retCode >= 0) {
            DateTime message_info_timestamp = DateTime.Parse(message_info.timeStamp);
            // Message types that are not listed here are ignored. They are not even logged.
            switch ((CardTermNET.MESSAGE_INFO_TYPE)message_info.message_type) {
              // Ends the current operation as successful. Busy and Success are set before any
              // event is raised, so handlers already see Busy false and Success true.
              case CardTermNET.MESSAGE_INFO_TYPE.COMPLETION:
                AddOutputElement("ZVT", "COMPLETION", message_info.retCode, message_info.retCodeZVT, message_info.message);
                Busy = false;
                Success = true;
                if (paymentRunning || endOfDayRunning) {
                  // The print file is read after a 250 ms pause. ReadReciept retries only while
                  // the file cannot be opened, not while its content is incomplete.
                  System.Threading.Thread.Sleep(250);
                  String reciept = ReadReciept();
                  if (!String.IsNullOrWhiteSpace(reciept)) {
                    Reciept(reciept);
                  }
                }
                // Each flag is cleared right after its event. A later COMPLETION without a new
                // operation then reads no receipt and raises no completion event.
                if (paymentRunning) {
                  PaymentCompleted();
                  paymentRunning = false;
                }
                if (endOfDayRunning) {
                  EndOfDayCompleted();
                  endOfDayRunning = false;
                }
                break;
              // Ends the operation as failed. A payment raises PaymentFailed. An end of day only
              // has its flag cleared, and no receipt is read in either case.
              case CardTermNET.MESSAGE_INFO_TYPE.ABORT:
                AddOutputElement("ZVT", "ABORT", message_info.retCode, message_info.retCodeZVT, message_info.message);
                Busy = false;
                Success = false;
                if (paymentRunning) {
                  PaymentFailed();
                  paymentRunning = false;
                }
                if (endOfDayRunning) {
                  endOfDayRunning = false;
                }
                break;
              // STATUSINFO, DISPLAY_MENU and RECEIVE_ERROR are only logged. They do not change
              // Busy, Success or the running flags.
              case CardTermNET.MESSAGE_INFO_TYPE.STATUSINFO:
                AddOutputElement("ZVT", "STATUSINFO", message_info.retCode, message_info.retCodeZVT, message_info.message);
                break;
              case CardTermNET.MESSAGE_INFO_TYPE.INTERMEDIATE:
                AddOutputElement("ZVT", "INTERMEDIATE", message_info.retCode, message_info.retCodeZVT, message_info.message);
                // INTERMEDIATE text is also passed to OnSetIntermediateStatus, so a status display
                // can follow the terminal's progress.
                SetIntermediateStatus(message_info.message);
                break;
              case CardTermNET.MESSAGE_INFO_TYPE.DISPLAY_MENU:
                AddOutputElement("ZVT", "DISPLAY_MENU", message_info.retCode, message_info.retCodeZVT, message_info.message);
                break;
              case CardTermNET.MESSAGE_INFO_TYPE.RECEIVE_ERROR:
                AddOutputElement("ZVT", "RECEIVE_ERROR", message_info.retCode, message_info.retCodeZVT, message_info.message);
                break;
            }
          }
          // The poller keeps going unless a stop was requested. It also keeps going while the call
          // returned a non-negative code or left firstTime above 0. A negative code with firstTime
          // 0 ends it without any stop request.
          ok = !messageThreadStopRequested && (retCode >= 0 || firstTime > 0);
        } while (ok);
        // Clearing the field on exit is the signal that StartMessageThread and ClearMessageQueue
        // wait for in their DoEvents loops.
        messageThread = null;
      });
      messageThread.Start();
    }

    /// <summary>
    /// Only raises the flag and does not wait. The poller exits after its current
    /// _tcs4_get_message_info call returns, and callers that need it gone wait for messageThread to
    /// become null.
    /// </summary>
    private static void StopMessageThread () {
      if (messageThread == null) return;
      messageThreadStopRequested = true;
    }

    /// <summary>
    /// Sends one line to three outputs: the debugger output, the log at FINE level, and the
    /// OnAddOutput event. X2 sets a minimum of two hex digits. A retCode of 0x12C prints as "12C",
    /// and a short of -1 prints as "FFFF".
    /// </summary>
    private static void AddOutputElement(String Title, String state, short retCode, short retCodeZvt, String message) {
      System.Diagnostics.Debug.WriteLine(String.Format("{0} {1} retCode=0x{2:X2} retCodeZVT=0x{3:X2} :: {4}", Title, state, retCode, retCodeZvt, message));
      Valnezo.Log.Manager.Add("ZVT", String.Format("{0} {1} retCode=0x{2:X2} retCodeZVT=0x{3:X2} :: {4}", Title, state, retCode, retCodeZvt, message), Valnezo.Log.Type.FINE);
      AddOutput(Title, state, retCode, retCodeZvt, message);
    }

    /// <summary>
    /// Registers with the terminal using the configured password, config byte and currency code,
    /// service byte "00" and a fixed TLV container. The poller is started only when the call
    /// returns 0. StopMessageThread here does not wait, and StartMessageThread waits for any older
    /// poller before starting.
    /// </summary>
    public static void ZvtRegistration() {
      Busy = true;
      StopMessageThread();
      // Both codes start at -1 and are overwritten by the call. ZVT_RetCode is filled through ref.
      short ZVT_RetCode = -1, RetCode = -1;

      RetCode = (short)(CardTermNET._tcs4_0600_registration(new CardTermNET.ZVT_TX_INPUT {
        BMP3D_Password = Valnezo.Configuration.Zvt.Password,
        service_byte = "00",
        config_byte = Valnezo.Configuration.Zvt.ConfigByte,
        BMP49_CurrencyCode = Valnezo.Configuration.Zvt.CurrencyCode,
        BMP06_TLVContainer = "4001F01F0401F026040A0206D3"
      },
      ref ZVT_RetCode));
      // The state text is ErrorCodes.Codes looked up by RetCode. For example, a return of 0x67
      // logs "0x67 OPEN_PORT_ERROR - Port (serial/tcpip) open error".
      AddOutputElement("ZVT", Client.ErrorCodes.Codes[RetCode], RetCode, ZVT_RetCode, "_tcs4_0600_registration");
      if (RetCode == 0) {
        StartMessageThread();
      }
    }
    

    /// <summary>
    /// Runs the end of day. endOfDayRunning is set before the call, so the poller's COMPLETION
    /// branch reads the receipt and raises EndOfDayCompleted. The "eod start" texts report each
    /// step through OnSetIntermediateStatus. Any exception from these steps reaches the caller.
    /// </summary>
    public static void Tagesabschluss () {
      Busy = true;
      endOfDayRunning = true;
      try {
        SetIntermediateStatus("eod start 1");
        // This only requests a stop. The old poller may still be running until StartMessageThread
        // further down waits for it to exit.
        StopMessageThread();
        SetIntermediateStatus("eod start 2");
        short ZVT_RetCode = -1, RetCode = -1;
        CardTermNET.ZVT_TX_INPUT input = new CardTermNET.ZVT_TX_INPUT();
        input.BMP3D_Password = Valnezo.Configuration.Zvt.Password;
        SetIntermediateStatus("eod start 3");
        // The input carries only the configured password. Every other field of ZVT_TX_INPUT keeps
        // its default.
        RetCode = CardTermNET._tcs4_0650_end_of_day(input, ref ZVT_RetCode);
        SetIntermediateStatus("eod start 4");
        AddOutputElement("ZVT", ErrorCodes.Codes[RetCode], RetCode, ZVT_RetCode, "_tcs4_0650_end_of_day");
        SetIntermediateStatus("eod start 5");
        // Unlike registration and payment, the poller is started whatever RetCode was. This call
        // also blocks, pumping events, until any previous poller has ended.
        StartMessageThread();
        SetIntermediateStatus("eod start 6");
        if (RetCode == 0) {
          // LastZvtSync is set as soon as the call returns 0, before the COMPLETION message is
          // read by the poller.
          Valnezo.Configuration.Core.LastZvtSync = DateTime.Now;
        }
      } catch(Exception ex) {
        throw ex;
      }
    }

    /// <summary>
    /// Stops and waits for the poller, then reads and discards messages on the calling thread until
    /// the same end condition the poller uses is met. Bezahlung calls it first, so messages left
    /// from earlier are consumed here and not handled by the poller started for the payment.
    /// </summary>
    private static void ClearMessageQueue () {
      if (messageThread != null) {
        StopMessageThread();
        while (messageThread != null) {
          Application.DoEvents();
        }
      }
      // Cleared so that the drain loop below does not stop after its first pass because of the
      // stop request used to end the poller.
      messageThreadStopRequested = false;
      byte firstTime = 0;
      bool ok;
      do {
        CardTermNET.MESSAGE_INFO message_info = new CardTermNET.MESSAGE_INFO();
        short retCode = CardTermNET._tcs4_get_message_info(ref message_info, ref firstTime);
        // Same condition as the poller. The drain ends when a call returns a negative code and
        // leaves firstTime at 0.
        ok = !messageThreadStopRequested && (retCode >= 0 || firstTime > 0);
      } while (ok);
    }

    /// <summary>
    /// Set by the method that starts an operation and cleared by the poller thread. volatile makes
    /// each thread see the other's writes.
    /// </summary>
    private static volatile bool paymentRunning;
    private static volatile bool endOfDayRunning;
    /// <summary>
    /// True from the start of an operation until the poller handles COMPLETION or ABORT. For a
    /// payment, it is also cleared when authorization returns non-zero. Written from both the
    /// caller's thread and the poller thread.
    /// </summary>
    public static bool Busy { get; private set; }
    /// <summary>
    /// Outcome of the last operation that ended: true after COMPLETION, false after ABORT or a
    /// failed authorization.
    /// </summary>
    public static bool Success { get; private set; }

    /// <summary>
    /// Null when no poller is running. The poller thread sets it to null itself as its last step.
    /// </summary>
    private static System.Threading.Thread messageThread;

    /// <summary>
    /// This authorizes a card payment for price, given in major currency units. The result is
    /// reported by PaymentCompleted or PaymentFailed, not by a return value.
    /// </summary>
    public static void Bezahlung (decimal price) {
      // Waits 300 ms, then ClearMessageQueue blocks until any old poller has exited and all
      // pending messages have been read and discarded.
      System.Threading.Thread.Sleep(300);
      ClearMessageQueue();

      Busy = true;
      paymentRunning = true;
      // After ClearMessageQueue, messageThread is already null, so this call returns at once.
      StopMessageThread();
      short ZVT_RetCode = -1, RetCode = -1;

      // The amount is minor units as a 12-digit string. For example, 12.34 becomes 1234.00, N0 in
      // de-DE gives "1.234", removing "." gives "1234", and PadLeft gives "000000001234". The
      // currency code comes from configuration.
      RetCode = (short)(CardTermNET._tcs4_0601_authorization(new CardTermNET.ZVT_TX_INPUT {
        BMP04_Amount = (price * 100).ToString("N0", System.Globalization.CultureInfo.GetCultureInfo("de-DE")).Replace(".", "").PadLeft(12, '0'),
        BMP49_CurrencyCode = Valnezo.Configuration.Zvt.CurrencyCode,
        BMP19_PaymentOrCardType = "40"
      },
      ref ZVT_RetCode));
      // Logs the authorization result with its ErrorCodes text before deciding whether to start
      // the poller.
      AddOutputElement("ZVT", Client.ErrorCodes.Codes[RetCode], RetCode, ZVT_RetCode, "_tcs4_0601_authorization");
      
      // When authorization does not return 0, no poller is started, so the payment ends here:
      // Busy and paymentRunning are cleared and PaymentFailed is raised.
      if (RetCode == 0) {
        StartMessageThread();
      } else {
        // Success is cleared as well, so a caller that reads Success after PaymentFailed sees
        // false. This PaymentFailed runs on the calling thread, not on the poller thread.
        Busy = Success = paymentRunning = false;
        PaymentFailed();
      }
    }
  }
}
