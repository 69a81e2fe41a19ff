/*
 * Turns a bus status code or program error number into user text in one of five languages. Both
 * public methods funnel into priv_GetText. It first normalises the language and treats any code >=
 * 0 as success. Otherwise it tries the label file for codes that have a name in Programmfehler,
 * then the built-in table, and finally an unknown-error text carrying the number. The label file
 * is opened and parsed again on every label lookup, because no text is cached. Only
 * GetEasybusFehlermeldung supplies a value for the %/String1/% placeholder; the program-error path
 * inserts an empty string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace EASYBUSCommands
{
    /// <summary>
    /// Texts of the bus status codes and program errors. A text is taken from the label file
    /// SystemInformation.XML_Path + "HauptMenü.XML" (key = name of the code in Programmfehler,
    /// one child per language) and else from the table below. "%/String1/%" in a text is
    /// replaced by the value of the failed exchange.
    /// </summary>
    public static class EasyBusFehlerMeldungen
    {
        #region texts (Deutsch, English, Français, Spanish, Czech)
        /// <summary>
        /// Indexed by (int)Sprache, so the order must stay Deutsch, English, Français, Spanish,
        /// Czech (0..4). Every text array in this class has exactly five entries.
        /// </summary>
        private static readonly string[] priv_str_KeinFehler =
            { "Kein Fehler", "No error", "Aucune erreur", "Sin error", "Bez chyby" };

        private static readonly string[] priv_str_Unbekannt =
            { "Unbekannter Fehler", "Unknown error", "Erreur inconnue", "Error desconocido", "Neznámá chyba" };

        /// <summary>
        /// Fallback texts keyed by the raw code, used when the code has no Programmfehler name or
        /// the label file gives no text. Codes -300..-303 are named in Programmfehler but have no
        /// entry here, so without a label text they come out as the unknown text plus the number.
        /// </summary>
        private static readonly Dictionary<short, string[]> priv_dic_Texte = new Dictionary<short, string[]>
        {
            { -1, new[] { "Schnittstelle nicht geöffnet", "Port not open", "Port non ouvert", "Puerto no abierto", "Port není otevřen" } },
            { -2, new[] { "Schnittstelle bereits geöffnet", "Port already open", "Port déjà ouvert", "Puerto ya abierto", "Port je již otevřen" } },
            { -5, new[] { "Schnittstelle nicht vorhanden", "Port does not exist", "Port inexistant", "El puerto no existe", "Port neexistuje" } },
            { -6, new[] { "Baudrate ungültig", "Invalid baud rate", "Débit non valide", "Velocidad no válida", "Neplatná přenosová rychlost" } },
            { -14, new[] { "Rahmen- oder Adressfehler", "Frame or address error", "Erreur de trame ou d'adresse", "Error de trama o de dirección", "Chyba rámce nebo adresy" } },
            { -23, new[] { "Keine Antwort (Datenübertragungsfehler)", "No answer (transmission error)", "Pas de réponse (erreur de transmission)", "Sin respuesta (error de transmisión)", "Žádná odpověď (chyba přenosu)" } },
            { -25, new[] { "Master und Testmaster gefunden", "Master and test master found", "Maître et maître de test trouvés", "Maestro y maestro de prueba encontrados", "Nalezen master i testovací master" } },
            { -26, new[] { "Bus belegt", "Bus busy", "Bus occupé", "Bus ocupado", "Sběrnice je obsazena" } },
            { -29, new[] { "Kein EBW64E", "No EBW64E", "Pas d'EBW64E", "Ningún EBW64E", "Žádný EBW64E" } },
            { -38, new[] { "Funktion wird nicht unterstützt", "Function not supported", "Fonction non prise en charge", "Función no soportada", "Funkce není podporována" } },
            { -44, new[] { "Wert außerhalb des Bereichs (Gerät: %/String1/%)", "Value out of range (device: %/String1/%)", "Valeur hors plage (appareil : %/String1/%)", "Valor fuera de rango (equipo: %/String1/%)", "Hodnota mimo rozsah (zařízení: %/String1/%)" } },
            { -47, new[] { "Prioritätsfehler", "Priority error", "Erreur de priorité", "Error de prioridad", "Chyba priority" } },
            { -232, new[] { "Die Verzögerungszeit darf nicht negativ sein", "The delay time must not be negative", "Le délai ne doit pas être négatif", "El retardo no puede ser negativo", "Zpoždění nesmí být záporné" } },
        };
        #endregion

        #region public functions
        /// <summary>Text of a bus status code; value is the Float of the failed exchange.</summary>
        public static string GetEasybusFehlermeldung(short param_i16_Fehler, double param_dbl_Wert, Sprache param_Sprache)
        {
            // double.ToString() uses the current culture, so a value of 2.5 may be inserted as
            // "2,5".
            return priv_GetText(param_i16_Fehler, param_dbl_Wert.ToString(), param_Sprache);
        }

        /// <summary>Text of a program error (the callers pass no manufacturer, HE_NoValue).</summary>
        public static string GetProgrammFehlermeldungsText(short param_i16_Fehler, Sprache param_Sprache, Hersteller param_Hersteller)
        {
            // Passes "" as the value, so a placeholder such as the one in the -44 text is replaced
            // by nothing.
            return priv_GetText(param_i16_Fehler, "", param_Sprache);
        }
        #endregion

        #region private functions
        private static string priv_GetText(short param_i16_Fehler, string param_str_Wert, Sprache param_Sprache)
        {
            // DE stands for Deutsch; markers such as SP_NoValue take the program language.
            if (param_Sprache == Sprache.DE) param_Sprache = Sprache.Deutsch;
            // A marker such as SP_NoValue, SystemDefault or _Vorgabe falls outside 0..4 and takes
            // the program language. If that is also outside 0..4 (including DE, which is not
            // mapped again), English is used, so the array index below is always 0..4.
            if (param_Sprache < Sprache.Deutsch || param_Sprache > Sprache.Czech) param_Sprache = SystemInformation.SystemLanguage;
            if (param_Sprache < Sprache.Deutsch || param_Sprache > Sprache.Czech) param_Sprache = Sprache.English;

            // Any non-negative code counts as success, so a module count of 5 returned as a result
            // also gives the no-error text.
            if (param_i16_Fehler >= 0)
            {
                return priv_str_KeinFehler[(int)param_Sprache];
            }

            string l_str_Text = null;
            // Enum.IsDefined requires a value of the enum's underlying type, which the short
            // parameter matches. Only negative codes reach this point.
            if (Enum.IsDefined(typeof(Programmfehler), param_i16_Fehler))
            {
                // Every negative Programmfehler value has exactly one name, so ToString() is
                // unambiguous. For example, -23 looks up the element "Datenuebertragungsfehler"
                // and its child "English".
                l_str_Text = priv_GetLabel(((Programmfehler)param_i16_Fehler).ToString(), param_Sprache.ToString());
            }

            // An empty label text counts as missing, so an empty element in the file falls back to
            // the table.
            if (string.IsNullOrEmpty(l_str_Text))
            {
                string[] l_str_Texte;
                if (priv_dic_Texte.TryGetValue(param_i16_Fehler, out l_str_Texte))
                {
                    l_str_Text = l_str_Texte[(int)param_Sprache];
                }
                else
                {
                    // For example, -99 in English gives "Unknown error -99".
                    l_str_Text = priv_str_Unbekannt[(int)param_Sprache] + " " + param_i16_Fehler.ToString();
                }
            }

            // Applied to whichever source gave the text, so label file texts may carry the
            // placeholder too.
            return l_str_Text.Replace("%/String1/%", param_str_Wert);
        }

        /// <summary>Text of key in the language from the label file, null if there is none.</summary>
        private static string priv_GetLabel(string param_str_Key, string param_str_Sprache)
        {
            // Joined by plain concatenation, so without a trailing separator the file name is
            // glued onto the last folder name.
            string l_str_Datei = SystemInformation.XML_Path + "HauptMenü.XML";
            // A missing path or file means no label text rather than an error, and the caller
            // falls back to the table.
            if (string.IsNullOrEmpty(SystemInformation.XML_Path) || !File.Exists(l_str_Datei))
            {
                return null;
            }

            // Only parse errors are caught here. An I/O error while opening or reading the file
            // propagates to the caller of the public methods.
            try
            {
                XmlDocument l_xml = new XmlDocument();
                // through a stream, so a path with backslashes is mapped like other file access
                using (FileStream l_fs = File.OpenRead(l_str_Datei)) l_xml.Load(l_fs);
                // Only direct children of the root are searched, and the first element with that
                // name wins. The language child below is found the same way.
                XmlElement l_Element = l_xml.DocumentElement[param_str_Key];
                // InnerText joins all text inside the language element, including text of nested
                // elements.
                return (l_Element == null) ? null : l_Element[param_str_Sprache]?.InnerText;
            }
            catch (XmlException)
            {
                return null;
            }
        }
        #endregion
    }
}
