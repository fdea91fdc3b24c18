/*
 * Wraps the native card-terminal driver DLL behind static C# methods that the point-of-sale code
 * calls for payments, receipts, terminal management and display images. Each public wrapper logs
 * the call and hands a fixed TransactionType to one of two tcs4_xxxx_transaction overloads, or
 * calls its own extern function directly. The path with input checks the ZVT_TX_INPUT string
 * lengths, packs them into a fixed 741-byte unmanaged block, calls the matching DLL entry point
 * and frees the block in a finally. Results come back as a short DLL code plus a separate ZVT code
 * through a ref parameter, and _tcs4_get_message_info reads the driver's message block back into
 * MESSAGE_INFO. Exceptions from any native call are turned into the negative DOT_NET_CALL_ERROR
 * code and are not rethrown.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

using Valnezo.Log;
using LogType = Valnezo.Log.Type;


namespace BRANELOR.Kasse
{
    /// <summary>
    /// All methods are static and the class keeps no fields beyond constants, so nothing is shared
    /// between calls: each wrapper allocates, fills, passes and frees its own unmanaged buffers
    /// within a single call.
    /// </summary>
    class CardTermNET
    {
        #region Constants

        #region DLL

        /// <summary>
        /// Every extern below binds to this DLL by name. If it cannot be loaded the call throws,
        /// and each wrapper's catch reports that as DOT_NET_CALL_ERROR.
        /// </summary>
        private const string DLL_NAME = "cardterm32.dll";

        #endregion

        #region Message Info Field Length

        /// <summary>
        /// Field lengths are in bytes. isValidInput accepts at most twice this many characters per
        /// string, and copyTxInput2AllocMem reserves twice the length plus one byte for the null
        /// terminator. For example, the 6 of BMP04 allows 12 characters in a 13-byte slot.
        /// </summary>
        private const byte CONFIG_BYTE_LEN = 1;
        private const byte SERVICE_BYTE_LEN = 1;
        private const byte BMP04_AMOUNT_LEN = 6;
        private const byte BMP87_RECEIPT_NUMBER_LEN = 2;
        private const byte BMP49_CURRENCY_CODE_LEN = 2;
        private const byte BMP19_PAYMENT_TYPE_LEN = 1;
        private const byte BMP8A_CARD_TYPE_LEN = 1;
        private const byte BMP0E_EXPIRY_DATE_LEN = 2;
        /// <summary>
        /// Unlike most lengths here, this one is not doubled: a card number may have up to 20
        /// characters and gets a 21-byte slot.
        /// </summary>
        private const byte BMP22_CARD_NUMBER_MAX_LEN = 20;
        private const byte BMP3A_CVV_CVC_LEN = 2;
        private const byte BMP0B_TRACENUMBER_LEN = 3;
        private const byte BMP3B_AID_LEN = 8;
        private const byte BMP05_PUMP_NUMBER_LEN = 1;
        private const byte PREPAID_CARD_ID_LEN = 2;
        private const byte PAYMENT_MODE_LEN = 1;
        private const byte BMP3D_PASSWORD_LEN = 3;
        private const byte BMPAA_DATE_LEN = 3;
        private const byte BMP0C_TIME_LEN = 3;
        /// <summary>
        /// The product 200 * 2 is computed as int, so the limit is 400 characters and the slot is
        /// 401 bytes, with no byte overflow.
        /// </summary>
        private const byte BMP3C_ADD_DATA_MAX_LEN = 200;
        /// <summary>
        /// This one is also used undoubled: up to 200 characters in a 201-byte slot.
        /// </summary>
        private const byte BMP06_TLV_CONTAINER_LEN = 200;

        #endregion

        #region Input and Output Sizes

        /// <summary>
        /// Equals the sum of the 23 slots that copyTxInput2AllocMem lays out. Every field up to
        /// BMP0C_Time together takes 139 bytes, additional data adds 401 (reaching 540) and the TLV
        /// container adds 201, giving 741.
        /// </summary>
        private const int ZVT_TX_INPUT_STRUCT_LEN = 741;
        /// <summary>
        /// Size of the message text array inside MessageInfo. It also enters the timeStamp size
        /// calculation as the literal 2000.
        /// </summary>
        private const int MAX_MESSAGE_LEN = 2000;
        /// <summary>
        /// Upper bound on the hex command string, in characters. The unmanaged buffer gets one more
        /// byte for the terminator.
        /// </summary>
        private const int MAX_COMMAND_LINE_INPUT_LEN = 1000;
        /// <summary>
        /// Total native message block: 1 type byte, 20 timestamp bytes, two 2-byte codes and 2000
        /// message bytes, so 1 + 20 + 2 + 2 + 2000 = 2025.
        /// </summary>
        private const int MESSAGE_INFO_OUTPUT_STRUCT_LEN = 2025;
        /// <summary>
        /// A 300-byte path slot followed by three single bytes, so 303.
        /// </summary>
        private const int ZVT_DISPLAY_IMAGE_INPUT_STRUCT_LEN = 303;

        #endregion

        #region Application Abort Codes

        public const byte MSG_COMPLETION = 1;
        public const byte MSG_ABORT = 2;
        public const byte MSG_STATUSINFO = 3;
        public const byte MSG_INTERMEDIATE = 4;
        /// <summary>
        /// 255 is the largest byte value, which keeps this code apart from the small values 1 to 4
        /// above.
        /// </summary>
        public const byte MSG_RECEIVE_ERROR = 255;

        #endregion

        #region TCS4 Return Codes

        #region Successfull Completed

        /// <summary>
        /// Zero means success. The wrappers also write this value into retCodeZvt before calling
        /// the DLL, so the caller sees 0 there when the call is rejected early.
        /// </summary>
        public const short TCS4_OK = 0;

        #endregion

        #region TCS 4 Errors

        #region Microsoft ActiveX General Errors

        /// <summary>
        /// Codes are grouped by hundreds: 100s for thread, port and transport problems, 200s for
        /// invalid input and 300s for missing mandatory data. Some 200-range codes are produced on
        /// the C# side by isValidInput and _tcs4_command_line, before the DLL is called.
        /// </summary>
        public const short TCS4_THREAD_CREATE_ERROR = 100;
        public const short TCS4_THREAD_BUSY_ERROR = 101;
        public const short TCS4_OPEN_PRINTFILE_ERROR = 102;

        #endregion

        #region Control-Port Error Return Codes

        public const short TCS4_OPEN_PORT_ERROR = 103;
        public const short TCS4_READ_PORT_ERROR = 104;
        public const short TCS4_SEND_PORT_ERROR = 105;

        #endregion

        #region Transport Layer Error Return Codes

        public const short TCS4_RECEIVE_CRC_ERROR = 106;
        public const short TCS4_RECEIVE_ACK_TIMEOUT = 107;
        public const short TCS4_RECEIVE_COMPLETION_TIMEOUT = 108;
        public const short TCS4_RECEIVE_TX_TIMEOUT = 109;
        public const short TCS4_RECEIVE_NACK = 110;
        public const short TCS4_RECEIVE_NEGATIVE_COMPLETION = 111;
        public const short TCS4_RECEIVE_INVALID_COMPLETION = 112;
        public const short TCS4_INVALID_TERMINALID = 113;

        #endregion

        #region Application Input Error Return Codes

        public const short TCS4_INVALID_TX_INPUT_CONFIG_BYTE = 200;
        public const short TCS4_INVALID_TX_INPUT_SERVICE_BYTE = 201;
        public const short TCS4_INVALID_TX_INPUT_AMOUNT = 202;
        public const short TCS4_INVALID_TX_INPUT_RECEIPT_NUMBER = 203;
        public const short TCS4_INVALID_TX_INPUT_CURRENCY_CODE = 204;
        public const short TCS4_INVALID_TX_INPUT_PAYMENT_TYPE = 205;
        public const short TCS4_INVALID_TX_INPUT_CARD_TYPE = 206;
        public const short TCS4_INVALID_TX_INPUT_EXPIRY_DATE = 207;
        public const short TCS4_INVALID_TX_INPUT_CARD_NUMBER = 208;
        public const short TCS4_INVALID_TX_INPUT_CVV_CVC = 209;
        public const short TCS4_INVALID_TX_TRACE_NUMBER = 210;
        public const short TCS4_INVALID_TX_INPUT_AID = 211;
        public const short TCS4_INVALID_TX_INPUT_PUMP_NUMBER = 212;
        public const short TCS4_INVALID_TX_PREPAID_CARD_ID = 213;
        public const short TCS4_INVALID_TX_PAYMENT_MODE = 214;
        public const short TCS4_INVALID_TX_PASSWORD = 215;
        public const short TCS4_INVALID_TX_NEW_PASSWORD = 216;
        public const short TCS4_INVALID_TX_RECEIPT_NUMBER_FROM = 217;
        public const short TCS4_INVALID_TX_RECEIPT_NUMBER_TO = 218;
        public const short TCS4_INVALID_TX_DATE = 219;
        public const short TCS4_INVALID_TX_TIME = 220;
        public const short TCS4_INVALID_TX_ADDITIONAL_DATA = 221;
        public const short TCS4_INVALID_TX_TLV_CONTAINER = 222;
        public const short TCS4_INVALID_TX_CLASS_INSTRUCTION = 223;
        public const short TCS4_INVALID_TX_HEX_INPUT = 224;

        #endregion

        #region Application Input Data Missing

        public const short TCS4_MANDATORY_FIELD_RECEIPT_FROM = 300;
        public const short TCS4_MANDATORY_BMPAA_DATE = 301;
        public const short TCS4_MANDATORY_BMP0C_TIME = 302;
        public const short TCS4_MANDATORY_FIELD_NEW_PASSWORD = 303;

        #endregion

        #region .NET Specific Errors

        /// <summary>
        /// These negative codes cannot clash with the zero or positive TCS4 codes listed above.
        /// DOT_NET_CALL_ERROR stands for any exception raised around a native call. INVALID_CALL is
        /// returned when a TransactionType has no branch in the dispatcher that received it.
        /// </summary>
        public const short DOT_NET_CALL_ERROR = -10;
        public const short INVALID_CALL = -11;

        #endregion

        #endregion

        #endregion

        #endregion

        #region DLL Function Header

        /// <summary>
        /// Each entry point returns a short DLL code and writes the terminal's own result into
        /// retCodeZvt. The IntPtr arguments are buffers that this class allocates and frees right
        /// after the call returns, so they are valid only for the duration of the call.
        /// </summary>
        [DllImport(DLL_NAME)]
        private static extern short tcs4_0600_registration(IntPtr txInput, ref short retCodeZvt);

        [DllImport(DLL_NAME)]
        private static extern short tcs4_0602_log_off(ref short retCodeZvt);
        
        [DllImport(DLL_NAME)]
        private static extern short tcs4_0601_authorization(IntPtr txInput, ref short retCodeZvt);

        [DllImport(DLL_NAME)]
        private static extern short tcs4_0631_refund(IntPtr txInput, ref short retCodeZvt);

        [DllImport(DLL_NAME)]
        private static extern short tcs4_0630_reversal(IntPtr txInput, ref short retCodeZvt);

        [DllImport(DLL_NAME)]
        private static extern short tcs4_0603_account_balance_request(IntPtr txInput, ref short retCodeZvt);

        [DllImport(DLL_NAME)]
        private static extern short tcs4_0604_activate_card(IntPtr txInput, ref short retCodeZvt);

        [DllImport(DLL_NAME)]
        private static extern short tcs4_0621_telephonic_authorisation(IntPtr txInput, ref short retCodeZvt);

        [DllImport(DLL_NAME)]
        private static extern short tcs4_0622_reservation(IntPtr txInput, ref short retCodeZvt);

        [DllImport(DLL_NAME)]
        private static extern short tcs4_0623_booking_reservation(IntPtr txInput, ref short retCodeZvt);

        [DllImport(DLL_NAME)]
        private static extern short tcs4_0624_book_total(IntPtr txInput, ref short retCodeZvt);

        [DllImport(DLL_NAME)]
        private static extern short tcs4_0625_preauthorisation_reversal(IntPtr txInput, ref short retCodeZvt);

        [DllImport(DLL_NAME)]
        private static extern short tcs4_0609_topup_prepaidcards(IntPtr txInput, ref short retCodeZvt);

        [DllImport(DLL_NAME)]
        private static extern short tcs4_0501_status_enquiry(IntPtr txInput, ref short retCodeZvt);

        [DllImport(DLL_NAME)]
        private static extern short tcs4_06C0_read_card(IntPtr txInput, ref short retCodeZvt);

        /// <summary>
        /// Self-test and log-off take no input block, so only the parameterless
        /// tcs4_xxxx_transaction overload calls them.
        /// </summary>
        [DllImport(DLL_NAME)]
        private static extern short tcs4_0679_selftest(ref short retCodeZvt);

        [DllImport(DLL_NAME)]
        private static extern short tcs4_0610_send_turnover_totals(IntPtr txInput, ref short retCodeZvt);

        [DllImport(DLL_NAME)]
        private static extern short tcs4_0693_initialisation(IntPtr txInput, ref short retCodeZvt);

        [DllImport(DLL_NAME)]
        private static extern short tcs4_0670_diagnosis(IntPtr txInput, ref short retCodeZvt);

        [DllImport(DLL_NAME)]
        private static extern short tcs4_0650_end_of_day(IntPtr txInput, ref short retCodeZvt);

        [DllImport(DLL_NAME)]
        private static extern short tcs4_0620_repeate_receipt(IntPtr txInput, ref short retCodeZvt);

        [DllImport(DLL_NAME)]
        private static extern short tcs4_0612_reprint_receipts(IntPtr txInput, ref short retCodeZvt);

        [DllImport(DLL_NAME)]
        private static extern short tcs4_0691_set_date_time(IntPtr txInput, ref short retCodeZvt);

        [DllImport(DLL_NAME)]
        private static extern short tcs4_0695_change_password(IntPtr txInput, ref short retCodeZvt);

        /// <summary>
        /// Takes three raw pointers. The caller allocates the output buffer, 401 bytes in
        /// _tcs4_telecash_format_goods, and the DLL writes a null-terminated string into it.
        /// </summary>
        [DllImport(DLL_NAME)]
        private static extern short tcs4_telecash_format_goods(IntPtr telecashID, IntPtr inputWawi, IntPtr outputWawiHex);

        [DllImport(DLL_NAME)]
        private static extern short tcs4_command_line(IntPtr txInput, ref short retCodeZvt);

        /// <summary>
        /// Fills a 2025-byte block laid out as MessageInfo and sets a one-byte flag that is handed
        /// back to the caller unchanged by this class.
        /// </summary>
        [DllImport(DLL_NAME)]
        private static extern short tcs4_get_message_info(IntPtr outputMessageInfo, ref byte bBackgroundProcessRunning);

        /// <summary>
        /// Abort and the menu response take no buffer and return no ZVT code, only the DLL code.
        /// </summary>
        [DllImport(DLL_NAME)]
        private static extern short tcs4_abort();

        [DllImport(DLL_NAME)]
        private static extern short tcs4_display_menu_response(byte responseCode);

        [DllImport(DLL_NAME)]
        private static extern short tcs4_06F0_start_display_image(IntPtr txInput, ref short retCodeZvt);

        [DllImport(DLL_NAME)]
        private static extern short tcs4_06F0_stop_display_image(ref short retCodeZvt);

        #endregion

        #region Allocs

        /// <summary>
        /// Writes the string as ASCII plus a trailing null byte. ASCII gives exactly one byte per
        /// character, replacing non-ASCII characters with '?', so the target needs length + 1
        /// bytes. There is no bound check here, so callers check the length and size the buffer
        /// before calling.
        /// </summary>
        private static void SetString2Ptr(string strString, System.IntPtr memPtr)
        {
            byte[] byString = System.Text.Encoding.ASCII.GetBytes(strString + "\0");
            System.Runtime.InteropServices.Marshal.Copy(byString, 0, memPtr, byString.Length);
        }

        /// <summary>
        /// Writes a field into its fixed slot and always advances iPos by iLen, whatever the string
        /// length, so every following field starts at a fixed offset. A null or empty string writes
        /// nothing, and the slot keeps the zeros of the freshly created array. For example, config
        /// "01" at iPos 0 writes three bytes, 0 to 2, and leaves iPos at 3.
        /// </summary>
        private static void SetString2ByteArray(string strString, byte[] destByteArray, ref int iPos, int iLen)
        {
            if ((strString != null) && (strString.Length > 0))
            {
                // The string and its terminator must fit in iLen bytes. For the transaction block
                // isValidInput ensures this, because 2N characters plus 1 equals the slot size 2N
                // + 1.
                byte[] byString = System.Text.Encoding.ASCII.GetBytes(strString + "\0");
                System.Array.Copy(byString, 0, destByteArray, iPos, byString.Length);
            }
            iPos += iLen;
        }

        /// <summary>
        /// Checks only upper length bounds, field by field in struct order, and returns the code of
        /// the first field that is too long. Null fields, empty fields and content are not checked.
        /// For example, an amount of 13 characters exceeds 6 * 2 = 12 and yields
        /// TCS4_INVALID_TX_INPUT_AMOUNT, even if later fields are also too long.
        /// </summary>
        private static Int16 isValidInput(ZVT_TX_INPUT txInput)
        {
            if ((txInput.config_byte != null) && (txInput.config_byte.Length > (CONFIG_BYTE_LEN * 2)))
                return TCS4_INVALID_TX_INPUT_CONFIG_BYTE;

            if ((txInput.service_byte != null) && (txInput.service_byte.Length > (SERVICE_BYTE_LEN * 2)))
                return TCS4_INVALID_TX_INPUT_SERVICE_BYTE;

            if ((txInput.BMP04_Amount != null) && (txInput.BMP04_Amount.Length > (BMP04_AMOUNT_LEN * 2)))
                return TCS4_INVALID_TX_INPUT_AMOUNT;

            if ((txInput.BMP87_ReceiptNumber != null) && (txInput.BMP87_ReceiptNumber.Length > (BMP87_RECEIPT_NUMBER_LEN * 2)))
                return TCS4_INVALID_TX_INPUT_RECEIPT_NUMBER;

            if ((txInput.BMP49_CurrencyCode != null) && (txInput.BMP49_CurrencyCode.Length > (BMP49_CURRENCY_CODE_LEN * 2)))
                return TCS4_INVALID_TX_INPUT_CURRENCY_CODE;

            if ((txInput.BMP19_PaymentOrCardType != null) && (txInput.BMP19_PaymentOrCardType.Length > (BMP19_PAYMENT_TYPE_LEN * 2)))
                return TCS4_INVALID_TX_INPUT_PAYMENT_TYPE;

            if ((txInput.BMP8A_CardType != null) && (txInput.BMP8A_CardType.Length > (BMP8A_CARD_TYPE_LEN * 2)))
                return TCS4_INVALID_TX_INPUT_CARD_TYPE;

            if ((txInput.BMP0E_ExpiryDate != null) && (txInput.BMP0E_ExpiryDate.Length > (BMP0E_EXPIRY_DATE_LEN * 2)))
                return TCS4_INVALID_TX_INPUT_EXPIRY_DATE;

            // Not doubled, so at most 20 characters, matching the 21-byte slot.
            if ((txInput.BMP22_CardNumber != null) && (txInput.BMP22_CardNumber.Length > (BMP22_CARD_NUMBER_MAX_LEN)))
                return TCS4_INVALID_TX_INPUT_CARD_NUMBER;

            if ((txInput.BMP3A_CVV_CVC != null) && (txInput.BMP3A_CVV_CVC.Length > (BMP3A_CVV_CVC_LEN * 2)))
                return TCS4_INVALID_TX_INPUT_CVV_CVC;

            if ((txInput.BMP0B_TraceNumber != null) && (txInput.BMP0B_TraceNumber.Length > (BMP0B_TRACENUMBER_LEN * 2)))
                return TCS4_INVALID_TX_TRACE_NUMBER;

            if ((txInput.BMP3B_Aid != null) && (txInput.BMP3B_Aid.Length > (BMP3B_AID_LEN * 2)))
                return TCS4_INVALID_TX_INPUT_AID;

            if ((txInput.BMP05_PumpNumber != null) && (txInput.BMP05_PumpNumber.Length > (BMP05_PUMP_NUMBER_LEN * 2)))
                return TCS4_INVALID_TX_INPUT_PUMP_NUMBER;

            if ((txInput.Prepaid_Card_ID != null) && (txInput.Prepaid_Card_ID.Length > (PREPAID_CARD_ID_LEN * 2)))
                return TCS4_INVALID_TX_PREPAID_CARD_ID;

            if ((txInput.Payment_Mode != null) && (txInput.Payment_Mode.Length > (PAYMENT_MODE_LEN * 2)))
                return TCS4_INVALID_TX_PAYMENT_MODE;

            if ((txInput.BMP3D_Password != null) && (txInput.BMP3D_Password.Length > (BMP3D_PASSWORD_LEN * 2)))
                return TCS4_INVALID_TX_PASSWORD;

            // The new password shares the 3-byte password length, so up to 6 characters.
            if ((txInput.New_Password != null) && (txInput.New_Password.Length > (BMP3D_PASSWORD_LEN * 2)))
                return TCS4_INVALID_TX_NEW_PASSWORD;

            // The receipt range bounds reuse the receipt number length of 2 bytes, so up to 4
            // characters each.
            if ((txInput.ReceiptFrom != null) && (txInput.ReceiptFrom.Length > (BMP87_RECEIPT_NUMBER_LEN * 2)))
                return TCS4_INVALID_TX_RECEIPT_NUMBER_FROM;

            if ((txInput.ReceiptTo != null) && (txInput.ReceiptTo.Length > (BMP87_RECEIPT_NUMBER_LEN * 2)))
                return TCS4_INVALID_TX_RECEIPT_NUMBER_TO;

            if ((txInput.BMPAA_Date != null) && (txInput.BMPAA_Date.Length > (BMPAA_DATE_LEN * 2)))
                return TCS4_INVALID_TX_DATE;

            if ((txInput.BMP0C_Time != null) && (txInput.BMP0C_Time.Length > (BMP0C_TIME_LEN * 2)))
                return TCS4_INVALID_TX_TIME;

            if ((txInput.BMP3C_AdditionalData != null) && (txInput.BMP3C_AdditionalData.Length > (BMP3C_ADD_DATA_MAX_LEN * 2)))
                return TCS4_INVALID_TX_ADDITIONAL_DATA;

            // Not doubled, so at most 200 characters, matching the 201-byte slot.
            if ((txInput.BMP06_TLVContainer != null) && (txInput.BMP06_TLVContainer.Length > (BMP06_TLV_CONTAINER_LEN)))
                return TCS4_INVALID_TX_TLV_CONTAINER;

            return TCS4_OK;
        }

        /// <summary>
        /// Builds the 741-byte image of the native input struct in a zeroed managed array, then
        /// copies all of it to memPtr, which must point to at least ZVT_TX_INPUT_STRUCT_LEN bytes.
        /// The order and slot sizes of the calls below define the native layout and must stay in
        /// step with isValidInput and the 741 total.
        /// </summary>
        private static void copyTxInput2AllocMem(ZVT_TX_INPUT txInput, IntPtr memPtr)
        {
            int iPos = 0;
            byte[] byTxInput2Send = new byte[ZVT_TX_INPUT_STRUCT_LEN];

            // Resulting offsets: config 0, service 3, amount 6, receipt 19, currency 24, payment
            // type 29, card type 32, expiry 35, card number 40, CVV 61, trace 66, AID 73, pump 90,
            // prepaid ID 93, payment mode 98, password 101, new password 108, receipt from 115,
            // receipt to 120, date 125, time 132.
            SetString2ByteArray(txInput.config_byte, byTxInput2Send, ref iPos, CONFIG_BYTE_LEN * 2 + 1);
            SetString2ByteArray(txInput.service_byte, byTxInput2Send, ref iPos, SERVICE_BYTE_LEN * 2 + 1);
            SetString2ByteArray(txInput.BMP04_Amount, byTxInput2Send, ref iPos, BMP04_AMOUNT_LEN * 2 + 1);
            SetString2ByteArray(txInput.BMP87_ReceiptNumber, byTxInput2Send, ref iPos, BMP87_RECEIPT_NUMBER_LEN * 2 + 1);
            SetString2ByteArray(txInput.BMP49_CurrencyCode, byTxInput2Send, ref iPos, BMP49_CURRENCY_CODE_LEN * 2 + 1);
            SetString2ByteArray(txInput.BMP19_PaymentOrCardType, byTxInput2Send, ref iPos, BMP19_PAYMENT_TYPE_LEN * 2 + 1);
            SetString2ByteArray(txInput.BMP8A_CardType, byTxInput2Send, ref iPos, BMP8A_CARD_TYPE_LEN * 2 + 1);
            SetString2ByteArray(txInput.BMP0E_ExpiryDate, byTxInput2Send, ref iPos, BMP0E_EXPIRY_DATE_LEN * 2 + 1);
            SetString2ByteArray(txInput.BMP22_CardNumber, byTxInput2Send, ref iPos, BMP22_CARD_NUMBER_MAX_LEN + 1);
            SetString2ByteArray(txInput.BMP3A_CVV_CVC, byTxInput2Send, ref iPos, BMP3A_CVV_CVC_LEN * 2 + 1);
            SetString2ByteArray(txInput.BMP0B_TraceNumber, byTxInput2Send, ref iPos, BMP0B_TRACENUMBER_LEN * 2 + 1);
            SetString2ByteArray(txInput.BMP3B_Aid, byTxInput2Send, ref iPos, BMP3B_AID_LEN * 2 + 1);
            SetString2ByteArray(txInput.BMP05_PumpNumber, byTxInput2Send, ref iPos, BMP05_PUMP_NUMBER_LEN * 2 + 1);
            SetString2ByteArray(txInput.Prepaid_Card_ID, byTxInput2Send, ref iPos, PREPAID_CARD_ID_LEN * 2 + 1);
            SetString2ByteArray(txInput.Payment_Mode, byTxInput2Send, ref iPos, PAYMENT_MODE_LEN * 2 + 1);
            SetString2ByteArray(txInput.BMP3D_Password, byTxInput2Send, ref iPos, BMP3D_PASSWORD_LEN * 2 + 1);
            SetString2ByteArray(txInput.New_Password, byTxInput2Send, ref iPos, BMP3D_PASSWORD_LEN * 2 + 1);
            SetString2ByteArray(txInput.ReceiptFrom, byTxInput2Send, ref iPos, BMP87_RECEIPT_NUMBER_LEN * 2 + 1);
            SetString2ByteArray(txInput.ReceiptTo, byTxInput2Send, ref iPos, BMP87_RECEIPT_NUMBER_LEN * 2 + 1);
            SetString2ByteArray(txInput.BMPAA_Date, byTxInput2Send, ref iPos, BMPAA_DATE_LEN * 2 + 1);
            SetString2ByteArray(txInput.BMP0C_Time, byTxInput2Send, ref iPos, BMP0C_TIME_LEN * 2 + 1);
            // Additional data occupies offsets 139 to 539 and the TLV container 540 to 740, so
            // iPos ends at exactly 741.
            SetString2ByteArray(txInput.BMP3C_AdditionalData, byTxInput2Send, ref iPos, BMP3C_ADD_DATA_MAX_LEN * 2 + 1);
            SetString2ByteArray(txInput.BMP06_TLVContainer, byTxInput2Send, ref iPos, BMP06_TLV_CONTAINER_LEN + 1);

            // Copies the whole array, including unused zero bytes, so every slot in the unmanaged
            // block is defined even when its field was null.
            System.Runtime.InteropServices.Marshal.Copy(byTxInput2Send, 0, memPtr, byTxInput2Send.Length);
        }

        /// <summary>
        /// Packs the display request as a 300-byte path slot followed by three raw bytes. The path
        /// is not length-checked here, and it fits only if the path plus its terminator is at most
        /// 300 bytes, that is up to 299 ASCII characters.
        /// </summary>
        private static void copyDisplayImageInput2AllocMem(ZVT_DISPLAY_IMAGE_INPUT diInput, IntPtr memPtr)
        {
            int iPos = 0;
            byte[] byDiInput2Send = new byte[ZVT_DISPLAY_IMAGE_INPUT_STRUCT_LEN];

            SetString2ByteArray(diInput.image_file_path, byDiInput2Send, ref iPos, 300);
            // iPos is 300 at this point because the path slot always advances by its full width,
            // so the three bytes land at offsets 300, 301 and 302.
            byDiInput2Send[iPos++] = diInput.image_mime_72;
            byDiInput2Send[iPos++] = diInput.image_encoding_73;
            byDiInput2Send[iPos++] = diInput.display_duration_F0;

            System.Runtime.InteropServices.Marshal.Copy(byDiInput2Send, 0, memPtr, byDiInput2Send.Length);
        }

        /// <summary>
        /// Mirrors the native message block byte for byte. Pack = 1 prevents padding, so
        /// message_type sits at offset 0, timeStamp at 1 to 20, retCode at 21, retCodeZVT at 23 and
        /// message at 25 to 2024.
        /// </summary>
        [StructLayoutAttribute(LayoutKind.Sequential, Pack = 1)]
        private struct MessageInfo
        {
            public byte message_type;

            /// <summary>
            /// Works out to 2025 - 2 - 1 - 2000 - 2 = 20 bytes, whatever remains of the block after
            /// the other fields.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MESSAGE_INFO_OUTPUT_STRUCT_LEN - sizeof(short) - 1 - 2000 - sizeof(short))]
            public byte[] timeStamp;

            public Int16 retCode;
            public Int16 retCodeZVT;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_MESSAGE_LEN)]
            public byte[] message;
        }

        /// <summary>
        /// Reads the unmanaged block into MessageInfo and copies it into the caller's MESSAGE_INFO.
        /// The numeric fields are copied directly, and the two byte arrays are decoded as ASCII and
        /// cut at their first null byte, so trailing buffer bytes never reach the caller.
        /// </summary>
        private static void copyMessageInfo(IntPtr outputMessageInfoAlloc, ref MESSAGE_INFO outputMessageInfo)
        {
            MessageInfo messageInfoTmp;

            messageInfoTmp = (MessageInfo)Marshal.PtrToStructure(outputMessageInfoAlloc, typeof(MessageInfo));

            outputMessageInfo.message_type  = messageInfoTmp.message_type;
            outputMessageInfo.retCode       = messageInfoTmp.retCode;
            outputMessageInfo.retCodeZVT    = messageInfoTmp.retCodeZVT;

            outputMessageInfo.timeStamp     = System.Text.Encoding.ASCII.GetString(messageInfoTmp.timeStamp);
            outputMessageInfo.timeStamp     = outputMessageInfo.timeStamp.Substring(0, outputMessageInfo.timeStamp.IndexOf('\0'));

            outputMessageInfo.message       = System.Text.Encoding.ASCII.GetString(messageInfoTmp.message);
            outputMessageInfo.message       = outputMessageInfo.message.Substring(0, outputMessageInfo.message.IndexOf('\0'));
        }

        #endregion

        #region tcs4 Transaktion

        #region Transaction Input

        /// <summary>
        /// The dispatchers compare against these values. LogOff and SelfTest are handled only by
        /// the overload without input, and Abort, CommandLine and DisplayImage have their own
        /// methods, so passing them to either tcs4_xxxx_transaction gives INVALID_CALL.
        /// </summary>
        public enum TransactionType
        {
            Registration,
            Authorization,
            AccountBalanceRequest,
            ActivateCard,
            TelephonicAuthorisation,
            PreAuthorisationReservation,
            Reversal,
            BookTotal,
            PreAuthorisationReversal,
            BookingOfReservation,
            Refund,
            EndOfDay,
            Diagnosis,
            TopUpPrepaidCards,
            Initialisation,
            ReprintReceipts,
            RepeatReceipt,
            ReadCard,
            Abort,
            StatusEnquiry,
            SelfTest,
            LogOff,
            SendTurnoverTotals,
            SetDateTime,
            ChangePassword,
            CommandLine,
            DisplayImage
        }

        /// <summary>
        /// One request shape for every transaction. Each field is optional: a null or empty value
        /// leaves its slot as zero bytes. The maximum lengths are enforced in isValidInput.
        /// </summary>
        public struct ZVT_TX_INPUT
        {
            public string config_byte;
            public string service_byte;
            public string BMP04_Amount;
            public string BMP87_ReceiptNumber;
            public string BMP49_CurrencyCode;
            public string BMP19_PaymentOrCardType;
            public string BMP8A_CardType;
            public string BMP0E_ExpiryDate;
            public string BMP22_CardNumber;
            public string BMP3A_CVV_CVC;
            public string BMP0B_TraceNumber;
            public string BMP3B_Aid;
            public string BMP05_PumpNumber;
            public string Prepaid_Card_ID;
            public string Payment_Mode;
            public string BMP3D_Password;
            public string New_Password;
            public string ReceiptFrom;
            public string ReceiptTo;
            public string BMPAA_Date;
            public string BMP0C_Time;
            public string BMP3C_AdditionalData;
            public string BMP06_TLVContainer;
        }

        #endregion

        #region tcs4_xxxx_transaction Handler

        /// <summary>
        /// Dispatcher for the DLL calls that take no input block. Only LogOff and SelfTest have a
        /// branch here.
        /// </summary>
        private static Int16 tcs4_xxxx_transaction(TransactionType txType, ref Int16 retCodeZvt)
        {
            Manager.Add("CARDTERM", "CALL tcs4_xxxx_transaction", LogType.DebugPay);
            Int16 dll_ret = 0;

            #region Set Return Code

            // Reset first so that no ZVT code from an earlier call is left in the caller's
            // variable when this call is rejected or fails.
            retCodeZvt = TCS4_OK;

            #endregion

            #region Command Line Transaction

            try
            {
                // Returning INVALID_CALL here leaves this method before the RETURN log line below.
                if (txType == TransactionType.LogOff)
                    dll_ret = tcs4_0602_log_off(ref retCodeZvt);
                else if (txType == TransactionType.SelfTest)
                    dll_ret = tcs4_0679_selftest(ref retCodeZvt);
                else
                    return INVALID_CALL;
            }
            catch
            {
                // Catches any exception from the native call, for example a DLL or entry point
                // that cannot be found, and reports it as a code instead of throwing.
                dll_ret = DOT_NET_CALL_ERROR;
            }

            Manager.Add("CARDTERM", "RETURN " + dll_ret.ToString() + " tcs4_xxxx_transaction", LogType.DebugPay);
            return dll_ret;

            #endregion
        }

        /// <summary>
        /// Dispatcher for every call that takes a ZVT_TX_INPUT. It validates, allocates and fills
        /// the 741-byte block, calls the entry point matching txType and frees the block in the
        /// finally.
        /// </summary>
        private static Int16 tcs4_xxxx_transaction(TransactionType txType, ZVT_TX_INPUT txInput, ref Int16 retCodeZvt)
        {
            Manager.Add("CARDTERM", "CALL tcs4_xxxx_transaction", LogType.DebugPay);
            Int16 dll_ret = 0;

            #region Set Return Code

            retCodeZvt = TCS4_OK;

            #endregion

            #region PreProcessing Input Data

            // Validation runs before any allocation, so a rejected input needs no cleanup. The
            // caller gets the 200-range code as the return value, with retCodeZvt still 0, and no
            // RETURN line is logged.
            dll_ret = isValidInput(txInput);
            if (dll_ret != TCS4_OK)
            {
                return dll_ret;
            }

            // This method owns the block from here until the finally below releases it.
            System.IntPtr txInputAlloc = Marshal.AllocHGlobal(ZVT_TX_INPUT_STRUCT_LEN);

            copyTxInput2AllocMem(txInput, txInputAlloc);

            #endregion

            #region Transaction

            try
            {
                // Plain if-else chain keyed on txType. The INVALID_CALL return inside the try
                // still runs the finally, so the block is freed on that path too, but the RETURN
                // log line is skipped.
                if (txType == TransactionType.Authorization)
                    dll_ret = tcs4_0601_authorization(txInputAlloc, ref retCodeZvt);
                else if (txType == TransactionType.Registration)
                    dll_ret = tcs4_0600_registration(txInputAlloc, ref retCodeZvt);
                else if (txType == TransactionType.Refund)
                    dll_ret = tcs4_0631_refund(txInputAlloc, ref retCodeZvt);
                else if (txType == TransactionType.Reversal)
                    dll_ret = tcs4_0630_reversal(txInputAlloc, ref retCodeZvt);
                else if (txType == TransactionType.AccountBalanceRequest)
                    dll_ret = tcs4_0603_account_balance_request(txInputAlloc, ref retCodeZvt);
                else if (txType == TransactionType.ActivateCard)
                    dll_ret = tcs4_0604_activate_card(txInputAlloc, ref retCodeZvt);
                else if (txType == TransactionType.TelephonicAuthorisation)
                    dll_ret = tcs4_0621_telephonic_authorisation(txInputAlloc, ref retCodeZvt);
                else if (txType == TransactionType.PreAuthorisationReservation)
                    dll_ret = tcs4_0622_reservation(txInputAlloc, ref retCodeZvt);
                else if (txType == TransactionType.BookingOfReservation)
                    dll_ret = tcs4_0623_booking_reservation(txInputAlloc, ref retCodeZvt);
                else if (txType == TransactionType.BookTotal)
                    dll_ret = tcs4_0624_book_total(txInputAlloc, ref retCodeZvt);
                else if (txType == TransactionType.PreAuthorisationReversal)
                    dll_ret = tcs4_0625_preauthorisation_reversal(txInputAlloc, ref retCodeZvt);
                else if (txType == TransactionType.TopUpPrepaidCards)
                    dll_ret = tcs4_0609_topup_prepaidcards(txInputAlloc, ref retCodeZvt);
                else if (txType == TransactionType.StatusEnquiry)
                    dll_ret = tcs4_0501_status_enquiry(txInputAlloc, ref retCodeZvt);
                else if (txType == TransactionType.ReadCard)
                    dll_ret = tcs4_06C0_read_card(txInputAlloc, ref retCodeZvt);
                else if (txType == TransactionType.SendTurnoverTotals)
                    dll_ret = tcs4_0610_send_turnover_totals(txInputAlloc, ref retCodeZvt);
                else if (txType == TransactionType.Initialisation)
                    dll_ret = tcs4_0693_initialisation(txInputAlloc, ref retCodeZvt);
                else if (txType == TransactionType.Diagnosis)
                    dll_ret = tcs4_0670_diagnosis(txInputAlloc, ref retCodeZvt);
                else if (txType == TransactionType.EndOfDay)
                    dll_ret = tcs4_0650_end_of_day(txInputAlloc, ref retCodeZvt);
                else if (txType == TransactionType.RepeatReceipt)
                    dll_ret = tcs4_0620_repeate_receipt(txInputAlloc, ref retCodeZvt);
                else if (txType == TransactionType.ReprintReceipts)
                    dll_ret = tcs4_0612_reprint_receipts(txInputAlloc, ref retCodeZvt);
                else if (txType == TransactionType.SetDateTime)
                    dll_ret = tcs4_0691_set_date_time(txInputAlloc, ref retCodeZvt);
                else if (txType == TransactionType.ChangePassword)
                    dll_ret = tcs4_0695_change_password(txInputAlloc, ref retCodeZvt);
                else
                    return INVALID_CALL;
            }
            catch
            {
                // Covers exceptions from the native call only. A failure in copyTxInput2AllocMem
                // would happen before this try.
                dll_ret = DOT_NET_CALL_ERROR;
            }
            finally
            {
                // Free Memory Area
                Marshal.FreeHGlobal(txInputAlloc);
            }

            #endregion

            Manager.Add("CARDTERM", "RETURN " + dll_ret.ToString() + " tcs4_xxxx_transaction", LogType.DebugPay);
            return dll_ret;
        }

        /// <summary>
        /// Dieser Befehl ist für Transaktionen mit VU-Management-Kommandos vorgesehen.
        /// </summary>
        /// <param name="hexInput">String mit den Kartenterminal-Kommandos im Hex-Format. Die Länge des Strings ist auf 500 Byte (1000 Zeichen) beschränkt. </param>
        /// <param name="retCodeZvt">Übergabe eines Zeigers, der auf die Rückmeldung der weiteren Anwendungsprotokolldaten zeigt. Die inhaltliche Auswertung ist abhängig von der Dokumentation des Kartenterminal-Herstellers.</param>
        /// <returns>DLL-Rückgabecode</returns>
        public static Int16 _tcs4_command_line(string hexInput, ref Int16 retCodeZvt)
        {
            // Null, empty or longer-than-1000-character input is rejected with
            // TCS4_INVALID_TX_HEX_INPUT before anything is allocated. The content is not checked
            // for hex digits here.
            Manager.Add("CARDTERM", "CALL _tcs4_command_line", LogType.DebugPay);
            Int16 dll_ret = 0;

            #region Set Return Code

            retCodeZvt = TCS4_OK;

            #endregion

            #region Check Input

            if ((hexInput == null) || (hexInput.Length == 0) || (hexInput.Length > MAX_COMMAND_LINE_INPUT_LEN))
            {
                return TCS4_INVALID_TX_HEX_INPUT;
            }

            #endregion

            #region PreProcessing Input Data

            // 1001 bytes, so the longest accepted string of 1000 ASCII characters plus its null
            // terminator exactly fills the buffer.
            System.IntPtr txInputAlloc = Marshal.AllocHGlobal(MAX_COMMAND_LINE_INPUT_LEN + 1);
            SetString2Ptr(hexInput, txInputAlloc);

            #endregion

            #region Transaction

            try
            {
                dll_ret = tcs4_command_line(txInputAlloc, ref retCodeZvt);
            }
            catch
            {
                dll_ret = DOT_NET_CALL_ERROR;
            }
            finally
            {
                // Free Memory Area
                Marshal.FreeHGlobal(txInputAlloc);
            }

            #endregion

            Manager.Add("CARDTERM", "RETURN " + dll_ret.ToString() + " _tcs4_command_line", LogType.DebugPay);
            return dll_ret;

        }

        #endregion

        #region LogOff

        /// 
        /// tcs4_0602_log_off
        /// 
        public static Int16 _tcs4_0602_log_off(ref Int16 retCodeZvt)
        {
            // Goes through the parameterless dispatcher, so no input validation or buffer is
            // involved.
            Manager.Add("CARDTERM", "CALL _tcs4_0602_log_off", LogType.DebugPay);

            Int16 dll_ret = 0;
            dll_ret = tcs4_xxxx_transaction(TransactionType.LogOff, ref retCodeZvt);

            Manager.Add("CARDTERM", "RETURN " + dll_ret.ToString() + " _tcs4_0602_log_off", LogType.DebugPay);

            return dll_ret;
        }

        #endregion

        #region Transaction Calls

        /// <summary>
        /// Every transaction wrapper from here on has the same shape: log CALL, delegate to the
        /// dispatcher with one fixed TransactionType, log RETURN with the code and pass it back.
        /// Validation, marshalling, exception handling and the ZVT code all live in the dispatcher.
        /// </summary>
        public static Int16 _tcs4_0600_registration(ZVT_TX_INPUT txInput, ref Int16 retCodeZvt)
        {
            Manager.Add("CARDTERM", "CALL _tcs4_0600_registration", LogType.DebugPay);

            Int16 dll_ret = 0;
            dll_ret = tcs4_xxxx_transaction(TransactionType.Registration, txInput, ref retCodeZvt);

            Manager.Add("CARDTERM", "RETURN " + dll_ret.ToString() + " _tcs4_0600_registration", LogType.DebugPay);

            return dll_ret;
        }

        public static Int16 _tcs4_0601_authorization(ZVT_TX_INPUT txInput, ref Int16 retCodeZvt)
        {
            Manager.Add("CARDTERM", "CALL _tcs4_0601_authorization", LogType.DebugPay);

            Int16 dll_ret = 0;
            dll_ret = tcs4_xxxx_transaction(TransactionType.Authorization, txInput, ref retCodeZvt);

            Manager.Add("CARDTERM", "RETURN " + dll_ret.ToString() + " _tcs4_0601_authorization", LogType.DebugPay);

            return dll_ret;
        }

        public static Int16 _tcs4_0631_refund(ZVT_TX_INPUT txInput, ref Int16 retCodeZvt)
        {
            Manager.Add("CARDTERM", "CALL _tcs4_0631_refund", LogType.DebugPay);

            Int16 dll_ret = 0;
            dll_ret = tcs4_xxxx_transaction(TransactionType.Refund, txInput, ref retCodeZvt);

            Manager.Add("CARDTERM", "RETURN " + dll_ret.ToString() + " _tcs4_0631_refund", LogType.DebugPay);

            return dll_ret;
        }

        public static Int16 _tcs4_0630_reversal(ZVT_TX_INPUT txInput, ref Int16 retCodeZvt)
        {
            Manager.Add("CARDTERM", "CALL _tcs4_0630_reversal", LogType.DebugPay);

            Int16 dll_ret = 0;
            dll_ret = tcs4_xxxx_transaction(TransactionType.Reversal, txInput, ref retCodeZvt);

            Manager.Add("CARDTERM", "RETURN " + dll_ret.ToString() + " _tcs4_0630_reversal", LogType.DebugPay);

            return dll_ret;
        }

        public static Int16 _tcs4_0603_account_balance_request(ZVT_TX_INPUT txInput, ref Int16 retCodeZvt)
        {
            Manager.Add("CARDTERM", "CALL _tcs4_0603_account_balance_request", LogType.DebugPay);

            Int16 dll_ret = 0;
            dll_ret = tcs4_xxxx_transaction(TransactionType.AccountBalanceRequest, txInput, ref retCodeZvt);

            Manager.Add("CARDTERM", "RETURN " + dll_ret.ToString() + " _tcs4_0603_account_balance_request", LogType.DebugPay);

            return dll_ret;
        }

        public static Int16 _tcs4_0604_activate_card(ZVT_TX_INPUT txInput, ref Int16 retCodeZvt)
        {
            Manager.Add("CARDTERM", "CALL _tcs4_0604_activate_card", LogType.DebugPay);

            Int16 dll_ret = 0;
            dll_ret = tcs4_xxxx_transaction(TransactionType.ActivateCard, txInput, ref retCodeZvt);

            Manager.Add("CARDTERM", "RETURN " + dll_ret.ToString() + " _tcs4_0604_activate_card", LogType.DebugPay);

            return dll_ret;
        }

        public static Int16 _tcs4_0621_telephonic_authorisation(ZVT_TX_INPUT txInput, ref Int16 retCodeZvt)
        {
            Manager.Add("CARDTERM", "CALL _tcs4_0621_telephonic_authorisation", LogType.DebugPay);

            Int16 dll_ret = 0;
            dll_ret = tcs4_xxxx_transaction(TransactionType.TelephonicAuthorisation, txInput, ref retCodeZvt);

            Manager.Add("CARDTERM", "RETURN " + dll_ret.ToString() + " _tcs4_0621_telephonic_authorisation", LogType.DebugPay);

            return dll_ret;
        }

        /// <summary>
        /// Maps to TransactionType.PreAuthorisationReservation, which the dispatcher sends to
        /// tcs4_0622_reservation.
        /// </summary>
        public static Int16 _tcs4_0622_reservation(ZVT_TX_INPUT txInput, ref Int16 retCodeZvt)
        {
            Manager.Add("CARDTERM", "CALL _tcs4_0622_reservation", LogType.DebugPay);

            Int16 dll_ret = 0;
            dll_ret = tcs4_xxxx_transaction(TransactionType.PreAuthorisationReservation, txInput, ref retCodeZvt);

            Manager.Add("CARDTERM", "RETURN " + dll_ret.ToString() + " _tcs4_0622_reservation", LogType.DebugPay);

            return dll_ret;
        }

        /// <summary>
        /// Maps to BookingOfReservation, whose enum name differs in word order from this method's
        /// name.
        /// </summary>
        public static Int16 _tcs4_0623_booking_reservation(ZVT_TX_INPUT txInput, ref Int16 retCodeZvt)
        {
            Manager.Add("CARDTERM", "CALL _tcs4_0623_booking_reservation", LogType.DebugPay);

            Int16 dll_ret = 0;
            dll_ret = tcs4_xxxx_transaction(TransactionType.BookingOfReservation, txInput, ref retCodeZvt);

            Manager.Add("CARDTERM", "RETURN " + dll_ret.ToString() + " _tcs4_0623_booking_reservation", LogType.DebugPay);

            return dll_ret;
        }

        public static Int16 _tcs4_0624_book_total(ZVT_TX_INPUT txInput, ref Int16 retCodeZvt)
        {
            Manager.Add("CARDTERM", "CALL _tcs4_0624_book_total", LogType.DebugPay);

            Int16 dll_ret = 0;
            dll_ret = tcs4_xxxx_transaction(TransactionType.BookTotal, txInput, ref retCodeZvt);

            Manager.Add("CARDTERM", "RETURN " + dll_ret.ToString() + " _tcs4_0624_book_total", LogType.DebugPay);

            return dll_ret;
        }

        public static Int16 _tcs4_0625_preauthorisation_reversal(ZVT_TX_INPUT txInput, ref Int16 retCodeZvt)
        {
            Manager.Add("CARDTERM", "CALL _tcs4_0625_preauthorisation_reversal", LogType.DebugPay);

            Int16 dll_ret = 0;
            dll_ret = tcs4_xxxx_transaction(TransactionType.PreAuthorisationReversal, txInput, ref retCodeZvt);

            Manager.Add("CARDTERM", "RETURN " + dll_ret.ToString() + " _tcs4_0625_preauthorisation_reversal", LogType.DebugPay);

            return dll_ret;
        }

        public static Int16 _tcs4_0609_topup_prepaidcards(ZVT_TX_INPUT txInput, ref Int16 retCodeZvt)
        {
            Manager.Add("CARDTERM", "CALL _tcs4_0609_topup_prepaidcards", LogType.DebugPay);

            Int16 dll_ret = 0;
            dll_ret = tcs4_xxxx_transaction(TransactionType.TopUpPrepaidCards, txInput, ref retCodeZvt);

            Manager.Add("CARDTERM", "RETURN " + dll_ret.ToString() + " _tcs4_0609_topup_prepaidcards", LogType.DebugPay);

            return dll_ret;
        }

        /// <summary>
        /// Receives the full input struct like every other transaction, and any field may be left
        /// null.
        /// </summary>
        public static Int16 _tcs4_0501_status_enquiry(ZVT_TX_INPUT txInput, ref Int16 retCodeZvt)
        {
            Manager.Add("CARDTERM", "CALL _tcs4_0501_status_enquiry", LogType.DebugPay);

            Int16 dll_ret = 0;
            dll_ret = tcs4_xxxx_transaction(TransactionType.StatusEnquiry, txInput, ref retCodeZvt);

            Manager.Add("CARDTERM", "RETURN " + dll_ret.ToString() + " _tcs4_0501_status_enquiry", LogType.DebugPay);

            return dll_ret;
        }

        public static Int16 _tcs4_06C0_read_card(ZVT_TX_INPUT txInput, ref Int16 retCodeZvt)
        {
            Manager.Add("CARDTERM", "CALL _tcs4_06C0_read_card", LogType.DebugPay);

            Int16 dll_ret = 0;
            dll_ret = tcs4_xxxx_transaction(TransactionType.ReadCard, txInput, ref retCodeZvt);

            Manager.Add("CARDTERM", "RETURN " + dll_ret.ToString() + " _tcs4_06C0_read_card", LogType.DebugPay);

            return dll_ret;
        }

        public static Int16 _tcs4_0610_send_turnover_totals(ZVT_TX_INPUT txInput, ref Int16 retCodeZvt)
        {
            Manager.Add("CARDTERM", "CALL _tcs4_0610_send_turnover_totals", LogType.DebugPay);

            Int16 dll_ret = 0;
            dll_ret = tcs4_xxxx_transaction(TransactionType.SendTurnoverTotals, txInput, ref retCodeZvt);

            Manager.Add("CARDTERM", "RETURN " + dll_ret.ToString() + " _tcs4_0610_send_turnover_totals", LogType.DebugPay);

            return dll_ret;
        }

        public static Int16 _tcs4_0693_initialisation(ZVT_TX_INPUT txInput, ref Int16 retCodeZvt)
        {
            Manager.Add("CARDTERM", "CALL _tcs4_0693_initialisation", LogType.DebugPay);

            Int16 dll_ret = 0;
            dll_ret = tcs4_xxxx_transaction(TransactionType.Initialisation, txInput, ref retCodeZvt);

            Manager.Add("CARDTERM", "RETURN " + dll_ret.ToString() + " _tcs4_0693_initialisation", LogType.DebugPay);

            return dll_ret;
        }

        public static Int16 _tcs4_0670_diagnosis(ZVT_TX_INPUT txInput, ref Int16 retCodeZvt)
        {
            Manager.Add("CARDTERM", "CALL _tcs4_0670_diagnosis", LogType.DebugPay);

            Int16 dll_ret = 0;
            dll_ret = tcs4_xxxx_transaction(TransactionType.Diagnosis, txInput, ref retCodeZvt);

            Manager.Add("CARDTERM", "RETURN " + dll_ret.ToString() + " _tcs4_0670_diagnosis", LogType.DebugPay);

            return dll_ret;
        }

        public static Int16 _tcs4_0650_end_of_day(ZVT_TX_INPUT txInput, ref Int16 retCodeZvt)
        {
            Manager.Add("CARDTERM", "CALL _tcs4_0650_end_of_day", LogType.DebugPay);

            Int16 dll_ret = 0;
            dll_ret = tcs4_xxxx_transaction(TransactionType.EndOfDay, txInput, ref retCodeZvt);

            Manager.Add("CARDTERM", "RETURN " + dll_ret.ToString() + " _tcs4_0650_end_of_day", LogType.DebugPay);

            return dll_ret;
        }

        public static Int16 _tcs4_0620_repeate_receipt(ZVT_TX_INPUT txInput, ref Int16 retCodeZvt)
        {
            Manager.Add("CARDTERM", "CALL _tcs4_0620_repeate_receipt", LogType.DebugPay);

            Int16 dll_ret = 0;
            dll_ret = tcs4_xxxx_transaction(TransactionType.RepeatReceipt, txInput, ref retCodeZvt);

            Manager.Add("CARDTERM", "RETURN " + dll_ret.ToString() + " _tcs4_0620_repeate_receipt", LogType.DebugPay);

            return dll_ret;
        }

        public static Int16 _tcs4_0612_reprint_receipts(ZVT_TX_INPUT txInput, ref Int16 retCodeZvt)
        {
            Manager.Add("CARDTERM", "CALL _tcs4_0612_reprint_receipts", LogType.DebugPay);

            Int16 dll_ret = 0;
            dll_ret = tcs4_xxxx_transaction(TransactionType.ReprintReceipts, txInput, ref retCodeZvt);

            Manager.Add("CARDTERM", "RETURN " + dll_ret.ToString() + " _tcs4_0612_reprint_receipts", LogType.DebugPay);

            return dll_ret;
        }

        /// <summary>
        /// Date and time travel in BMPAA_Date and BMP0C_Time, each limited to 6 characters by
        /// isValidInput.
        /// </summary>
        public static Int16 _tcs4_0691_set_date_time(ZVT_TX_INPUT txInput, ref Int16 retCodeZvt)
        {
            Manager.Add("CARDTERM", "CALL _tcs4_0691_set_date_time", LogType.DebugPay);

            Int16 dll_ret = 0;
            dll_ret = tcs4_xxxx_transaction(TransactionType.SetDateTime, txInput, ref retCodeZvt);

            Manager.Add("CARDTERM", "RETURN " + dll_ret.ToString() + " _tcs4_0691_set_date_time", LogType.DebugPay);

            return dll_ret;
        }

        /// <summary>
        /// The current and new passwords are both checked against 6 characters and sit in adjacent
        /// 7-byte slots at offsets 101 and 108.
        /// </summary>
        public static Int16 _tcs4_0695_change_password(ZVT_TX_INPUT txInput, ref Int16 retCodeZvt)
        {
            Manager.Add("CARDTERM", "CALL _tcs4_0695_change_password", LogType.DebugPay);

            Int16 dll_ret = 0;
            dll_ret = tcs4_xxxx_transaction(TransactionType.ChangePassword, txInput, ref retCodeZvt);

            Manager.Add("CARDTERM", "RETURN " + dll_ret.ToString() + " _tcs4_0695_change_password", LogType.DebugPay);

            return dll_ret;
        }

        #endregion

        #endregion

        #region Return Information

        /// <summary>
        /// Managed form of MessageInfo for callers. The byte arrays become strings trimmed at their
        /// first null byte.
        /// </summary>
        public struct MESSAGE_INFO
        {
            public byte message_type;
            public string timeStamp;
            public Int16 retCode;
            public Int16 retCodeZVT;
            public string message;
        }

        /// <summary>
        /// Reads one message block from the driver into outputMessageInfo and passes
        /// bBackgroundProcessRunning straight through to the DLL.
        /// </summary>
        public static Int16 _tcs4_get_message_info(ref MESSAGE_INFO outputMessageInfo, ref byte bBackgroundProcessRunning)
        {
            Manager.Add("CARDTERM", "CALL _tcs4_get_message_info", LogType.DebugPay);

            Int16 dll_ret = 0;

            #region PreProcessing Input Data

            // Sized to the full 2025-byte layout that copyMessageInfo expects to read.
            System.IntPtr outputMessageInfoAlloc = Marshal.AllocHGlobal(MESSAGE_INFO_OUTPUT_STRUCT_LEN);

            #endregion

            #region Transaction

            try
            {
                dll_ret = tcs4_get_message_info(outputMessageInfoAlloc, ref bBackgroundProcessRunning);

                // The caller's struct is overwritten only for a non-negative code, and otherwise
                // keeps whatever it held before the call. An exception while copying is caught
                // below and also reported as DOT_NET_CALL_ERROR.
                if (dll_ret >= 0)
                {
                    copyMessageInfo(outputMessageInfoAlloc, ref outputMessageInfo);
                }
            }
            catch
            {
                dll_ret = DOT_NET_CALL_ERROR;
            }
            finally
            {
                // Free Memory Area
                Marshal.FreeHGlobal(outputMessageInfoAlloc);
            }

            #endregion

            Manager.Add("CARDTERM", "RETURN " + dll_ret.ToString() + " _tcs4_get_message_info", LogType.DebugPay);
            return dll_ret;
        }

        #endregion

        #region TCS4 Telecash

        #region Formatting

        /// <summary>
        /// The telecash ID must be exactly 4 characters, none of the three strings may be null, and
        /// inputWawi may have at most 200 characters, otherwise the method returns TCS4_OK without
        /// calling the driver. outputWawiHex is only overwritten when the driver's return code is
        /// TCS4_OK.
        /// </summary>
        public static Int16 _tcs4_telecash_format_goods(string telecashID, string inputWawi, ref string outputWawiHex)
        {
            // The existing summary gives the input rules. outputWawiHex must be non-null on entry
            // even though it only serves as output, so an empty string is enough.
            Manager.Add("CARDTERM", "CALL _tcs4_telecash_format_goods", LogType.DebugPay);

            Int16 dll_ret = 0;

            #region Check Input

            // A rejected input leaves the method before the CALL is matched by a RETURN log line.
            if ((telecashID == null) || (telecashID.Length != 4) || (inputWawi == null) || (inputWawi.Length > 200) || (outputWawiHex == null))
                return TCS4_OK;

            #endregion

            #region PreProcessing Input Data

            // 5 bytes hold the 4-character ID plus its terminator, and 201 bytes hold up to 200
            // input characters plus the terminator.
            System.IntPtr telecashIDAlloc = Marshal.AllocHGlobal(5);
            System.IntPtr inputWawiAlloc = Marshal.AllocHGlobal(201);
            // The output buffer is not cleared before the call. It is read only when the DLL
            // reports TCS4_OK.
            System.IntPtr outputWawiHexAlloc = Marshal.AllocHGlobal(401);

            SetString2Ptr(telecashID, telecashIDAlloc);
            SetString2Ptr(inputWawi, inputWawiAlloc);

            #endregion

            #region Transaction

            try
            {
                dll_ret = tcs4_telecash_format_goods(telecashIDAlloc, inputWawiAlloc, outputWawiHexAlloc);

                if (dll_ret == TCS4_OK)
                {
                    // PtrToStringAnsi reads up to the first null byte written by the driver.
                    outputWawiHex = Marshal.PtrToStringAnsi(outputWawiHexAlloc);
                }
            }
            catch
            {
                dll_ret = DOT_NET_CALL_ERROR;
            }
            finally
            {
                // Free Memory Area
                Marshal.FreeHGlobal(telecashIDAlloc);
                // All three buffers are freed whether the call succeeded, failed or threw.
                Marshal.FreeHGlobal(inputWawiAlloc);
                Marshal.FreeHGlobal(outputWawiHexAlloc);
            }

            #endregion

            Manager.Add("CARDTERM", "RETURN " + dll_ret.ToString() + " _tcs4_telecash_format_goods", LogType.DebugPay);

            return dll_ret;
        }

        #endregion

        #endregion

        #region Misc Functions

        ///
        /// tcs4_abort
        /// 
        public static Int16 _tcs4_abort()
        {
            // Passes no buffer and has no ZVT out-parameter, so only the DLL code comes back.
            Manager.Add("CARDTERM", "CALL _tcs4_abort", LogType.DebugPay);

            Int16 dll_ret = 0;
            try
            {
                // TCS4 Command
                dll_ret = tcs4_abort();
            }
            catch
            {
                dll_ret = DOT_NET_CALL_ERROR;
            }

            Manager.Add("CARDTERM", "RETURN " + dll_ret.ToString() + " _tcs4_abort", LogType.DebugPay);
            return dll_ret;
        }

        /// 
        /// tcs4_display_menu_response
        /// 
        public static Int16 _tcs4_display_menu_response(byte responseCode)
        {
            // The response byte is passed unchanged, and this method does not check its value.
            Manager.Add("CARDTERM", "CALL _tcs4_display_menu_response", LogType.DebugPay);

            Int16 dll_ret = 0;
            try
            {
                // TCS4 Command
                dll_ret = tcs4_display_menu_response(responseCode);
            }
            catch
            {
                dll_ret = DOT_NET_CALL_ERROR;
            }

            Manager.Add("CARDTERM", "RETURN " + dll_ret.ToString() + " _tcs4_display_menu_response", LogType.DebugPay);
            return dll_ret;
        }

        #endregion

        #region Display Image

        /// <summary>
        /// Input for showing an image on the terminal. The path is serialized into a 300-byte slot,
        /// and the three bytes are copied as-is after it.
        /// </summary>
        public struct ZVT_DISPLAY_IMAGE_INPUT
        {
            public string image_file_path;
            public byte image_mime_72;
            public byte image_encoding_73;
            public byte display_duration_F0;
        }

        /// 
        /// tcs4_06F0_start_display_image
        /// 
        public static Int16 _tcs4_06F0_start_display_image(ZVT_DISPLAY_IMAGE_INPUT diInput, ref Int16 retCodeZvt)
        {
            // Unlike the transaction path, there is no validation step before the request is
            // packed and sent.
            Manager.Add("CARDTERM", "CALL _tcs4_06F0_start_display_image", LogType.DebugPay);

            Int16 dll_ret = 0;

            #region Set Return Code

            // Reset so that a rejected or failing call leaves 0 in the caller's variable rather
            // than an older value.
            retCodeZvt = TCS4_OK;

            #endregion

            #region PreProcessing Input Data

            // 303 bytes, matching the layout written by copyDisplayImageInput2AllocMem.
            System.IntPtr diInputAlloc = Marshal.AllocHGlobal(ZVT_DISPLAY_IMAGE_INPUT_STRUCT_LEN);

            copyDisplayImageInput2AllocMem(diInput, diInputAlloc);

            #endregion

            #region Display Image

            try
            {
                // TCS4 Command
                dll_ret = tcs4_06F0_start_display_image(diInputAlloc, ref retCodeZvt);
            }
            catch
            {
                // Covers the native call only. The buffer is still released by the finally.
                dll_ret = DOT_NET_CALL_ERROR;
            }
            finally
            {
                // Free Memory Area
                Marshal.FreeHGlobal(diInputAlloc);
            }

            #endregion

            Manager.Add("CARDTERM", "RETURN " + dll_ret.ToString() + " _tcs4_06F0_start_display_image", LogType.DebugPay);
            return dll_ret;
        }

        /// 
        /// tcs4_06F0_stop_display_image
        /// 
        public static Int16 _tcs4_06F0_stop_display_image()
        {
            Manager.Add("CARDTERM", "CALL _tcs4_06F0_stop_display_image", LogType.DebugPay);

            Int16 dll_ret = 0;
            // The ZVT code from the stop call lands in this local and is not passed back, so
            // callers see only the DLL return code.
            Int16 retCodeZvt = 0;
            try
            {
                // TCS4 Command
                dll_ret = tcs4_06F0_stop_display_image(ref retCodeZvt);
            }
            catch
            {
                // Any exception around the stop call becomes DOT_NET_CALL_ERROR, as in the other
                // wrappers.
                dll_ret = DOT_NET_CALL_ERROR;
            }

            Manager.Add("CARDTERM", "RETURN " + dll_ret.ToString() + " _tcs4_06F0_stop_display_image", LogType.DebugPay);
            return dll_ret;
        }

        #endregion
    }
}
