/*
 * Wraps the native terminal library named by DLL_NAME through P/Invoke and exposes one static
 * method per terminal command. Callers fill a ZVT_TX_INPUT of strings. tcs4_xxxx_transaction
 * checks each field against its length limit with isValidInput, then copyTxInput2AllocMem packs
 * the fields into a 741-byte block of fixed-width, NUL-terminated ASCII slots in unmanaged memory.
 * The native function chosen by TransactionType gets that block, and the block is freed in a
 * finally. Each call returns a short status and reports a second code through retCodeZvt;
 * _tcs4_get_message_info reads result records separately into MESSAGE_INFO.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ZVT
{
  /// <summary>
  /// The class has no instance or static fields, only constants and static methods. Every unmanaged
  /// buffer is allocated and freed inside a single call, so calls share no managed state.
  /// </summary>
  internal class CardTermNET
  {
    /// <summary>
    /// TCS4_OK (0) is the success status for native calls and for this class's own input checks.
    /// isValidInput and the dispatchers return 0 when nothing failed.
    /// </summary>
    public const short TCS4_OK = 0;
    /// <summary>
    /// Codes 100 to 113 are never built by the C# code in this class. They can only reach a caller
    /// as the unchanged return value of a native call.
    /// </summary>
    public const short TCS4_THREAD_CREATE_ERROR = 100;
    public const short TCS4_THREAD_BUSY_ERROR = 101;
    public const short TCS4_OPEN_PRINTFILE_ERROR = 102;
    public const short TCS4_OPEN_PORT_ERROR = 103;
    public const short TCS4_READ_PORT_ERROR = 104;
    public const short TCS4_SEND_PORT_ERROR = 105;
    public const short TCS4_RECEIVE_CRC_ERROR = 106;
    public const short TCS4_RECEIVE_ACK_TIMEOUT = 107;
    public const short TCS4_RECEIVE_COMPLETION_TIMEOUT = 108;
    public const short TCS4_RECEIVE_TX_TIMEOUT = 109;
    public const short TCS4_RECEIVE_NACK = 110;
    public const short TCS4_RECEIVE_NEGATIVE_COMPLETION = 111;
    public const short TCS4_RECEIVE_INVALID_COMPLETION = 112;
    public const short TCS4_INVALID_TERMINALID = 113;
    /// <summary>
    /// Codes 200 to 223 come from isValidInput, one per ZVT_TX_INPUT field in field order. They are
    /// returned before any unmanaged memory is allocated, and only the first oversized field is
    /// reported.
    /// </summary>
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
    /// <summary>
    /// _tcs4_command_line returns this code when hexInput is null, empty or longer than
    /// MAX_COMMAND_LINE_INPUT_LEN characters.
    /// </summary>
    public const short TCS4_INVALID_TX_HEX_INPUT = 224;
    public const short TCS4_MANDATORY_FIELD_RECEIPT_FROM = 300;
    public const short TCS4_MANDATORY_BMPAA_DATE = 301;
    public const short TCS4_MANDATORY_BMP0C_TIME = 302;
    public const short TCS4_MANDATORY_FIELD_NEW_PASSWORD = 303;
    /// <summary>
    /// The two negative codes are produced only by this wrapper. -10 replaces any exception thrown
    /// by a P/Invoke call or its marshalling, and -11 means the TransactionType has no native
    /// function in the dispatcher that was called.
    /// </summary>
    public const short DOT_NET_CALL_ERROR = -10;
    public const short INVALID_CALL = -11;

    /// <summary>
    /// The runtime loads the library on the first call to any import. A missing library or entry
    /// point throws at that call, and each wrapper's catch turns the exception into
    /// DOT_NET_CALL_ERROR.
    /// </summary>
    private const string DLL_NAME = "cardterm32.dll";

    #region "Internal"
    /// <summary>
    /// These are byte counts. For most fields the packed slot is twice the count plus one, which
    /// allows two characters per byte and a NUL terminator. Card number and TLV container are
    /// counted in characters, so their slots are length plus one.
    /// </summary>
    const byte CONFIG_BYTE_LEN = 1;
    const byte SERVICE_BYTE_LEN = 1;
    const byte BMP04_AMOUNT_LEN = 6;
    const byte BMP87_RECEIPT_NUMBER_LEN = 2;
    const byte BMP49_CURRENCY_CODE_LEN = 2;
    const byte BMP19_PAYMENT_TYPE_LEN = 1;
    const byte BMP8A_CARD_TYPE_LEN = 1;
    const byte BMP0E_EXPIRY_DATE_LEN = 2;
    const byte BMP22_CARD_NUMBER_MAX_LEN = 20;
    const byte BMP3A_CVV_CVC_LEN = 2;
    const byte BMP0B_TRACENUMBER_LEN = 3;
    const byte BMP3B_AID_LEN = 8;
    const byte BMP05_PUMP_NUMBER_LEN = 1;
    const byte PREPAID_CARD_ID_LEN = 2;
    const byte PAYMENT_MODE_LEN = 1;
    const byte BMP3D_PASSWORD_LEN = 3;
    const byte BMPAA_DATE_LEN = 3;
    const byte BMP0C_TIME_LEN = 3;
    const byte BMP3C_ADD_DATA_MAX_LEN = 200;
    const byte BMP06_TLV_CONTAINER_LEN = 200;
    /// <summary>
    /// Worked total: 3+3+13+5+5+3+3+5+21+5+7+17+3+5+3+7+7+5+5+7+7+401+201 = 741 bytes. The password
    /// slot appears twice and the receipt-number slot three times. The terms must match the iLen
    /// arguments in copyTxInput2AllocMem one for one and in the same order, or later fields would
    /// shift.
    /// </summary>
    const int ZVT_TX_INPUT_STRUCT_LEN = (CONFIG_BYTE_LEN * 2 + 1) + (SERVICE_BYTE_LEN * 2 + 1) + (BMP04_AMOUNT_LEN * 2 + 1) + (BMP87_RECEIPT_NUMBER_LEN * 2 + 1) + 
                                         (BMP49_CURRENCY_CODE_LEN * 2 + 1) + (BMP19_PAYMENT_TYPE_LEN * 2 + 1) + (BMP8A_CARD_TYPE_LEN * 2 + 1) + (BMP0E_EXPIRY_DATE_LEN * 2 + 1) + 
                                         (BMP22_CARD_NUMBER_MAX_LEN + 1) + (BMP3A_CVV_CVC_LEN * 2 + 1) + (BMP0B_TRACENUMBER_LEN * 2 + 1) + (BMP3B_AID_LEN * 2 + 1) + (BMP05_PUMP_NUMBER_LEN * 2 + 1) + 
                                         (PREPAID_CARD_ID_LEN * 2 + 1) + (PAYMENT_MODE_LEN * 2 + 1) + (BMP3D_PASSWORD_LEN * 2 + 1) + (BMP3D_PASSWORD_LEN * 2 + 1) + (BMP87_RECEIPT_NUMBER_LEN * 2 + 1) + (BMP87_RECEIPT_NUMBER_LEN * 2 + 1) + 
                                         (BMPAA_DATE_LEN * 2 + 1) + (BMP0C_TIME_LEN * 2 + 1) + (BMP3C_ADD_DATA_MAX_LEN * 2 + 1) + (BMP06_TLV_CONTAINER_LEN + 1);
    /// <summary>
    /// Sets both the message array length in MessageInfo and part of
    /// MESSAGE_INFO_OUTPUT_STRUCT_LEN, so the two stay in step.
    /// </summary>
    const int MAX_MESSAGE_LEN = 2000;
    /// <summary>
    /// The command-line string may have at most this many characters, and the buffer gets one extra
    /// byte for the terminator.
    /// </summary>
    const int MAX_COMMAND_LINE_INPUT_LEN = 1000;
    /// <summary>
    /// 1 + 20 + 2 + 2 + 2000 = 2025 bytes. This equals the Pack = 1 layout of MessageInfo: a type
    /// byte, a 20-byte timestamp, two shorts and the message array.
    /// </summary>
    const int MESSAGE_INFO_OUTPUT_STRUCT_LEN = 1 + 20 + 2 + 2 + MAX_MESSAGE_LEN;
        
    /// <summary>
    /// 300 + 3 = 303 bytes. A 300-byte path slot that includes its NUL is followed by three single
    /// raw bytes.
    /// </summary>
    const int ZVT_DISPLAY_IMAGE_INPUT_STRUCT_LEN = 300 + 1 + 1 + 1;
    #endregion

    #region "Enum and Structure"

    /// <summary>
    /// These are the values that can appear in MESSAGE_INFO.message_type after
    /// _tcs4_get_message_info.
    /// </summary>
    public enum MESSAGE_INFO_TYPE : byte
    {
      COMPLETION = 0x01,
      ABORT = 0x02,
      STATUSINFO = 0x03,
      INTERMEDIATE = 0x04,
      DISPLAY_MENU = 0x05,
      RECEIVE_ERROR = 0xFF
    }

    /// <summary>
    /// These byte constants repeat the enum values for direct comparison with the byte field. There
    /// is no byte constant for DISPLAY_MENU.
    /// </summary>
    public const byte MSG_COMPLETION = 0x01;
    public const byte MSG_ABORT = 0x02;
    public const byte MSG_STATUSINFO = 0x03;
    public const byte MSG_INTERMEDIATE = 0x04;
    public const byte MSG_RECEIVE_ERROR = 0xFF;

    /// <summary>
    /// copyMessageInfo fills this managed copy. timeStamp and message are decoded from ASCII and
    /// cut at their first NUL, so they never contain trailing padding.
    /// </summary>
    public struct MESSAGE_INFO
    {
      public byte message_type;
      public string timeStamp;
      public short retCode;
      public short retCodeZVT;
      public string message;
    }

    /// <summary>
    /// Selects a native function in tcs4_xxxx_transaction. Abort, CommandLine and DisplayImage have
    /// their own public wrappers and are matched in neither dispatcher, so passing them there
    /// returns INVALID_CALL.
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
    /// This struct is never marshalled directly; copyTxInput2AllocMem packs it field by field. A
    /// null or empty field leaves its slot all zero. isValidInput allows two characters per byte
    /// noted in the trailing comments, except for BMP22_CardNumber (20 characters) and
    /// BMP06_TLVContainer (200 characters).
    /// </summary>
    public struct ZVT_TX_INPUT
    {

      public string config_byte;                     // optional, 1 bytes
      public string service_byte;                    // optional, 1 bytes
      public string BMP04_Amount;                    // optional, 6 bytes
      public string BMP87_ReceiptNumber;             // optional, 2 bytes
      public string BMP49_CurrencyCode;              // optional, 2 bytes
      public string BMP19_PaymentOrCardType;         // optional, 1 bytes
      public string BMP8A_CardType;                  // optional, 1 bytes
      public string BMP0E_ExpiryDate;                // optional, 2 bytes
      public string BMP22_CardNumber;                // optional, Max 20 bytes
      public string BMP3A_CVV_CVC;                   // optional, 2 bytes
      public string BMP0B_TraceNumber;               // optional, 3 bytes
      public string BMP3B_Aid;                       // optional, 8 bytes
      public string BMP05_PumpNumber;                // optional, 1 bytes
      public string Prepaid_Card_ID;                 // optional, 2 bytes
      public string Payment_Mode;                    // optional, 1 bytes
      public string BMP3D_Password;                  // optional, 3 bytes
      public string New_Password;                    // optional, 3 bytes
      public string ReceiptFrom;                     // optional, 2 bytes
      public string ReceiptTo;                       // optional, 2 bytes
      public string BMPAA_Date;                      // optional, 3 bytes
      public string BMP0C_Time;                      // optional, 3 bytes
      public string BMP3C_AdditionalData;            // optional, Max 200 bytes
      public string BMP06_TLVContainer;              // optional, Max 200 bytes
    }

    /// <summary>
    /// Packed by copyDisplayImageInput2AllocMem. The path goes into a 300-byte NUL-terminated slot,
    /// and the three bytes follow it at offsets 300, 301 and 302.
    /// </summary>
    public struct ZVT_DISPLAY_IMAGE_INPUT
    {
      public string image_file_path; // 300
      public byte image_mime_72; // 1
      public byte image_encoding_73; // 1
      public byte display_duration_F0; // 1
    }

    #endregion

    #region "dll imports"

    #region "interruptable4 commands"

    /// <summary>
    /// Each import in this group returns a short status and writes the terminal's own code into
    /// retCodeZvt. Where an IntPtr is taken, it points to the 741-byte block built by
    /// copyTxInput2AllocMem.
    /// </summary>
    [DllImport(DLL_NAME)]
    private static extern short tcs4_0600_registration(IntPtr txInput, ref short retCodeZvt);

    /// <summary>
    /// Takes no input block. It is reached only through the tcs4_xxxx_transaction overload without
    /// a ZVT_TX_INPUT.
    /// </summary>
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
    /// Like log off, it takes no input block and is dispatched by the input-less overload.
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

    #endregion

    #region "not interruptable4 commands"

    /// <summary>
    /// Receives three caller-allocated buffers: 5 bytes for the 4-character ID, 201 bytes for input
    /// of up to 200 characters, and 401 bytes for the NUL-terminated output.
    /// </summary>
    [DllImport(DLL_NAME)]
    private static extern short tcs4_telecash_format_goods(IntPtr telecashID, IntPtr inputWawi, IntPtr outputWawiHex);

    /// <summary>
    /// Receives a NUL-terminated ASCII string in a buffer of MAX_COMMAND_LINE_INPUT_LEN + 1 bytes.
    /// </summary>
    [DllImport(DLL_NAME)]
    private static extern short tcs4_command_line(IntPtr txInput, ref short retCodeZvt);

    /// <summary>
    /// Fills a 2025-byte buffer that copyMessageInfo reads as MessageInfo, and sets
    /// bBackgroundProcessRunning through the ref byte.
    /// </summary>
    [DllImport(DLL_NAME)]
    private static extern short tcs4_get_message_info(IntPtr outputMessageInfo, ref byte bBackgroundProcessRunning);

    /// <summary>
    /// Takes no arguments and reports only its short status. There is no retCodeZvt.
    /// </summary>
    [DllImport(DLL_NAME)]
    private static extern short tcs4_abort();

    /// <summary>
    /// The response code is passed by value as one byte; no buffer is involved.
    /// </summary>
    [DllImport(DLL_NAME)]
    private static extern short tcs4_display_menu_response(byte responseCode);

    /// <summary>
    /// The IntPtr points to the 303-byte block built by copyDisplayImageInput2AllocMem.
    /// </summary>
    [DllImport(DLL_NAME)]
    private static extern short tcs4_06F0_start_display_image(IntPtr txInput, ref short retCodeZvt);

    [DllImport(DLL_NAME)]
    private static extern short tcs4_06F0_stop_display_image(ref short retCodeZvt);

    #endregion

    #endregion

    #region "Private supporting functions"
    /// <summary>
    /// Writes the ASCII bytes of the string followed by a NUL, so "1234" becomes 5 bytes. It checks
    /// no size itself, so callers must allocate at least Length + 1 bytes and check the length
    /// before calling.
    /// </summary>
    private static void SetString2Ptr(string strString, IntPtr memPtr)
    {
      byte[] bNullTermString = Encoding.ASCII.GetBytes(strString + '\0');
      Marshal.Copy(bNullTermString, 0, memPtr, bNullTermString.Length);
    }

    /// <summary>
    /// Places one field into its fixed-width slot at iPos and then moves iPos to the next slot.
    /// Slot widths come from the caller, so the layout is fixed by the sequence of calls.
    /// </summary>
    private static void SetString2ByteArray(string strString, byte[] destByteArray, ref int iPos, int iLen)
    {
      // For a null or empty string nothing is copied, and the slot keeps the zeros of the new
      // array, which reads as an empty string.
      if (strString != null && strString.Length > 0)
      {
        // Length is checked in characters. ASCII encoding gives one byte per character, with
        // characters outside ASCII replaced by '?', so a string of n characters takes n + 1 bytes.
        // Example: a 12-character amount fills its 13-byte slot exactly.
        byte[] bNullTermString = Encoding.ASCII.GetBytes(strString + '\0');
        Array.Copy(bNullTermString, 0, destByteArray, iPos, bNullTermString.Length);
      }
      // Advances by the full slot width, not by the string length, so each later field starts at
      // the same offset whatever the earlier fields hold.
      iPos += iLen;
    }

    /// <summary>
    /// Compares each non-null field length with its limit in field order and returns at the first
    /// field that is too long. A 13-character BMP04_Amount, for example, exceeds 6 * 2 and yields
    /// TCS4_INVALID_TX_INPUT_AMOUNT.
    /// </summary>
    private static short isValidInput(ZVT_TX_INPUT txInput)
    {
      if(txInput.config_byte != null && txInput.config_byte.Length > CONFIG_BYTE_LEN * 2) return TCS4_INVALID_TX_INPUT_CONFIG_BYTE;
      if(txInput.service_byte != null && txInput.service_byte.Length > SERVICE_BYTE_LEN * 2) return TCS4_INVALID_TX_INPUT_SERVICE_BYTE;
      if(txInput.BMP04_Amount != null && txInput.BMP04_Amount.Length > BMP04_AMOUNT_LEN * 2) return TCS4_INVALID_TX_INPUT_AMOUNT;
      if(txInput.BMP87_ReceiptNumber != null && txInput.BMP87_ReceiptNumber.Length > BMP87_RECEIPT_NUMBER_LEN * 2) return TCS4_INVALID_TX_INPUT_RECEIPT_NUMBER;
      if(txInput.BMP49_CurrencyCode != null && txInput.BMP49_CurrencyCode.Length > BMP49_CURRENCY_CODE_LEN * 2) return TCS4_INVALID_TX_INPUT_CURRENCY_CODE;
      if(txInput.BMP19_PaymentOrCardType != null && txInput.BMP19_PaymentOrCardType.Length > BMP19_PAYMENT_TYPE_LEN * 2) return TCS4_INVALID_TX_INPUT_PAYMENT_TYPE;
      if(txInput.BMP8A_CardType != null && txInput.BMP8A_CardType.Length > BMP8A_CARD_TYPE_LEN * 2) return TCS4_INVALID_TX_INPUT_CARD_TYPE;
      if(txInput.BMP0E_ExpiryDate != null && txInput.BMP0E_ExpiryDate.Length > BMP0E_EXPIRY_DATE_LEN * 2) return TCS4_INVALID_TX_INPUT_EXPIRY_DATE;
      // Unlike the other fields, the card number limit is not doubled: up to 20 characters pass,
      // matching its 21-byte slot.
      if(txInput.BMP22_CardNumber != null && txInput.BMP22_CardNumber.Length > BMP22_CARD_NUMBER_MAX_LEN) return TCS4_INVALID_TX_INPUT_CARD_NUMBER;
      if(txInput.BMP3A_CVV_CVC != null && txInput.BMP3A_CVV_CVC.Length > BMP3A_CVV_CVC_LEN * 2) return TCS4_INVALID_TX_INPUT_CVV_CVC;
      if(txInput.BMP0B_TraceNumber != null && txInput.BMP0B_TraceNumber.Length > BMP0B_TRACENUMBER_LEN * 2) return TCS4_INVALID_TX_TRACE_NUMBER;
      if(txInput.BMP3B_Aid != null && txInput.BMP3B_Aid.Length > BMP3B_AID_LEN * 2) return TCS4_INVALID_TX_INPUT_AID;
      if(txInput.BMP05_PumpNumber != null && txInput.BMP05_PumpNumber.Length > BMP05_PUMP_NUMBER_LEN * 2) return TCS4_INVALID_TX_INPUT_PUMP_NUMBER;
      if(txInput.Prepaid_Card_ID != null && txInput.Prepaid_Card_ID.Length > PREPAID_CARD_ID_LEN * 2) return TCS4_INVALID_TX_PREPAID_CARD_ID;
      if(txInput.Payment_Mode != null && txInput.Payment_Mode.Length > PAYMENT_MODE_LEN * 2) return TCS4_INVALID_TX_PAYMENT_MODE;
      if(txInput.BMP3D_Password != null && txInput.BMP3D_Password.Length > BMP3D_PASSWORD_LEN * 2) return TCS4_INVALID_TX_PASSWORD;
      if(txInput.New_Password != null && txInput.New_Password.Length > BMP3D_PASSWORD_LEN * 2) return TCS4_INVALID_TX_NEW_PASSWORD;
      if(txInput.ReceiptFrom != null && txInput.ReceiptFrom.Length > BMP87_RECEIPT_NUMBER_LEN * 2) return TCS4_INVALID_TX_RECEIPT_NUMBER_FROM;
      if(txInput.ReceiptTo != null && txInput.ReceiptTo.Length > BMP87_RECEIPT_NUMBER_LEN * 2) return TCS4_INVALID_TX_RECEIPT_NUMBER_TO;
      if(txInput.BMPAA_Date != null && txInput.BMPAA_Date.Length > BMPAA_DATE_LEN * 2) return TCS4_INVALID_TX_DATE;
      if(txInput.BMP0C_Time != null && txInput.BMP0C_Time.Length > BMP0C_TIME_LEN * 2) return TCS4_INVALID_TX_TIME;
      if(txInput.BMP3C_AdditionalData != null && txInput.BMP3C_AdditionalData.Length > BMP3C_ADD_DATA_MAX_LEN * 2) return TCS4_INVALID_TX_ADDITIONAL_DATA;
      // The TLV container is also limited to 200 characters without doubling, matching its
      // 201-byte slot.
      if(txInput.BMP06_TLVContainer != null && txInput.BMP06_TLVContainer.Length > BMP06_TLV_CONTAINER_LEN) return TCS4_INVALID_TX_TLV_CONTAINER;
      // 0 equals TCS4_OK, so the caller can compare the result with zero.
      return 0;
    }

    /// <summary>
    /// Builds the block in managed memory first and copies it out in one step. The calls below must
    /// keep the same order and widths as the terms of ZVT_TX_INPUT_STRUCT_LEN.
    /// </summary>
    private static void copyTxInput2AllocMem(ZVT_TX_INPUT txInput, IntPtr memPtr)
    {
      int iPos = 0;

      // A new byte array is zero-filled, so every empty field and every byte after a short
      // string's NUL is 0.
      byte[] txInputArray = new byte[ZVT_TX_INPUT_STRUCT_LEN];

      SetString2ByteArray(txInput.config_byte, txInputArray, ref iPos, CONFIG_BYTE_LEN * 2 + 1);
      SetString2ByteArray(txInput.service_byte, txInputArray, ref iPos, SERVICE_BYTE_LEN * 2 + 1);
      SetString2ByteArray(txInput.BMP04_Amount, txInputArray, ref iPos, BMP04_AMOUNT_LEN * 2 + 1);
      SetString2ByteArray(txInput.BMP87_ReceiptNumber, txInputArray, ref iPos, BMP87_RECEIPT_NUMBER_LEN * 2 + 1);
      SetString2ByteArray(txInput.BMP49_CurrencyCode, txInputArray, ref iPos, BMP49_CURRENCY_CODE_LEN * 2 + 1);
      SetString2ByteArray(txInput.BMP19_PaymentOrCardType, txInputArray, ref iPos, BMP19_PAYMENT_TYPE_LEN * 2 + 1);
      SetString2ByteArray(txInput.BMP8A_CardType, txInputArray, ref iPos, BMP8A_CARD_TYPE_LEN * 2 + 1);
      SetString2ByteArray(txInput.BMP0E_ExpiryDate, txInputArray, ref iPos, BMP0E_EXPIRY_DATE_LEN * 2 + 1);
      // Card number slot: 20 characters plus NUL, 21 bytes.
      SetString2ByteArray(txInput.BMP22_CardNumber, txInputArray, ref iPos, BMP22_CARD_NUMBER_MAX_LEN + 1);
      SetString2ByteArray(txInput.BMP3A_CVV_CVC, txInputArray, ref iPos, BMP3A_CVV_CVC_LEN * 2 + 1);
      SetString2ByteArray(txInput.BMP0B_TraceNumber, txInputArray, ref iPos, BMP0B_TRACENUMBER_LEN * 2 + 1);
      SetString2ByteArray(txInput.BMP3B_Aid, txInputArray, ref iPos, BMP3B_AID_LEN * 2 + 1);
      SetString2ByteArray(txInput.BMP05_PumpNumber, txInputArray, ref iPos, BMP05_PUMP_NUMBER_LEN * 2 + 1);
      SetString2ByteArray(txInput.Prepaid_Card_ID, txInputArray, ref iPos, PREPAID_CARD_ID_LEN * 2 + 1);
      SetString2ByteArray(txInput.Payment_Mode, txInputArray, ref iPos, PAYMENT_MODE_LEN * 2 + 1);
      SetString2ByteArray(txInput.BMP3D_Password, txInputArray, ref iPos, BMP3D_PASSWORD_LEN * 2 + 1);
      SetString2ByteArray(txInput.New_Password, txInputArray, ref iPos, BMP3D_PASSWORD_LEN * 2 + 1);
      SetString2ByteArray(txInput.ReceiptFrom, txInputArray, ref iPos, BMP87_RECEIPT_NUMBER_LEN * 2 + 1);
      SetString2ByteArray(txInput.ReceiptTo, txInputArray, ref iPos, BMP87_RECEIPT_NUMBER_LEN * 2 + 1);
      SetString2ByteArray(txInput.BMPAA_Date, txInputArray, ref iPos, BMPAA_DATE_LEN * 2 + 1);
      SetString2ByteArray(txInput.BMP0C_Time, txInputArray, ref iPos, BMP0C_TIME_LEN * 2 + 1);
      // Additional data slot: 200 * 2 + 1 = 401 bytes. It is the largest slot, followed by the
      // 201-byte TLV slot that ends the block.
      SetString2ByteArray(txInput.BMP3C_AdditionalData, txInputArray, ref iPos, BMP3C_ADD_DATA_MAX_LEN * 2 + 1);
      SetString2ByteArray(txInput.BMP06_TLVContainer, txInputArray, ref iPos, BMP06_TLV_CONTAINER_LEN + 1);

      // Copies all 741 bytes, so memPtr must point to at least ZVT_TX_INPUT_STRUCT_LEN bytes,
      // which is what tcs4_xxxx_transaction allocates.
      Marshal.Copy(txInputArray, 0, memPtr, txInputArray.Length);
    }

    /// <summary>
    /// Uses the same zero-filled, fixed-offset packing as the transaction input, but for the
    /// 303-byte display image block.
    /// </summary>
    private static void copyDisplayImageInput2AllocMem(ZVT_DISPLAY_IMAGE_INPUT diInput, IntPtr memPtr)
    {
      int iPos = 0;
      byte[] diInputArray = new byte[ZVT_DISPLAY_IMAGE_INPUT_STRUCT_LEN];

      // The path slot is 300 bytes, so the path text plus its NUL must fit within it. The next
      // three writes land at offsets 300, 301 and 302.
      SetString2ByteArray(diInput.image_file_path, diInputArray, ref iPos, 300);
      diInputArray[iPos++] = diInput.image_mime_72;
      diInputArray[iPos++] = diInput.image_encoding_73;
      diInputArray[iPos++] = diInput.display_duration_F0;

      Marshal.Copy(diInputArray, 0, memPtr, diInputArray.Length);
    }

    #region "output structures"
    
    /// <summary>
    /// Pack = 1 removes padding, so the offsets are: type 0, timestamp 1 to 20, retCode 21,
    /// retCodeZVT 23, message 25 to 2024. This matches the 2025 bytes allocated by
    /// _tcs4_get_message_info.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    private struct MessageInfo
    {
      public byte message_type;
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
      public byte[] timeStamp;
      public short retCode;
      public short retCodeZVT;
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_MESSAGE_LEN)]
      public byte[] message;
    }

    /// <summary>
    /// Reads the native record into the packed struct, then copies the numeric fields and turns
    /// both byte arrays into strings into the caller's MESSAGE_INFO.
    /// </summary>
    private static void copyMessageInfo(IntPtr outputMessageInfoAlloc, ref MESSAGE_INFO outputMessageInfo)
    {
      // PtrToStructure reads sizeof(MessageInfo) bytes from the pointer. The two arrays come back
      // as managed arrays of 20 and MAX_MESSAGE_LEN bytes.
      MessageInfo outputMessageInfoTemp = (MessageInfo) Marshal.PtrToStructure(outputMessageInfoAlloc, typeof (MessageInfo));

      outputMessageInfo.message_type = outputMessageInfoTemp.message_type;
      outputMessageInfo.retCode = outputMessageInfoTemp.retCode;
      outputMessageInfo.retCodeZVT = outputMessageInfoTemp.retCodeZVT;

      // The whole 20-byte array is decoded, then the string is cut at its first NUL, so bytes
      // after the terminator are dropped.
      outputMessageInfo.timeStamp = Encoding.ASCII.GetString(outputMessageInfoTemp.timeStamp);
      outputMessageInfo.timeStamp = outputMessageInfo.timeStamp.Substring(0,outputMessageInfo.timeStamp.IndexOf('\0'));
      
      outputMessageInfo.message = Encoding.ASCII.GetString(outputMessageInfoTemp.message);
      outputMessageInfo.message = outputMessageInfo.message.Substring(0,outputMessageInfo.message.IndexOf('\0'));
    }

    #endregion

    /// <summary>
    /// Dispatcher for commands without an input block. It allocates nothing and so has no finally.
    /// </summary>
    private static short tcs4_xxxx_transaction(TransactionType txType, ref short retCodeZvt)
    {
      short retVal = 0;
      // retCodeZvt is set to 0 first, so the caller sees 0 whenever no native call wrote it, for
      // example after INVALID_CALL or an exception.
      retCodeZvt = 0;

      try
      {
        // Only LogOff and SelfTest are accepted here. Every other TransactionType returns
        // INVALID_CALL without calling the library.
        if (txType == TransactionType.LogOff)
          retVal = tcs4_0602_log_off(ref retCodeZvt);
        else if(txType == TransactionType.SelfTest)
          retVal = tcs4_0679_selftest(ref retCodeZvt);
        else
          return INVALID_CALL;
      }
      catch
      {
        // Any exception, such as a missing library or entry point, is turned into
        // DOT_NET_CALL_ERROR and is not rethrown.
        retVal = DOT_NET_CALL_ERROR;
      }

      return retVal;
    }

    /// <summary>
    /// Dispatcher for commands that take a ZVT_TX_INPUT. It validates, packs into unmanaged memory,
    /// calls the matching import, and always frees the block.
    /// </summary>
    private static short tcs4_xxxx_transaction(TransactionType txType, ZVT_TX_INPUT txInput, ref short retCodeZvt)
    {
      short retVal = 0;
      retCodeZvt = 0;

      // Validation runs before allocation, so an oversized field returns a code from 200 to 223
      // without touching unmanaged memory or the library.
      retVal = isValidInput(txInput);
      if (retVal != 0)
      {
        return retVal;
      }

      // Allocates exactly 741 bytes. copyTxInput2AllocMem writes all of them, so no byte of the
      // block is left uninitialised.
      IntPtr txInputAlloc = Marshal.AllocHGlobal(ZVT_TX_INPUT_STRUCT_LEN);
      copyTxInput2AllocMem(txInput, txInputAlloc);

      try
      {
        // Each enum value appears once in this chain, so the order does not matter. The final else
        // returns INVALID_CALL from inside the try, and the finally still frees the block.
        if (txType == TransactionType.Authorization)
          retVal = tcs4_0601_authorization(txInputAlloc, ref retCodeZvt);
        else if (txType == TransactionType.Registration)
          retVal = tcs4_0600_registration(txInputAlloc, ref retCodeZvt);
        else if (txType == TransactionType.Refund)
          retVal = tcs4_0631_refund(txInputAlloc, ref retCodeZvt);
        else if (txType == TransactionType.Reversal)
          retVal = tcs4_0630_reversal(txInputAlloc, ref retCodeZvt);
        else if (txType == TransactionType.AccountBalanceRequest)
          retVal = tcs4_0603_account_balance_request(txInputAlloc, ref retCodeZvt);
        else if (txType == TransactionType.ActivateCard)
          retVal = tcs4_0604_activate_card(txInputAlloc, ref retCodeZvt);
        else if (txType == TransactionType.TelephonicAuthorisation)
          retVal = tcs4_0621_telephonic_authorisation(txInputAlloc, ref retCodeZvt);
        else if (txType == TransactionType.PreAuthorisationReservation)
          retVal = tcs4_0622_reservation(txInputAlloc, ref retCodeZvt);
        else if (txType == TransactionType.BookingOfReservation)
          retVal = tcs4_0623_booking_reservation(txInputAlloc, ref retCodeZvt);
        else if (txType == TransactionType.BookTotal)
          retVal = tcs4_0624_book_total(txInputAlloc, ref retCodeZvt);
        else if (txType == TransactionType.PreAuthorisationReversal)
          retVal = tcs4_0625_preauthorisation_reversal(txInputAlloc, ref retCodeZvt);
        else if (txType == TransactionType.TopUpPrepaidCards)
          retVal = tcs4_0609_topup_prepaidcards(txInputAlloc, ref retCodeZvt);
        else if (txType == TransactionType.StatusEnquiry)
          retVal = tcs4_0501_status_enquiry(txInputAlloc, ref retCodeZvt);
        else if (txType == TransactionType.ReadCard)
          retVal = tcs4_06C0_read_card(txInputAlloc, ref retCodeZvt);
        else if (txType == TransactionType.SendTurnoverTotals)
          retVal = tcs4_0610_send_turnover_totals(txInputAlloc, ref retCodeZvt);
        else if (txType == TransactionType.Initialisation)
          retVal = tcs4_0693_initialisation(txInputAlloc, ref retCodeZvt);
        else if (txType == TransactionType.Diagnosis)
          retVal = tcs4_0670_diagnosis(txInputAlloc, ref retCodeZvt);
        else if (txType == TransactionType.EndOfDay)
          retVal = tcs4_0650_end_of_day(txInputAlloc, ref retCodeZvt);
        else if (txType == TransactionType.RepeatReceipt)
          retVal = tcs4_0620_repeate_receipt(txInputAlloc, ref retCodeZvt);
        else if (txType == TransactionType.ReprintReceipts)
          retVal = tcs4_0612_reprint_receipts(txInputAlloc, ref retCodeZvt);
        else if (txType == TransactionType.SetDateTime)
          retVal = tcs4_0691_set_date_time(txInputAlloc, ref retCodeZvt);
        else if (txType == TransactionType.ChangePassword)
          retVal = tcs4_0695_change_password(txInputAlloc, ref retCodeZvt);
        else
          return INVALID_CALL;
      }
      catch
      {
        // Any exception during the native call becomes DOT_NET_CALL_ERROR. retCodeZvt then holds 0
        // or whatever the library had written.
        retVal = DOT_NET_CALL_ERROR;
      }
      finally
      {
        // Runs on success, on INVALID_CALL and on exception, so the input block exists only for
        // the duration of the native call.
        Marshal.FreeHGlobal(txInputAlloc);
      }

      return retVal;
    }
    #endregion

    #region "PUBLIC FUNCTIONS"
    /// <summary>
    /// Sends a caller-supplied string as-is. It bypasses ZVT_TX_INPUT and isValidInput and uses
    /// only a length check.
    /// </summary>
    public static short _tcs4_command_line(string hexInput, ref short retCodeZvt)
    {
      short retVal = 0;
      retCodeZvt = 0;

      // Null or empty input, or more than 1000 characters, returns TCS4_INVALID_TX_HEX_INPUT
      // before anything is allocated.
      if (hexInput == null || hexInput.Length == 0 || hexInput.Length > MAX_COMMAND_LINE_INPUT_LEN)
      {
        return TCS4_INVALID_TX_HEX_INPUT;
      }

      // Always allocates 1001 bytes. SetString2Ptr writes Length + 1 bytes, at most 1001 after the
      // guard above.
      IntPtr txInputAlloc = Marshal.AllocHGlobal(MAX_COMMAND_LINE_INPUT_LEN + 1);
      SetString2Ptr(hexInput, txInputAlloc);

      try
      {
        retVal = tcs4_command_line(txInputAlloc, ref retCodeZvt);
      }
      catch
      {
        retVal = DOT_NET_CALL_ERROR;
      }
      finally
      {
        Marshal.FreeHGlobal(txInputAlloc);
      }

      return retVal;
    }

    /// <summary>
    /// The only public caller of the input-less dispatcher besides self-test. Self-test has an
    /// import and a dispatch branch but no public wrapper here.
    /// </summary>
    public static short _tcs4_0602_log_off(ref short retCodeZvt)
    {
      return tcs4_xxxx_transaction(TransactionType.LogOff, ref retCodeZvt);
    }

    /// <summary>
    /// Each public wrapper below only selects a TransactionType and forwards to
    /// tcs4_xxxx_transaction, so validation, packing, error mapping and freeing are identical for
    /// all of them.
    /// </summary>
    public static short _tcs4_0600_registration(ZVT_TX_INPUT txInput, ref short retCodeZvt)
    {
      return tcs4_xxxx_transaction(TransactionType.Registration, txInput, ref retCodeZvt);
    }
    public static short _tcs4_0601_authorization(ZVT_TX_INPUT txInput, ref short retCodeZvt)
    {
      return tcs4_xxxx_transaction(TransactionType.Authorization, txInput, ref retCodeZvt);
    }
    public static short _tcs4_0631_refund(ZVT_TX_INPUT txInput, ref short retCodeZvt)
    {
      return tcs4_xxxx_transaction(TransactionType.Refund, txInput, ref retCodeZvt);
    }
    public static short _tcs4_0630_reversal(ZVT_TX_INPUT txInput, ref short retCodeZvt)
    {
      return tcs4_xxxx_transaction(TransactionType.Reversal, txInput, ref retCodeZvt);
    }
    public static short _tcs4_0603_account_balance_request(ZVT_TX_INPUT txInput, ref short retCodeZvt)
    {
      return tcs4_xxxx_transaction(TransactionType.AccountBalanceRequest, txInput, ref retCodeZvt);
    }
    public static short _tcs4_0604_activate_card(ZVT_TX_INPUT txInput, ref short retCodeZvt)
    {
      return tcs4_xxxx_transaction(TransactionType.ActivateCard, txInput, ref retCodeZvt);
    }
    public static short _tcs4_0621_telephonic_authorisation(ZVT_TX_INPUT txInput, ref short retCodeZvt)
    {
      return tcs4_xxxx_transaction(TransactionType.TelephonicAuthorisation, txInput, ref retCodeZvt);
    }
    /// <summary>
    /// Maps to TransactionType.PreAuthorisationReservation, not to an enum member named
    /// Reservation.
    /// </summary>
    public static short _tcs4_0622_reservation(ZVT_TX_INPUT txInput, ref short retCodeZvt)
    {
      return tcs4_xxxx_transaction(TransactionType.PreAuthorisationReservation, txInput, ref retCodeZvt);
    }
    public static short _tcs4_0623_booking_reservation(ZVT_TX_INPUT txInput, ref short retCodeZvt)
    {
      return tcs4_xxxx_transaction(TransactionType.BookingOfReservation, txInput, ref retCodeZvt);
    }
    public static short _tcs4_0624_book_total(ZVT_TX_INPUT txInput, ref short retCodeZvt)
    {
      return tcs4_xxxx_transaction(TransactionType.BookTotal, txInput, ref retCodeZvt);
    }
    public static short _tcs4_0625_preauthorisation_reversal(ZVT_TX_INPUT txInput, ref short retCodeZvt)
    {
      return tcs4_xxxx_transaction(TransactionType.PreAuthorisationReversal, txInput, ref retCodeZvt);
    }
    public static short _tcs4_0609_topup_prepaidcards(ZVT_TX_INPUT txInput, ref short retCodeZvt)
    {
      return tcs4_xxxx_transaction(TransactionType.TopUpPrepaidCards, txInput, ref retCodeZvt);
    }
    public static short _tcs4_0501_status_enquiry(ZVT_TX_INPUT txInput, ref short retCodeZvt)
    {
      return tcs4_xxxx_transaction(TransactionType.StatusEnquiry, txInput, ref retCodeZvt);
    }
    public static short _tcs4_06C0_read_card(ZVT_TX_INPUT txInput, ref short retCodeZvt)
    {
      return tcs4_xxxx_transaction(TransactionType.ReadCard, txInput, ref retCodeZvt);
    }

    public static short _tcs4_0610_send_turnover_totals(ZVT_TX_INPUT txInput, ref short retCodeZvt)
    {
      return tcs4_xxxx_transaction(TransactionType.SendTurnoverTotals, txInput, ref retCodeZvt);
    }
    public static short _tcs4_0693_initialisation(ZVT_TX_INPUT txInput, ref short retCodeZvt)
    {
      return tcs4_xxxx_transaction(TransactionType.Initialisation, txInput, ref retCodeZvt);
    }
    public static short _tcs4_0670_diagnosis(ZVT_TX_INPUT txInput, ref short retCodeZvt)
    {
      return tcs4_xxxx_transaction(TransactionType.Diagnosis, txInput, ref retCodeZvt);
    }
    public static short _tcs4_0650_end_of_day(ZVT_TX_INPUT txInput, ref short retCodeZvt)
    {
      return tcs4_xxxx_transaction(TransactionType.EndOfDay, txInput, ref retCodeZvt);
    }
    public static short _tcs4_0620_repeate_receipt(ZVT_TX_INPUT txInput, ref short retCodeZvt)
    {
      return tcs4_xxxx_transaction(TransactionType.RepeatReceipt, txInput, ref retCodeZvt);
    }
    public static short _tcs4_0612_reprint_receipts(ZVT_TX_INPUT txInput, ref short retCodeZvt)
    {
      return tcs4_xxxx_transaction(TransactionType.ReprintReceipts, txInput, ref retCodeZvt);
    }
    public static short _tcs4_0691_set_date_time(ZVT_TX_INPUT txInput, ref short retCodeZvt)
    {
      return tcs4_xxxx_transaction(TransactionType.SetDateTime, txInput, ref retCodeZvt);
    }
    public static short _tcs4_0695_change_password(ZVT_TX_INPUT txInput, ref short retCodeZvt)
    {
      return tcs4_xxxx_transaction(TransactionType.ChangePassword, txInput, ref retCodeZvt);
    }

    /// <summary>
    /// Retrieves one record from the library into outputMessageInfo and reports through
    /// bBackgroundProcessRunning whatever the native call writes there.
    /// </summary>
    public static short _tcs4_get_message_info(ref MESSAGE_INFO outputMessageInfo, ref byte bBackgroundProcessRunning)
    {
      short retVal = 0;

      // Allocates the 2025 bytes that the MessageInfo layout needs, since copyMessageInfo reads
      // that many.
      IntPtr diInputAlloc = Marshal.AllocHGlobal(MESSAGE_INFO_OUTPUT_STRUCT_LEN);

      try
      {
        retVal = tcs4_get_message_info(diInputAlloc, ref bBackgroundProcessRunning);
        // Copies only when the status is not negative. On a negative status, outputMessageInfo
        // keeps the values the caller passed in.
        if (retVal >= 0)
        {
          copyMessageInfo(diInputAlloc, ref outputMessageInfo);
        }
      }
      catch
      {
        retVal = DOT_NET_CALL_ERROR;
      }
      finally
      {
        Marshal.FreeHGlobal(diInputAlloc);
      }

      return retVal;
    }

    /// <summary>
    /// Returns 0 without calling the native library when the ID is not exactly 4 characters, when
    /// either string is null, or when the input exceeds 200 characters. outputWawiHex is only
    /// replaced when the native call returns 0 (TCS4_OK).
    /// </summary>
    public static short _tcs4_telecash_format_goods(string telecashID, string inputWawi, ref string outputWawiHex)
    {
      short retVal = 0;

      if (telecashID == null || telecashID.Length != 4 || inputWawi == null || outputWawiHex == null) return 0;
      if (inputWawi.Length > 200) return 0;

      // Buffer sizes: 4 + 1 for the ID, 200 + 1 for the input, and 400 + 1 for the output, which
      // is twice the input limit plus a terminator.
      IntPtr telecashIDPtr = Marshal.AllocHGlobal(4 + 1);
      IntPtr inputWawiPtr = Marshal.AllocHGlobal(200 + 1);
      IntPtr outputWawiHexPtr = Marshal.AllocHGlobal(400 + 1);

      SetString2Ptr(telecashID, telecashIDPtr);
      SetString2Ptr(inputWawi, inputWawiPtr);

      try
      {
        retVal = tcs4_telecash_format_goods(telecashIDPtr, inputWawiPtr, outputWawiHexPtr);
        if (retVal == 0)
        {
          // PtrToStringAnsi reads the output buffer up to its first NUL and replaces the caller's
          // string.
          outputWawiHex = Marshal.PtrToStringAnsi(outputWawiHexPtr);
        }
      }
      catch
      {
        retVal = DOT_NET_CALL_ERROR;
      }
      finally
      {
        // All three buffers are freed in every case, including after an exception.
        Marshal.FreeHGlobal(telecashIDPtr);
        Marshal.FreeHGlobal(inputWawiPtr);
        Marshal.FreeHGlobal(outputWawiHexPtr);
      }

      return retVal;
    }

    /// <summary>
    /// Cancels through the library with no buffers. Only an exception is mapped, to
    /// DOT_NET_CALL_ERROR; any other status is returned unchanged.
    /// </summary>
    public static short _tcs4_abort()
    {
      short retVal = 0;
      try
      {
        retVal = tcs4_abort();
      }
      catch
      {
        retVal = DOT_NET_CALL_ERROR;
      }
      return retVal;
    }

    /// <summary>
    /// Forwards a single response byte. Like the abort wrapper, its only addition is mapping
    /// exceptions to DOT_NET_CALL_ERROR.
    /// </summary>
    public static short _tcs4_display_menu_response(byte responseCode)
    {
      short retVal = 0;
      try
      {
        retVal = tcs4_display_menu_response(responseCode);
      }
      catch
      {
        retVal = DOT_NET_CALL_ERROR;
      }
      return retVal;
    }

    /// <summary>
    /// Packs the display image input into a 303-byte unmanaged block, calls the import, and frees
    /// the block in the finally. retCodeZvt is set to 0 before the call.
    /// </summary>
    public static short _tcs4_06F0_start_display_image(ZVT_DISPLAY_IMAGE_INPUT diInput, ref short retCodeZvt)
    {
      short retVal = 0;
      retCodeZvt = 0;

      IntPtr diInputAlloc = Marshal.AllocHGlobal(ZVT_DISPLAY_IMAGE_INPUT_STRUCT_LEN);

      // The block is filled before the try, so the native call always receives fully initialised
      // bytes.
      copyDisplayImageInput2AllocMem(diInput, diInputAlloc);

      try
      {
        retVal = tcs4_06F0_start_display_image(diInputAlloc, ref retCodeZvt);
      }
      catch
      {
        retVal = DOT_NET_CALL_ERROR;
      }
      finally
      {
        Marshal.FreeHGlobal(diInputAlloc);
      }

      return retVal;
    }

    /// <summary>
    /// The terminal code written by the import is kept in a local and not passed back, so callers
    /// receive only the short status.
    /// </summary>
    public static short _tcs4_06F0_stop_display_image()
    {
      short retVal = 0;
      short retCodeZVT = 0;

      try
      {
        retVal = tcs4_06F0_stop_display_image(ref retCodeZVT);
      }
      catch
      {
        retVal = DOT_NET_CALL_ERROR;
      }
      return retVal;
    }
    #endregion
  }
}
