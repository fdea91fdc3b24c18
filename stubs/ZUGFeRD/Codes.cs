// Stands in for the code lists of the ZUGFeRD library (not served) that the callers use:
// ISO 4217 currencies (numeric), ISO 3166 countries, EAS electronic address schemes (numeric),
// UNTDID 4451 note subjects, 4461 payment means, 5305 tax categories, 5153 tax types.
namespace s2industries.ZUGFeRD
{
    public enum CurrencyCodes
    {
        CHF = 756,
        CZK = 203,
        DKK = 208,
        EUR = 978,
        GBP = 826,
        HUF = 348,
        PLN = 985,
        SEK = 752,
        USD = 840
    }

    public enum CountryCodes
    {
        AT, BE, BG, CH, CY, CZ, DE, DK, EE, ES, FI, FR, GB, GR, HR, HU, IE, IT, LT, LU, LV, MT, NL, PL, PT, RO, SE, SI, SK
    }

    public enum ElectronicAddressSchemeIdentifiers
    {
        EmailAddress = 1,
        HungarianVatNr = 9910,
        AustrianVatNr = 9914,
        BelgianVatNr = 9925,
        BulgarianVatNr = 9926,
        SwissVatNr = 9927,
        CyprusVatNr = 9928,
        CzechVatNr = 9929,
        GermanyVatNr = 9930,
        EstonianVatNr = 9931,
        GreekVatNr = 9933,
        CroatanianVatNr = 9934,
        IrishVatNr = 9935,
        LithuanianVatNr = 9937,
        LuxemburgianVatNr = 9938,
        LatvianVatNr = 9939,
        MaltaVatNr = 9943,
        DutchVatNr = 9944,
        PolishVatNr = 9945,
        PortugueseVatNr = 9946,
        RomanianVatNr = 9947,
        SloveniaVatNr = 9949,
        SwedishVatNr = 9955,
        FrenchVatNr = 9957,
        LeitwegID = 9958
    }

    public enum SubjectCodes
    {
        Unknown = 0,
        /// <summary>General information</summary>
        AAI,
        /// <summary>Regulatory information</summary>
        REG
    }

    public enum TaxRegistrationSchemeID
    {
        /// <summary>Tax number</summary>
        FC,
        /// <summary>VAT identification number</summary>
        VA
    }

    public enum PaymentMeansTypeCodes
    {
        Unknown = 0,
        Instrument = 1,
        Cash = 10,
        Card = 48
    }

    public enum PaymentTermsType
    {
        Skonto
    }

    public enum TaxTypes
    {
        VAT
    }

    public enum TaxCategoryCodes
    {
        /// <summary>Standard rate</summary>
        S
    }

    public enum TaxExemptionReasonCodes
    {
        VATEX_EU_AE
    }

    public enum ZUGFeRDVersion
    {
        Version23
    }

    public enum Profile
    {
        XRechnung
    }

    public enum ZUGFeRDFormats
    {
        CII
    }
}
