namespace Valnezo
{
    /// <summary>
    /// Values of the print settings (Configuration.Print).
    /// </summary>
    public static class PrintSettings
    {
        /// <summary>
        /// Values of Print.printName: when the customer's personal name is printed.
        /// </summary>
        public static class Name
        {
            public const int OnlyIfNoCompanyName = 0;
            public const int Always = 1;
        }
    }
}
