namespace BRANELOR.Kasse.Forms {
    /// <summary>
    /// Values run 0 to 6 in declaration order, so the default is Login.
    /// </summary>
    public enum MainMenuItem {
        Login,

        Kasse,

        Kunden,

        Produkte,

        Einstellungen,

        Beenden,

        Abmelden
    }
}
