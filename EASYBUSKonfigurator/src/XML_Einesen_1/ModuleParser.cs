/*
 * Reads a module description XML file into a tree of panels, fields and items. Each item carries
 * label texts, a type, a name, allowed values, a read-only flag, width, length, tooltip text and a
 * word-wrap flag. IsModuleXMLFileValid checks the PROGRAMM_VERSION text against the expected file
 * type. GetModuleInformationFromXMLFile then reads the panel count and sizes SettingPanels, and
 * ParseXMLFile walks the file forward once with an XmlReader, filling each panel through AddField,
 * AddItem and AddValue. The grow-by-one arrays in MyPanels, Field and Item share one counting
 * scheme, and tooltip texts are looked up by number through GetToolTip.
 */
using System;
using System.Linq;
using XML_Helper;
using System.Xml;
using EASYBUSCommands;

namespace XML_Einesen_1
{
    /// <summary>
    /// One settings panel with a caption and its fields. Count stays -1 until the first AddField,
    /// even though Fields already holds one placeholder Field from the constructor.
    /// </summary>
    class MyPanels
    {
        string str_Caption;
        short i16_count;

        public Field[] Fields;

        public MyPanels()
        {
            this.str_Caption = "";
            i16_count = -1;
            Fields = new Field[1];
            Fields[0] = new Field();
        }

        public string Caption { get { return str_Caption; } set { str_Caption = value; } }

        public short Count { get { return i16_count; } }

        /// <summary>
        /// Grows Fields by exactly one and keeps Count equal to the array length. The first call
        /// (Count -1 or 0) replaces the array with a single new Field, dropping the constructor's
        /// placeholder, and sets Count to 1. A later call with Count 2 resizes to 3, fills
        /// Fields[2] and sets Count to 3. The parser relies on this to index the new field with its
        /// loop counter.
        /// </summary>
        public void AddField()
        {
            if (i16_count <= 0)
            {
                i16_count = 0;
                Fields = new Field[i16_count + 1];
                Fields[i16_count] = new Field();
            }
            else
            {
                Array.Resize(ref Fields, i16_count + 1);
                Fields[i16_count] = new Field();
            }
            i16_count++;
        }
    }

    /// <summary>
    /// Holds a field caption and its items with the same grow-by-one counting as MyPanels: Count is
    /// -1 before the first AddItem and equals Items.Length after it.
    /// </summary>
    class Field
    {
        string str_Caption;
        short i16_count;
        public Item[] Items;

        public Field()
        {
            str_Caption = "";
            i16_count = -1;
            Items = new Item[1];
            Items[0] = new Item();
        }

        /// <summary>
        /// An empty string is ignored, so an empty caption leaves the previous value in place,
        /// initially "".
        /// </summary>
        public string Caption
        {
            get { return str_Caption; }
            set { if (value != "") str_Caption = value; }
        }

        public short Count { get { return i16_count; } }

        public void AddItem()
        {
            if (i16_count <= 0)
            {
                i16_count = 0;
                Items = new Item[i16_count + 1];
                Items[i16_count] = new Item();
            }
            else
            {
                Array.Resize(ref Items, i16_count + 1);
                Items[i16_count] = new Item();
            }
            i16_count++;
        }
    }

    /// <summary>
    /// One input element of a field. The string setters below ignore "", so their getters keep
    /// returning the last non-empty value. Count counts the entries stored by AddValue.
    /// </summary>
    class Item
    {
        public short Count { get { return i16_count; } }
        string _str_Name;
        string _str_Pre;
        string _str_After;
        string _str_Type;
        string _str_ToolTip;
        string _str_Parent;
        string[] _str_Values;

        bool _b_ReadOnly;
        int _int_Length;
        int _int_Width;

        bool b_WordWarp;

        short i16_count;


        public string ItemName
        {
            get { return _str_Name; }
            set { if (value != "") _str_Name = value; }
        }
        public string PreLabel
        {
            get { return _str_Pre; }
            set { if (value != "") _str_Pre = value; }
        }

        public string AfterLabel
        {
            get { return _str_After; }
            set { if (value != "") _str_After = value; }
        }

        public string ItemType
        {
            get { return _str_Type; }
            set { if (value != "") _str_Type = value; }
        }

        public string ItemParent
        {
            get { return _str_Parent; }
            set { if (value != "") _str_Parent = value; }
        }


        public bool WordWarp { get { return b_WordWarp; } set { b_WordWarp = value; } }

        public bool ReadOnly { get { return _b_ReadOnly; } set { _b_ReadOnly = value; } }

        public int Length { get { return _int_Length; } set { _int_Length = value; } }

        public int Width { get { return _int_Width; } set { _int_Width = value; } }

        public string ToolTipText { get { return _str_ToolTip; } set { _str_ToolTip = value; } }

        /// <summary>
        /// Returns "" for any index not below Count. Before any AddValue, Count is -1, so indices 0
        /// and -1 give "" without touching the null array. After two values, indices 0 and 1 return
        /// them and index 2 returns "".
        /// </summary>
        public string GetStringValue(short Index)
        {
            if (i16_count > Index)
            {
                return _str_Values[Index];
            }
            else
                return "";
        }

        /// <summary>
        /// Defaults for an item whose XML gives no settings: read-only, Width and Length -1, no
        /// values (Count -1), and a null tooltip text, since _str_ToolTip is not assigned here.
        /// </summary>
        public Item()
        {
            this._str_Name = this._str_After = this._str_Parent = this._str_Pre =  this._str_Type = "";
            this._str_Values = null;
            this._b_ReadOnly = true;
            this._int_Length = this._int_Width = -1;
            i16_count = -1;
        }

        /// <summary>
        /// Appends one value using the same scheme as AddField. The first call creates a one-slot
        /// array and writes at index 0; later calls resize to Count+1 and write at index Count,
        /// then Count increases. Three calls give Count 3, with the values at indices 0, 1 and 2.
        /// </summary>
        public void AddValue(string param_str_Value)
        {
            if (i16_count <= 0)
            {
                i16_count = 0;
                _str_Values = new string[i16_count + 1];
            }
            else
            {
                Array.Resize(ref _str_Values, i16_count + 1);
            }
            _str_Values[i16_count] = param_str_Value;
            i16_count++;
        }
    }

    static class GetToolTip
    {
        /// <summary>
        /// Makes two lookups through XML_Helper_Functions, both for the current system language.
        /// The LANGUAGE entry read from CONFIG yields a prefix, and the tooltip is the module
        /// file's entry whose key is that prefix followed by the index: prefix P with index 3 looks
        /// up key "P3".
        /// </summary>
        public static string FromXMLFile(string param_str_FileName, short _i16_param_Index)
        {
            string str_Temp;
            XML_Helper_Functions.GetLabelFromXMLFile("CONFIG", "LANGUAGE", SystemInformation.SystemLanguage.ToString(), out str_Temp);

            string str_Value;

            XML_Helper_Functions.GetLabelFromXMLFile(param_str_FileName, str_Temp + _i16_param_Index, SystemInformation.SystemLanguage.ToString(), out str_Value);
            return str_Value;
        }
    }

    /// <summary>
    /// SettingPanels and the panel count are set up by IsModuleXMLFileValid, the only public method
    /// of this class.
    /// </summary>
    class ParseModuleXMLFile
    {
        const string FileInformation = "EG_EB";
        const string ProgrammInformation = "PROGRAMM_VERSION";
        const string PANELS = "PANELS";
        public MyPanels[] SettingPanels;
        bool b_FileWasRead;

        short i16_PanelCount;

        /// <summary>
        /// Reports the fixed value -275 instead of a count until GetModuleInformationFromXMLFile
        /// has succeeded, so callers can tell an unread file from a file with zero panels.
        /// </summary>
        public short PanelCount { get { if (!b_FileWasRead) return -275; return i16_PanelCount; } }

        /// <summary>
        /// Reads the PANELS entry for the system language as the panel count and allocates
        /// SettingPanels with that many empty slots. Text that is not a number, a value above
        /// 32767, or a negative count (the array allocation throws) makes it return false and
        /// leaves b_FileWasRead false. "0" succeeds with no panels.
        /// </summary>
        bool GetModuleInformationFromXMLFile(string param_str_FileName)
        {
            bool b_Success = true;
            string str_Temp;

            str_Temp = PANELS;
            XML_Helper_Functions.GetLabelFromXMLFile(param_str_FileName, str_Temp, SystemInformation.SystemLanguage.ToString(), out str_Temp);

            try
            {
                i16_PanelCount = Convert.ToInt16(str_Temp);
                SettingPanels = new MyPanels[i16_PanelCount];
            }
            catch
            {
                b_Success = false;
            }

            b_FileWasRead = b_Success;
            return b_Success;
        }

        /// <summary>
        /// Walks the file once from the start and depends on the exact element order: PANEL,
        /// FIELDS, then for each field a CAPTION and one or more ITEM elements. ReadStartElement
        /// and ReadEndElement throw an XmlException when the current node is not the expected
        /// element, and nothing here catches it. GetModuleInformationFromXMLFile must run first so
        /// that SettingPanels exists and the count is set.
        /// </summary>
        void ParseXMLFile(string param_str_FileName)
        {
            XmlReader _reader;

            if (XML_Helper_Functions.OpenXMLFile(param_str_FileName, out _reader))
            {
                for (short Panel = 0; Panel < i16_PanelCount; Panel++)
                {
                    SettingPanels[Panel] = new MyPanels();
                    _reader.Read();

                    // ReadToFollowing skips forward to the next PANEL, so anything between panels
                    // is ignored; its name attribute becomes the caption.
                    _reader.ReadToFollowing("PANEL");
                    _reader.MoveToAttribute("name");
                    SettingPanels[Panel].Caption = _reader.Value;

                    _reader.ReadToFollowing("FIELDS");
                    short i16_FieldCount = 0;
                    // FIELDS holds this panel's number of fields as element text; for example,
                    // <FIELDS>2</FIELDS> makes the loop below add two fields.
                    _reader.ReadStartElement("FIELDS");
                    i16_FieldCount = (short)_reader.ReadContentAsInt();
                    _reader.ReadEndElement();

                    for (short Field = 0; Field < i16_FieldCount; Field++)
                    {
                        SettingPanels[Panel].AddField();
                        _reader.ReadToFollowing("CAPTION");
                        // IsEmptyElement must be read before ReadStartElement. For a self-closing
                        // element such as <CAPTION/>, ReadStartElement consumes the whole element,
                        // so there is no content or end tag to read and ReadEndElement must be
                        // skipped. The same pattern repeats for every element below.
                        bool empty = _reader.IsEmptyElement;
                        _reader.ReadStartElement("CAPTION");
                        if (!empty)
                        {
                            SettingPanels[Panel].Fields[Field].Caption = _reader.ReadContentAsString();
                            _reader.ReadEndElement();
                        }

                        // Field_Item starts at -1 and is raised before AddItem, so it always
                        // equals the index of the item just appended, e.g. 0 for the first ITEM of
                        // a field.
                        short Field_Item = -1;
                        do
                        {
                            Field_Item++;
                            SettingPanels[Panel].Fields[Field].AddItem();

                            // ReadToFollowing skips the ITEM start tag itself. From PRE on, each
                            // element must follow the previous one directly and in this order.
                            _reader.ReadToFollowing("PRE");
                            empty = _reader.IsEmptyElement;
                            _reader.ReadStartElement("PRE");
                            if (!empty)
                            {
                                SettingPanels[Panel].Fields[Field].Items[Field_Item].PreLabel = _reader.ReadContentAsString();
                                _reader.ReadEndElement();
                            }

                            empty = _reader.IsEmptyElement;
                            _reader.ReadStartElement("TYPE");
                            if (!empty)
                            {
                                SettingPanels[Panel].Fields[Field].Items[Field_Item].ItemType = _reader.ReadContentAsString();
                                _reader.ReadEndElement();
                            }

                            empty = _reader.IsEmptyElement;
                           _reader.ReadStartElement("SETTINGS");

                            // A self-closing SETTINGS leaves the item with its constructor
                            // defaults. Otherwise NAME, at least one VALUE, READ_ONLY, WIDTH,
                            // LENGTH and TOOLTIPNUMBER must all be present, in this order.
                            if (!empty)
                            {
                                empty = _reader.IsEmptyElement;
                                _reader.ReadStartElement("NAME");
                                if (!empty)
                                {
                                    SettingPanels[Panel].Fields[Field].Items[Field_Item].ItemName = _reader.ReadContentAsString();
                                    _reader.ReadEndElement();
                                }


                                // Reads VALUE elements as long as the next node is named VALUE. An
                                // empty <VALUE/> is consumed without adding anything, so Count
                                // counts only values with text.
                                do
                                {
                                    empty = _reader.IsEmptyElement;
                                    _reader.ReadStartElement("VALUE");
                                    if (!empty)
                                    {
                                        string str_Value = _reader.ReadContentAsString();
                                        SettingPanels[Panel].Fields[Field].Items[Field_Item].AddValue(str_Value);
                                        _reader.ReadEndElement();
                                    }
                                } while (_reader.Name == "VALUE");


                                empty = _reader.IsEmptyElement;
                                _reader.ReadStartElement("READ_ONLY");
                                if (!empty)
                                {
                                    // ReadContentAsBoolean takes the XML Schema forms true, false,
                                    // 1 and 0.
                                    SettingPanels[Panel].Fields[Field].Items[Field_Item].ReadOnly = _reader.ReadContentAsBoolean();
                                    _reader.ReadEndElement();
                                }


                                empty = _reader.IsEmptyElement;
                                _reader.ReadStartElement("WIDTH");
                                if (!empty)
                                {
                                    SettingPanels[Panel].Fields[Field].Items[Field_Item].Width = _reader.ReadContentAsInt();
                                    _reader.ReadEndElement();
                                }

                                empty = _reader.IsEmptyElement;
                                _reader.ReadStartElement("LENGTH");
                                if (!empty)
                                {
                                    SettingPanels[Panel].Fields[Field].Items[Field_Item].Length = _reader.ReadContentAsInt();
                                    _reader.ReadEndElement();
                                }

                                empty = _reader.IsEmptyElement;
                                _reader.ReadStartElement("TOOLTIPNUMBER");
                                if (!empty)
                                {
                                    //Getting Tooltip
                                    short i16_ToolTip_Index = (short)_reader.ReadContentAsInt();
                                    // The number is not stored; GetToolTip turns it into the
                                    // tooltip text at once by reading the same module file again.
                                    SettingPanels[Panel].Fields[Field].Items[Field_Item].ToolTipText = GetToolTip.FromXMLFile(param_str_FileName, i16_ToolTip_Index);
                                    _reader.ReadEndElement();
                                }
                                // Closes SETTINGS; this step is reached only when SETTINGS had
                                // content.
                                _reader.ReadEndElement();
                            }
                            empty = _reader.IsEmptyElement;
                            _reader.ReadStartElement("AFTER");
                            if (!empty)
                            {
                                SettingPanels[Panel].Fields[Field].Items[Field_Item].AfterLabel = _reader.ReadContentAsString();
                                _reader.ReadEndElement();
                            }

                            empty = _reader.IsEmptyElement;
                            _reader.ReadStartElement("WORDWARP");
                            if (!empty)
                            {
                                SettingPanels[Panel].Fields[Field].Items[Field_Item].WordWarp = _reader.ReadContentAsBoolean();
                                _reader.ReadEndElement();
                            }

                            // The item loop repeats only if the node reached after this end tag is
                            // another ITEM element.
                            _reader.ReadEndElement(); //End of ITEM
                        } while (_reader.Name == "ITEM");
                    }
                }
                _reader.Close();
            }
        }

        /// <summary>
        /// Accepts a module file only if the PROGRAMM_VERSION text inside EG_EB equals
        /// param_str_FileType exactly (case-sensitive). On a match, it reads the panel count and
        /// parses the whole file before returning true.
        /// </summary>
        public bool IsModuleXMLFileValid(string param_str_FileName, string param_str_FileType)
        {
            
            // A name containing neither ".XML" nor ".xml" gets ".XML" appended, so "module"
            // becomes "module.XML" while "module.xml" stays as is.
            string str_FileName = param_str_FileName;

            //Überprüfe ob Datei überhaupt vorhanden
            if (!str_FileName.Contains(".XML") && !str_FileName.Contains(".xml"))
                str_FileName += ".XML";

            XmlReader _reader;
            if (XML_Helper_Functions.OpenXMLFile(str_FileName, out _reader))
            {
                if (_reader.Read())
                {

                    if (_reader.ReadToFollowing(FileInformation))
                    {
                        _reader.ReadStartElement(FileInformation);
                        if (_reader.ReadToFollowing(ProgrammInformation))
                        {
                            // A self-closing PROGRAMM_VERSION carries no version text and leads to
                            // false.
                            if (!_reader.IsEmptyElement)
                            {
                                _reader.ReadStartElement(ProgrammInformation);
                                // On a match, the reader is closed first because the two methods
                                // called next each open the file again on their own.
                                if (_reader.ReadContentAsString() == param_str_FileType)
                                {
                                    //Datei zu
                                    _reader.Close();
                                    //Get DevicePanelInformations
                                    if (this.GetModuleInformationFromXMLFile(str_FileName))
                                    {
                                        // An XmlException from a bad element layout is not caught
                                        // here, so this method throws in that case instead of
                                        // returning false.
                                        this.ParseXMLFile(str_FileName);
                                        return true;
                                    }
                                }
                            }
                        }
                    }   
                }
                _reader.Close();
            }
            // Reached when the file cannot be opened, EG_EB or PROGRAMM_VERSION is missing, the
            // version text differs, or the panel count is unreadable.
            return false;
        }
        
    }
}
