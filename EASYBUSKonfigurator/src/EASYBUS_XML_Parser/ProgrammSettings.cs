/*
 * Holds the program's user settings as public fields. The constructor supplies the defaults: COM
 * port 1, the recommended view settings, extended mode off, channel overwriting allowed with a
 * prompt, and display time not kept.
 */
using XML_Helper;
using EASYBUSCommands;

namespace EASYBUS_XML_Parser
{
    public class ProgrammSettings
    {
        public Sprache Language;
        public short ComPortNumber;
        public EasybusKonfigurator.ViewSettings ViewSettings;
        public bool ExtendedProgrammMode;
        public bool EB3000_KeepDisplayTime;
        public bool EB3000_AllowOverwritingChannel;
        public bool EB3000_AskWhenOverwritingChannel;
        public string EnhancedConverterName;
        public short EnhancedAdditionalDelay;

        public ProgrammSettings()
        {
            Language = Sprache._Vorgabe;
            ComPortNumber = 1; 
            ViewSettings = EasybusKonfigurator.ViewSettings.Recommended;
            ExtendedProgrammMode = false;
            EB3000_AllowOverwritingChannel = true;
            EB3000_AskWhenOverwritingChannel = true;
            EB3000_KeepDisplayTime = false;
            // Until something assigns other values, the converter name stays empty and no extra
            // delay is added.
            EnhancedConverterName = "";
            EnhancedAdditionalDelay = 0;
        }
    }
}
