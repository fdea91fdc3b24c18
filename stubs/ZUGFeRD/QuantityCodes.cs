// Stands in for s2industries.ZUGFeRD.QuantityCodes of the ZUGFeRD library (not served):
// the UN/ECE Recommendation 20 unit codes the callers use, stored as numbers in the databases.
namespace s2industries.ZUGFeRD
{
    public enum QuantityCodes
    {
        /// <summary>Not set</summary>
        Unknown = 0,
        /// <summary>Stück (one)</summary>
        C62,
        /// <summary>Tag</summary>
        DAY,
        /// <summary>Stück (each)</summary>
        EA,
        /// <summary>Stück (piece)</summary>
        H87,
        /// <summary>Stunde</summary>
        HUR,
        /// <summary>Kilogramm</summary>
        KGM,
        /// <summary>Pauschale</summary>
        LS,
        /// <summary>Liter</summary>
        LTR,
        /// <summary>Monat</summary>
        MON,
        /// <summary>Quadratmeter</summary>
        MTK,
        /// <summary>Kubikmeter</summary>
        MTQ,
        /// <summary>Meter</summary>
        MTR,
        /// <summary>Prozent</summary>
        P1,
        /// <summary>Code the callers give percentage charges</summary>
        QA,
        /// <summary>Tonne</summary>
        TNE,
        /// <summary>Stück (item)</summary>
        Item,
        /// <summary>Prozent (percent)</summary>
        Percent
    }
}
