using System.Windows.Forms;

namespace EASYBUSCommands
{
    /// <summary>Settings shared by all parts of the program.</summary>
    public static class SystemInformation
    {
        public static Sprache SystemLanguage { get; set; }

        /// <summary>Folder of the label files, ends with a separator.</summary>
        public static string XML_Path { get; set; }

        public static string[] MeasurmentStrings { get; set; }
    }

    /// <summary>State of a long-running job; passed as sender of the progress events.</summary>
    public class cl_SystemProgress
    {
        public bool AutoUpdate { get; set; }
        public bool IsFinished { get; set; }
        public bool IsRunning { get; set; }
        public short Percentage { get; set; }
        public ProgressBarStyle Style { get; set; }
        public string Text { get; set; }
    }

    /// <summary>The master found at address 254 (transformer or EB2000).</summary>
    public class BusMaster
    {
        /// <summary>Type and version, e.g. "EBUW232A 2.3" (the type ends at the first space).</summary>
        public string Name { get; set; }
        public double ProductRevision { get; set; }
        public bool IsBusCapable { get; set; }
        public bool SupportsRemoteInquiry { get; set; }
        /// <summary>Milliseconds to add to the delay of the port.</summary>
        public int AdditionalDelay { get; set; }
        public bool OverwriteConverterType { get; set; }
        public Pegelwandler ConverterType { get; set; }
    }
}
