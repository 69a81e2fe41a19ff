namespace EASYBUSModule
{
    /// <summary>
    /// Parameter numbers sent as transmit codes to the master (address 254).
    /// </summary>
    public static class ParameterIndex
    {
        public static class Standard
        {
            public enum ByDefined : short
            {
                DisplayUpdate   = 209     // Anzahl Module an der Anzeige des Umsetzers setzen
            }
        }
    }
}
