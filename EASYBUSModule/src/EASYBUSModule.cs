/*
 * Models devices on an EASY bus as a chain of classes. cl_BusMember holds a name, type, version
 * and bus power locally. cl_SubModule adds an ID and an address, and reads or writes name, type
 * and version over the bus through property objects that cache each value with read and write
 * flags. cl_BusBaseUnit adds a list of modules attached below a unit, and cl_BusModule fills that
 * list from a connection query sent to the device. cl_Eigenschaft is a base for bus-backed
 * property objects; it keeps the value, its flags and a module address in a static field shared by
 * all instances. Int16 results of 0 or more mean success, unset IDs and addresses read back as
 * -265 and -264, and several members are redeclared rather than overridden, so the static type of
 * a reference decides which ModuleName, ID_Number or ModuleVersion runs.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using NeedfulThings;
using EASYBUSCommands;
using EASYBUSFunctions; using Conversions = EASYBUSFunctions.Conversions;
using ThreadSafeAccess;



namespace EASYBUSModule 
{
    /// <summary>
    /// Record of one module attached to a bus unit: an ID and an address, each using -1 as the "not
    /// set" marker, which the getters turn into the negative codes -265 and -264 instead of
    /// returning it.
    /// </summary>
    public class cl_AttachedModule
    {
        private short i16_Address;
        private int i32_IDNumber;

        public cl_AttachedModule()
        {
            InitializeComponents();
            // Both fields start at the -1 marker, so ID_Number reads -265 and Address reads -264
            // until real values are assigned.
            i16_Address = -1;
            i32_IDNumber = -1;
        }

        /// <summary>
        /// Only the ID is given here; the address stays marked unset, so Address reads -264.
        /// </summary>
        public cl_AttachedModule(Int32 param_i32_IDNumber)
        {
            InitializeComponents();
            ID_Number = param_i32_IDNumber;
            i16_Address = -1;
        }                                                       

        public cl_AttachedModule(Int32 param_i32_IDNumber, Int16 param_i16_Address)
        {
            InitializeComponents();
            ID_Number = param_i32_IDNumber;
            Address = param_i16_Address;
        }

        private void InitializeComponents() {

        }

        /// <summary>
        /// Returns the stored ID, or -265 while the field holds the -1 marker. The setter stores
        /// any non-zero value; assigning 0 leaves the stored ID as it was.
        /// </summary>
        public virtual Int32 ID_Number {
            get {
                if (i32_IDNumber != -1) {
                    return i32_IDNumber;
                } else {
                    return -265;
                }
            } set {
                if (value != 0) {
                    i32_IDNumber = value;
                } else {
                    value = -265;
                }
            }
        }

        /// <summary>
        /// Returns the stored address, or -264 while unset. Only positive values are stored; 0 and
        /// negatives leave the field unchanged, so unlike cl_SubModule.Address an address of 0
        /// cannot be set here.
        /// </summary>
        public virtual Int16 Address {
            get {
                if (i16_Address != -1) {
                    return i16_Address;
                } else {
                    return -264;
                }
            } set {
                if (value > 0) {
                    i16_Address = value;
                } else {
                    value = -264;
                }
            }
        }

    }


    /// <summary>
    /// Locally held description of a bus device with no bus traffic of its own; cl_SubModule and
    /// its subclasses push values confirmed over the bus into these fields through base calls.
    /// </summary>
    public class cl_BusMember
    {
        private double dbl_Version;
        private string str_Type;
        private string str_Name;
        private string str_ImageKey;
        private string str_SelectedImageKey;
        private double dbl_BusPower;

        /// <summary>
        /// These constructors assign the fields directly, so unlike the ModuleType and ModuleName
        /// setters they neither derive BusPower from the type nor raise evh_ModuleNameChanged.
        /// </summary>
        public cl_BusMember(string param_str_Name, string param_str_Type, double param_f_Version)
        {
            InitializeComponents();
            str_Name = param_str_Name;
            str_Type = param_str_Type;
            dbl_Version = param_f_Version;
        }

        public cl_BusMember(string param_str_Name, string param_str_Type)
        {
            InitializeComponents();
            str_Name = param_str_Name;
            str_Type = param_str_Type;
        }

        public cl_BusMember(string param_str_Name)
        {
            InitializeComponents();
            str_Name = param_str_Name;
        }

        public cl_BusMember()
        {
            InitializeComponents();
        }

        /// <summary>
        /// Every constructor runs this before applying its parameters, so given values overwrite
        /// these defaults; a version of -1 marks it as not yet known.
        /// </summary>
        private void InitializeComponents() {
            dbl_Version = -1;
            str_Type = "";
            str_Name = "";
            str_ImageKey = "?";
            str_SelectedImageKey = "?";
        }

        /// <summary>
        /// Negative versions are dropped by the setter, so once a real version is stored the -1
        /// default cannot be put back through this property.
        /// </summary>
        public virtual double ModuleVersion {
            get {
                return dbl_Version;
            } set {
                if (value >= 0) {
                    dbl_Version = value;
                }
            }
        }

        /// <summary>
        /// The getter strips tab and NUL characters and returns an empty string for a null field. A
        /// non-empty assignment also recomputes BusPower from the new type through
        /// Functions.GetBusPowerFromType; an empty string leaves both type and power unchanged.
        /// </summary>
        public string ModuleType {
            get {
                if (str_Type != null) {
                    return str_Type.Replace("\t","").Replace("\0","");
                } else {
                    return "";
                }
            } set {
                if (value != "") {
                    str_Type = value;
                    dbl_BusPower = EASYBUSFunctions.Functions.GetBusPowerFromType(value);
                }
            }
        }

        /// <summary>
        /// Same stripping on read. A non-empty assignment stores the name and raises
        /// evh_ModuleNameChanged with the new name as sender; null also passes the check, is
        /// stored, raises the event and reads back as an empty string.
        /// </summary>
        public string ModuleName {
            get {
                if (str_Name != null) {
                    return str_Name.Replace("\t", "").Replace("\0", "");
                } else {
                    return "";
                }
            } set {
                if (value != "") {
                    str_Name = value;
                    RaiseEvent(evh_ModuleNameChanged, value);
                }
            }
        }

        /// <summary>
        /// Falls back to 2 while no positive power has been stored, for example when the type was
        /// only set through a constructor. The setter uses the assigned value only as a
        /// non-negative check and recomputes the power from the current ModuleType, so assigning 5
        /// stores whatever GetBusPowerFromType returns for that type.
        /// </summary>
        public virtual double BusPower {
            get {
                if (dbl_BusPower > 0) {
                    return dbl_BusPower;
                } else {
                    return 2;
                }
            } set {
                if (value >= 0) {
                    dbl_BusPower = EASYBUSFunctions.Functions.GetBusPowerFromType(ModuleType);
                }
            }
        }

        /// <summary>
        /// Invokes the handler with o as sender and null event args; the null check covers the case
        /// of no subscribers.
        /// </summary>
        private void RaiseEvent(EventHandler e, object o)
        {
            if (e != null)
                e(o, null);
        }

        /// <summary>
        /// Raised only from the ModuleName setter of this class; in cl_SubModule a successful bus
        /// write of the name reaches it through base.ModuleName.
        /// </summary>
        public event EventHandler evh_ModuleNameChanged;

    }

    /// <summary>
    /// Bus device with its own ID and address that fetches and writes name, type and version over
    /// the bus through one cache object each. ID_Number, Address, ModuleName and ModuleVersion
    /// redeclare the cl_BusMember members instead of overriding them, so a caller holding a
    /// cl_BusMember reference sees only the locally stored values.
    /// </summary>
    public class cl_SubModule : cl_BusMember
    {
        /// <summary>
        /// Separate from anything in cl_BusMember; -1 marks them unset, as in cl_AttachedModule.
        /// </summary>
        private short i16_Address;
        private int i32_IDNumber;
        /// <summary>
        /// Private to this class, so the public _ModuleName field of cl_BusBaseUnit is a different
        /// object with its own state.
        /// </summary>
        private cl_ModuleName _ModuleName;
        private cl_ModuleType _ModuleType;
        private cl_ModuleVersion _ModuleVersion;

        public cl_SubModule()
        {
            InitializeComponents();
            i16_Address = -1;
            i32_IDNumber = -1;
        }

        public cl_SubModule(Int32 param_i32_IDNumber)
        {
            // The caches must exist before ID_Number is assigned, because its setter writes the
            // looked-up type into _ModuleType and the Address setter writes into _ModuleName;
            // reversing these steps would dereference a null field.
            InitializeComponents();
            ID_Number = param_i32_IDNumber;
            i16_Address = -1;
        }

        public cl_SubModule(Int32 param_i32_IDNumber, Int16 param_i16_Address)
        {
            InitializeComponents();
            ID_Number = param_i32_IDNumber;
            Address = param_i16_Address;
        }
        public cl_SubModule(Int32 param_i32_IDNumber, Int16 param_i16_Address, string param_str_Name, string param_str_Type)
            : base(param_str_Name, param_str_Type)
        {
            // Runs after base(name, type) has stored the given type; the ID assignment below
            // replaces that type whenever the lookup for the ID succeeds.
            InitializeComponents();
            ID_Number = param_i32_IDNumber;
            Address = param_i16_Address;
        }



        private void InitializeComponents()
        {
            _ModuleName = new cl_ModuleName();
            _ModuleType = new cl_ModuleType();
            _ModuleVersion = new cl_ModuleVersion();
        }

        /// <summary>
        /// Wrapper over Functions.GetType: a result of 0 or more means TypeString holds the type
        /// for the ID. The extra parameters make this an overload beside object.GetType, not a
        /// replacement for it.
        /// </summary>
        private Int16 GetType(Int32 IDNummer, out string TypeString)
        {
            return EASYBUSFunctions.Functions.GetType(IDNummer, out TypeString);
        }

        /// <summary>
        /// The -1 marker reads as -265, so storing -1 leaves the module looking unset. Any other
        /// non-zero value is stored and then used to derive the module type.
        /// </summary>
        public virtual Int32 ID_Number
        {
            get
            {
                if (i32_IDNumber != -1)
                {
                    return i32_IDNumber;
                }
                else
                {
                    return -265;
                }
            }
            set
            {
                if (value != 0)
                {
                    i32_IDNumber = value;
                    string TypeString;
                    // The lookup goes through the getter, i.e. the value just stored. On success
                    // the type lands both in the cache and in cl_BusMember.ModuleType, which also
                    // recomputes BusPower; on failure the previous type stays.
                    if (GetType(ID_Number, out TypeString) >= 0)
                    {
                        _ModuleType.Value = TypeString;
                        ModuleType = TypeString;
                    }
                }
                else
                {
                    value = -265;
                }
            }
        }

        /// <summary>
        /// Accepts 0 and above, unlike cl_AttachedModule.Address; negatives leave the address
        /// unchanged, and the -1 marker reads back as -264.
        /// </summary>
        public virtual Int16 Address
        {
            get
            {
                if (i16_Address != -1)
                {
                    return i16_Address;
                }
                else
                {
                    return -264;
                }
            }
            set
            {
                if (value >= 0)
                {
                    i16_Address = value;
                   
                   
                    // Only the name cache is given the address here; the type and version reads
                    // pass Address explicitly on each call.
                    _ModuleName.ModuleAddress = value;
                }
                else
                {
                    value = -264;
                }
            }
        }


        /// <summary>
        /// Reads the name over the bus at the current Address and returns the result code
        /// unchanged. The out value stays empty unless the result is 0 or more, and only tabs are
        /// removed here; NUL characters are removed by the ModuleName getter.
        /// </summary>
        public Int16 GetModuleName(out string out_str_ModuleName)
        {
            Int16 Result = 0;
            out_str_ModuleName = "";
            Result = _ModuleName.GetValueViaEasyBus(Address);
            if (Result >= 0)
            {
                out_str_ModuleName = _ModuleName.Value.Replace("\t", "");
            }
            return Result;
        }

        /// <summary>
        /// Writes the name only when it differs from the cached one; otherwise it returns 0 with no
        /// bus traffic. The caller's string is replaced only after a successful write, with the
        /// name as it then sits in the cache.
        /// </summary>
        public Int16 SetModuleName(ref string out_str_ModuleName)
        {
            // An unread cache first gets a fixed placeholder so the comparison below has a value;
            // a requested name equal to that placeholder is therefore treated as unchanged and not
            // sent.
            if (_ModuleName.IsRead == false)
            {
                _ModuleName.Value = " 233";
            }
            string str_Value = _ModuleName.Value.ToString();
            if (str_Value != out_str_ModuleName)
            {
                Int16 Result = 0;
                // The cache takes the new name before SetValueViaEasyBus, which receives only the
                // address; a failure result of -44 leaves the new name in the cache.
                _ModuleName.Value = out_str_ModuleName;

                Result = _ModuleName.SetValueViaEasyBus(Address);
                if (Result >= 0)
                {
                    out_str_ModuleName = _ModuleName.Value.ToString();
                    // Hands the name to cl_BusMember, which stores it and raises
                    // evh_ModuleNameChanged; reading ModuleName here can start another bus read if
                    // the cache is not marked read and readable.
                    base.ModuleName = ModuleName;
                }
                else if (Result != -44)
                {
                    // The name was not written, so the cache keeps the name it held before.
                    _ModuleName.Value = str_Value;
                }
                return Result;
            }
            return 0;
        }

        /// <summary>
        /// Serves the cached name once it is read and readable; otherwise every access starts a bus
        /// read, and a failed read yields an empty string instead of a result code.
        /// </summary>
        public string ModuleName
        {
            get
            {
                if (_ModuleName.IsRead && _ModuleName.IsReadable)
                {
                    return _ModuleName.Value.ToString().Replace("\t", "").Replace("\0", "");
                }
                else
                {
                    string TmpName = "";
                    GetModuleName(out TmpName);
                    return TmpName.Replace("\t", "").Replace("\0", "");
                }
            }
            set
            {
                if (value != null)
                {
                    // null is ignored. The write goes ahead when the cache is writeable or already
                    // written; with neither flag set the assignment is dropped silently.
                    if (_ModuleName.IsWriteable)
                    {
                        string TmpName = value;
                        SetModuleName(ref TmpName);
                    }
                    else if (_ModuleName.IsWritten)
                    {
                        string TmpName = value;
                        SetModuleName(ref TmpName);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the type over the bus and strips tabs and NUL characters; unlike the ID setter it
        /// does not copy the result into cl_BusMember.ModuleType, so BusPower keeps its value.
        /// </summary>
        public Int16 GetModuleType(out string out_str_ModuleType)
        {
            Int16 Result = 0;
            out_str_ModuleType = "";
            Result = _ModuleType.GetValueViaEasyBus(Address);
            if (Result >= 0)
            {
                out_str_ModuleType = _ModuleType.Value.Replace("\t", "").Replace("\0", "");
            }
            return Result;
        }

        /// <summary>
        /// True once the type has been either read or written, whereas cl_Eigenschaft.IsInitialized
        /// needs both.
        /// </summary>
        public bool IsModuleTypeInitialized
        {
            get
            {
                if (_ModuleType.IsRead == true || _ModuleType.IsWritten == true) return true;
                return false;
            }
        }

        public bool IsModuleTypeWriteable
        {
            get
            {
                return _ModuleType.IsWriteable;
            }
        }

        public bool IsModuleTypeReadable
        {
            get
            {
                return _ModuleType.IsReadable;
            }
        }

        /// <summary>
        /// On success the version is also stored in cl_BusMember.ModuleVersion, whose setter drops
        /// negatives; on failure the out value is 0.
        /// </summary>
        public Int16 GetModuleVersion(out double out_dbl_ModuleVersion)
        {
            Int16 Result = 0;
            out_dbl_ModuleVersion = 0;
            Result = _ModuleVersion.GetValueViaEasyBus(Address);
            if (Result >= 0)
            {
                out_dbl_ModuleVersion = _ModuleVersion.Value;
                base.ModuleVersion = out_dbl_ModuleVersion;
            }
            return Result;
        }

        public bool IsModuleVersionInitialized
        {
            get
            {
                if (_ModuleVersion.IsRead == true || _ModuleVersion.IsWritten == true) return true;
                return false;
            }
        }

        /// <summary>
        /// Get-only and hiding cl_BusMember.ModuleVersion. The cache is used only if it was read
        /// successfully, is readable and holds a non-zero version, so a version of 0 causes a bus
        /// read on every access. A failed read returns its negative result code as the version, for
        /// example -38 comes back as -38.0, so callers must treat negative versions as errors.
        /// </summary>
        public double ModuleVersion
        {
            get
            {
                if (_ModuleVersion.IsRead && _ModuleVersion.IsReadable && _ModuleVersion.WasReadSuccessfully && _ModuleVersion.Value != 0)
                {
                    return _ModuleVersion.Value;
                }
                else
                {
                    double TmpVersion = 0;
                    Int16 Result = GetModuleVersion(out TmpVersion);
                    if (Result >= 0)
                    {
                        return TmpVersion;
                    }
                    else
                    {
                        return Result;
                    }
                }
            }
        }

        public bool IsModuleVersionWriteable
        {
            get
            {
                return _ModuleVersion.IsWriteable;
            }
        }

        public bool IsModuleVersionReadable
        {
            get
            {
                return _ModuleVersion.IsReadable;
            }
        }

        

    }


    /// <summary>
    /// Adds bookkeeping for modules attached below this unit (a growable SubModule array with a
    /// count), flags for level, assignment and initialization, and its own bus-backed ModuleName
    /// working on a public name cache.
    /// </summary>
    public abstract class cl_BusBaseUnit : cl_SubModule
    {
        private bool b_IsMainLevel;
        private bool b_IsAssigned;
        private bool b_HasSubModules;         //subordinated modules assigned ??;
        private bool b_IsInitialized;
        /// <summary>
        /// Equals SubModule.Length once the first module is attached; the lookups below loop up to
        /// this count and never check the array length.
        /// </summary>
        private short i16_AttatchedModules;
        /// <summary>
        /// Public, so outside code can replace entries or the whole array; AttatchModule and the
        /// lookups then still trust the count above.
        /// </summary>
        public cl_AttachedModule[] SubModule; //subordinated/attached modules;
        /// <summary>
        /// Separate from cl_SubModule's private name cache: this one serves the ModuleName property
        /// below, while the inherited Address setter, GetModuleName and SetModuleName use the other
        /// one.
        /// </summary>
        public cl_ModuleName _ModuleName;

        /// <summary>
        /// Any assignment writes the given name. This reaches the bus when the stored name differs.
        /// </summary>
        public string _str_ModuleName { set { ModuleName = value; } }

        public bool IsInitialized
        {
            get
            {
                return b_IsInitialized;
            }
            set
            {
                b_IsInitialized = value;
            }
        }

        /// <summary>
        /// Runs after the base constructors, so ID and address assigned there survive; the unit
        /// starts with no attached modules and a fresh name cache.
        /// </summary>
        private void InitializeComponents()
        {
            b_IsAssigned = false;
            b_IsMainLevel = false;
            b_HasSubModules = false;
            b_IsInitialized = false;
            i16_AttatchedModules = -1;                      // -1 = no submodules assigned;  0..n = number of subordinated modules;
            SubModule = new cl_AttachedModule[0];
            _ModuleName = new cl_ModuleName();
        }


        public cl_BusBaseUnit()
        {
            InitializeComponents();
        }


        public cl_BusBaseUnit(Int32 param_i32_ID_Nummer)
            : base(param_i32_ID_Nummer)
        {
            InitializeComponents();
        }


        public cl_BusBaseUnit(Int32 param_i32_ID_Nummer, Int16 param_i16_Addresse)
            : base(param_i32_ID_Nummer, param_i16_Addresse)
        {
            InitializeComponents();
        }


        public cl_BusBaseUnit(Int32 param_i32_ID_Nummer, Int16 param_i16_Addresse, String param_str_Name, String param_str_Type)
            : base(param_i32_ID_Nummer, param_i16_Addresse, param_str_Name, param_str_Type)
        {
            InitializeComponents();
        }


        public Boolean IsMainLevel
        {
            get
            {
                return b_IsMainLevel;
            }
            set
            {
                b_IsMainLevel = value;
            }
        }


        public Boolean IsAssigned
        {
            get
            {
                return b_IsAssigned;
            }
            set
            {
                b_IsAssigned = value;
            }
        }


        /// <summary>
        /// Becomes true with the first attached module and stays true; only InitializeComponents
        /// sets it false.
        /// </summary>
        public Boolean HasSubModules
        {
            get
            {
                return b_HasSubModules;
            }
            private set
            {
                b_HasSubModules = value;
            }
        }


        /// <summary>
        /// Reads -1 before the first attach and the number of SubModule entries afterwards.
        /// </summary>
        public Int16 AttatchedModules
        {
            private set
            {
                if (value >= 0)
                {
                    i16_AttatchedModules = value;
                }
            }
            get
            {
                return i16_AttatchedModules;
            }
        }


        /// <summary>
        /// Appends an entry for the ID unless one with that ID exists, in which case -262 is
        /// returned and nothing changes. The private overload grows the array and increments the
        /// count first, so the new entry goes into the last slot.
        /// </summary>
        public Int16 AttatchModule(Int32 param_int32_IDNumber)
        {
            if (IsModuleAttatched(param_int32_IDNumber) == false)
            {
                AttatchModule();
                // Replaces whatever the private overload left in that slot; the entry carries only
                // the ID, so its Address reads -264.
                SubModule[i16_AttatchedModules - 1] = new cl_AttachedModule(param_int32_IDNumber);
                return 0;
            }
            else
            {
                // Error: Device already assigned;
                return -262;
            }
        }


        /// <summary>
        /// Grows the storage by one slot and increments the count. First call: count -1 gives a
        /// one-slot array, the count goes to 0 and then 1, and slot 0 is left null for the caller.
        /// With count 2: the array is resized to 3, slot 2 gets an empty placeholder and the count
        /// becomes 3.
        /// </summary>
        private Int16 AttatchModule()
        {
            if (i16_AttatchedModules <= 0)
            {
                SubModule = new cl_AttachedModule[1];
                i16_AttatchedModules = 0;
            }
            else
            {
                Array.Resize(ref SubModule, i16_AttatchedModules + 1);
                SubModule[i16_AttatchedModules] = new cl_AttachedModule();
            }
            i16_AttatchedModules++;
            HasSubModules = true;
            return 0;
        }


        /// <summary>
        /// Linear search over the used slots by ID; false before any module is attached. An entry
        /// with an unset ID reads -265, so a search for -265 matches it.
        /// </summary>
        public Boolean IsModuleAttatched(Int32 param_int32_IDNumber)
        {
            if (b_HasSubModules == true)
            {
                for (short i = 0; i < i16_AttatchedModules; i++)
                {
                    if (SubModule[i].ID_Number == param_int32_IDNumber)
                    {
                        return true;
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// Position of the first entry with this ID, or -267 when it is absent or nothing is
        /// attached.
        /// </summary>
        public virtual Int16 ModuleIndex(Int32 param_int32_IDNumber)
        {
            if (b_HasSubModules == true)
            {
                for (short i = 0; i < i16_AttatchedModules; i++)
                {
                    if (SubModule[i].ID_Number == param_int32_IDNumber)
                    {
                        return i;
                    }
                }
            }
            return -267;
        }


        /// <summary>
        /// Same search using the ID's string form from Conversions.GetIDNumberAsString; the match
        /// is exact string equality, so the argument must use that same formatting.
        /// </summary>
        public virtual Int16 ModuleIndex(String param_string_IDNumber)
        {
            if (b_HasSubModules == true)
            {
                for (short i = 0; i < i16_AttatchedModules; i++)
                {
                    if (Conversions.GetIDNumberAsString(SubModule[i].ID_Number) == param_string_IDNumber)
                    {
                        return i;
                    }
                }
            }
            return -267;
        }


        /// <summary>
        /// The index must be below the count, else -268 is returned. With nothing attached the
        /// count is -1, so every non-negative index yields -268.
        /// </summary>
        public Int32 GetConnectedModuleID(Int16 param_int16_Index)
        {
            if (param_int16_Index < i16_AttatchedModules)
            {
                return SubModule[param_int16_Index].ID_Number;
            }
            else
            {
                return -268;
            }
        }


        /// <summary>
        /// Same bounds rule; entries made by AttatchModule have no address, so they read -264
        /// unless one is assigned through SubModule.
        /// </summary>
        public Int16 GetConnectedModuleAddress(Int16 param_int16_Index)
        {
            if (param_int16_Index < i16_AttatchedModules)
            {
                return SubModule[param_int16_Index].Address;
            }
            else
            {
                return -268;
            }
        }


        /// <summary>
        /// Hides cl_SubModule.ModuleName and works on this class's public cache, recreating it
        /// first if it has been set to null.
        /// </summary>
        public String ModuleName
        {
            //Gelesen wird bei Aufruf, wenn die Eigenschaft nicht schon initial gelesen worden ist!
            get
            {
                Int16 TmpError = 0;
                if (_ModuleName == null)
                {
                    _ModuleName = new cl_ModuleName();
                }
                // Only an unread cache goes to the bus. If a previous read left the cache marked
                // read but not successful, TmpError stays 0 and the getter returns null without
                // retrying.
                if (_ModuleName.IsRead == false)
                {
                    TmpError = _ModuleName.GetValueViaEasyBus(Address);
                }
                if (_ModuleName.WasReadSuccessfully)
                {
                    return _ModuleName.Value.Replace("\t", "").Replace("\0", "");
                }
                else
                {
                    // A read result of -38 yields an empty string and any other failure yields
                    // null, so callers must handle both.
                    if (TmpError == -38)
                    {
                        return "";
                    }
                    
                }
                return null;
            }
            set
            {
                if (value != null)
                {
                    // Assigning the name already held causes no bus traffic.
                    if (_ModuleName.Value != value)
                    {
                        string str_OldName = _ModuleName.Value;
                        _ModuleName.Value = value;
                        Int16 i16_Result = _ModuleName.SetValueViaEasyBus(Address);
                        if (i16_Result >= 0)
                        {
                            // A successful write marks the cache as fully known, so later reads
                            // are served from it without going to the bus.
                            _ModuleName.WasReadSuccessfully = true; 
                            _ModuleName.IsWritten = true;
                            _ModuleName.IsWriteable = true;
                            _ModuleName.IsReadable = true;
                            _ModuleName.IsRead = true;
                            // base here is cl_SubModule, so this runs its ModuleName setter
                            // against the other, private name cache; when that cache is writeable
                            // or written and holds a different name, the name can be sent over the
                            // bus a second time before it reaches cl_BusMember.
                            base.ModuleName = value;
                        }
                        else if (i16_Result != -44)
                        {
                            // The name was not written, so the cache keeps the name it held before.
                            _ModuleName.Value = str_OldName;
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Base for one bus-backed property: subclasses implement the bus get and set, while this class
    /// keeps the value as an object together with flags for read, readable, read success, written
    /// and writeable.
    /// </summary>
    public abstract class cl_Eigenschaft
    {
        /// <summary>
        /// Static, so one address is shared by every instance of every subclass; setting
        /// ModuleAddress on one property object changes it for all.
        /// </summary>
        protected static Int16 i16_ModuleAddress;

        protected EASYBUSCommands.EBTransmitFunktion Lesefunktion; //Get Command
        protected EASYBUSCommands.EBTransmitFunktion Schreibfunktion;                       //Set Command
        protected Int16 Priority;
        /// <summary>
        /// Result code that the subclasses below return from their bus methods; it starts at 0.
        /// </summary>
        protected Int16 Error;
        protected Int32 Integer;
        protected Double Float;

        public Int16 FieldLength;
        public Int16 EASYBusDecimalPointPosition;

        private Boolean b_read;
        private Boolean b_readable;
        private Boolean b_readWasSuccessful;
        private Boolean b_written;
        private Boolean b_writeable;
        private Object o_MyValue;


        public Int16 ModuleAddress
        {
            set
            {
                i16_ModuleAddress = value;
            }
        }

        /// <summary>
        /// Holt die Eigenschaft über das Bus-System!
        /// </summary>
        /// <param name="i16_Address">Wird gehandhabt als Int16 im Form von 0 bis max. 65535 oder als Hexadezimalzahl</param>
        /// <returns>Fehler- oder Statusmeldungen als Int16 Werte</returns>
        public abstract Int16 GetValueViaEasyBus(Int16 i16_Address);

        /// <summary>
        /// Setzt die Eigenschaft über das Bus-System!
        /// </summary>
        /// <param name="i16_Address">Wird gehandhabt als Int16 im Form von 0 bis max. 65535 oder als Hexadezimalzahl</param>
        /// <returns>Fehler- oder Statusmeldungen als Int16 Werte</returns>
        public abstract Int16 SetValueViaEasyBus(Int16 i16_Address);

        public cl_Eigenschaft()
        {
            InitializeComponents();
        }

        private void InitializeComponents()
        {
            b_read = false;
            b_readable = true;
            // This assignment goes through the o_Value setter and marks the value as read and
            // successfully read; the resets further down clear both flags again, so they must stay
            // after it. A new instance therefore holds 1.1 but counts as unread.
            o_Value = 1.1;

            FieldLength = 4;
            EASYBusDecimalPointPosition = 0; //4 >> 4 digits after comma; 256 >> 8 bit no decimal point position

            Priority = 0; //lowest Priority; the higher the more important;
            Error = 0; //No Error

            Integer = 0;
            Float = 0;

            b_read = false; //Can be read?
            b_readWasSuccessful = false;
            b_written = false; //can be set?
            b_readable = true;
            b_writeable = true;
        }



        public Boolean IsRead
        {
            get
            {
                return b_read;
            }
            set
            {
                b_read = value;
            }
        }


        /// <summary>
        /// Setting IsReadable also sets WasReadSuccessfully to the same value, so marking a
        /// property readable makes it count as successfully read even if no read took place; set
        /// WasReadSuccessfully afterwards if that matters.
        /// </summary>
        public Boolean IsReadable
        {
            get
            {
                return b_readable;
            }
            set
            {
                b_readable = value;
                if (value == false)
                {
                    b_readWasSuccessful = false;
                }
                else
                {
                    b_readWasSuccessful = true;
                }
            }
        }


        public Boolean WasReadSuccessfully
        {
            get
            {
                return b_readWasSuccessful;
            }
            set
            {
                b_readWasSuccessful = value;
            }
        }


        public Boolean IsWritten
        {
            get
            {
                return b_written;
            }
            set
            {
                b_written = value;
            }
        }


        public Boolean IsWriteable
        {
            get
            {
                return b_writeable;
            }
            set
            {
                b_writeable = value;
            }
        }


        /// <summary>
        /// Requires both a read and a write, while the IsModule...Initialized properties of
        /// cl_SubModule accept either one.
        /// </summary>
        public Boolean IsInitialized
        {
            get
            {
                if (b_read == true && b_written == true)
                {
                    return true;
                }
                return false;
            }
        }


        /// <summary>
        /// Every assignment, including one made locally before a bus write, marks the property as
        /// read and successful, so IsRead tells that a value is held, not that it came from the
        /// bus.
        /// </summary>
        protected object o_Value
        {
            get
            {
                return o_MyValue;
            }
            set
            {
                o_MyValue = value;
                // automatically mark as being read
                IsRead = true;
                WasReadSuccessfully = true;
            }
        }

    }


    /// <summary>
    /// Bus unit that can be a container holding further modules or a member of one;
    /// CheckIfModulesAreAttached queries the device and sets these flags and the attached-module
    /// list.
    /// </summary>
    public abstract class cl_BusModule : cl_BusBaseUnit
    {
        private Boolean b_IsKnotenMember;
        private Boolean b_IsContainer;
        private Boolean b_IsContainerMember;

        public cl_BusModule(Int32 param_i32_ID_Nummer, Int16 param_i16_Addresse)
            : base(param_i32_ID_Nummer, param_i16_Addresse)
        {
            InitializeComponents();
        }

        public cl_BusModule(Int32 param_i32_ID_Nummer)
            : base(param_i32_ID_Nummer)
        {
            InitializeComponents();
        }

        public cl_BusModule()
            : base()
        {
            InitializeComponents();
        }

        private void InitializeComponents()
        {
            b_IsKnotenMember = false;
            b_IsContainer = false;
            b_IsContainerMember = false;
        }

        /// <summary>
        /// Setting it true also clears IsMainLevel; setting it false leaves IsMainLevel alone.
        /// </summary>
        public Boolean IsKnotenMember
        {
            get
            {
                return b_IsKnotenMember;
            }
            set
            {
                b_IsKnotenMember = value;
                if (value == true)
                    IsMainLevel = false;
            }
        }


        /// <summary>
        /// IsContainerMember and IsContainer exclude each other: setting either to true clears the
        /// other, while setting either to false clears nothing.
        /// </summary>
        public Boolean IsContainerMember
        {
            get
            {
                return b_IsContainerMember;
            }
            set
            {
                b_IsContainerMember = value;
                if (value == true)
                    b_IsContainer = false;
            }
        }

        public Boolean IsContainer
        {
            get
            {
                return b_IsContainer;
            }
            set
            {
                b_IsContainer = value;
                if (value == true)
                    b_IsContainerMember = false;
            }
        }

        /// <summary>
        /// Findet immer die andre verbundene Module und ordnet sie automatisch zu!
        /// </summary>
        public Int16 CheckIfModulesAreAttached()
        {
            // IDs with both bits of the 0x09000000 mask set skip the query and return 0 with all
            // flags unchanged.
            if ((ID_Number & 0x09000000) != 0x09000000)
            {
                Int32 Response = 0;
                Int16 ResponseCount = 0;
                Double TmpBusPower = 0;
                // Sends GetIsModuleConnected to this unit's Address; Response and TmpBusPower come
                // back through the ref parameters.
                Int16 ErrorCode = EASYBUSFunctions.Functions.Transmit(Address, (EBTransmitFunktion)EBCommandsValues.GetIsModuleConnected, ref ResponseCount, ref TmpBusPower, ref Response);
                if (ErrorCode >= 0)
                {
                    // Flags change only when TmpBusPower is exactly 1; any other value returns the
                    // non-negative ErrorCode with the flags untouched.
                    if (TmpBusPower == 1)
                    {
                        // Negative Response marks a container member, exactly 1 a unit standing
                        // alone, and 0 or 2 and above a container.
                        if (Response < 0)
                        {
                            IsMainLevel = false;
                            IsContainer = false;
                            IsContainerMember = true;
                        }
                        else if (Response == 1)
                        {
                            IsMainLevel = false;
                            IsContainer = false;
                            IsContainerMember = false;
                        }
                        else
                        {
                            // IsMainLevel is left as it is in this branch.
                            IsContainer = true;
                            IsContainerMember = false;
                            //Attatch all following modules; they will be handled after this one;
                            for (short i = 1; i < Response; i++)
                            {
                                // For Response 3 this attaches GetFollowingIDNumber(ID_Number, 1)
                                // and (ID_Number, 2) and returns 3; for 0 nothing is attached and
                                // 0 is returned. IDs already attached are refused by
                                // AttatchModule, so repeated calls add no duplicates.
                                AttatchModule(Conversions.GetFollowingIDNumber(ID_Number, i));
                            }
                            return (Int16)Response;
                        }

                        return ErrorCode;
                    }
                    else
                    {
                        return ErrorCode;
                    }
                }
                else
                {
                    // A transmit result of -38 is reported as 0; other failure codes are returned
                    // as they are, with the flags untouched.
                    if (ErrorCode == -38)
                    {
                        ErrorCode = 0;
                    }
                    return ErrorCode;
                }
            }
            return 0;
        }

    }


    /// <summary>
    /// Klasse bietet verschiedene Funktionen die nur einem Knoten des EASY-Bus-Systems zugeordnet sind!
    /// </summary>
    public class cl_BusNode : cl_BusBaseUnit
    {
        /// <summary>
        /// Every constructor passes straight through to cl_BusBaseUnit; this class adds no state of
        /// its own.
        /// </summary>
        public cl_BusNode(Int32 param_i32_ID_Nummer, Int16 param_i16_Addresse, string param_str_Name, string param_str_Type)
            : base(param_i32_ID_Nummer, param_i16_Addresse, param_str_Name, param_str_Type)
        {
            InitializeComponents();
        }

        public cl_BusNode(Int32 param_i32_ID_Nummer, Int16 param_i16_Addresse)
            : base(param_i32_ID_Nummer, param_i16_Addresse)
        {
            InitializeComponents();
        }

        public cl_BusNode(Int32 param_i32_ID_Nummer)
            : base(param_i32_ID_Nummer)
        {
            InitializeComponents();
        }

        public cl_BusNode()
            : base()
        {

        }

        private void InitializeComponents()
        {

        }

        private string ImageKey
        {
            get
            {
                return "CONVERTER";
            }
        }

        public Int16 GetChannelTimeOut(Int16 param_i16_Channel, double param_dbl_TimeOut)
        {
            return 0;
        }

    }


    /// <summary>
    /// Boolean property held only locally: both bus methods return the Error field, 0 unless
    /// changed, without any transmission.
    /// </summary>
    public class cl_TimeOutMonitoringDeactivated : cl_Eigenschaft
    {
        public cl_TimeOutMonitoringDeactivated()
        {
            InitializeComponents();
        }

        private void InitializeComponents()
        {

        }

        public override Int16 GetValueViaEasyBus(Int16 i16_Address)
        {
            return Error;
        }

        public override Int16 SetValueViaEasyBus(Int16 i16_Address)
        {
            return Error;
        }

        /// <summary>
        /// Converts the held object with Convert.ToBoolean; a fresh instance holds 1.1 from
        /// cl_Eigenschaft, which converts to true, and a null value reads false.
        /// </summary>
        public bool Value
        {
            get
            {
                if (o_Value != null)
                {
                    return Convert.ToBoolean(o_Value);
                }
                else
                    return false;
            }
            set
            {
                // Assigning goes through o_Value and so marks the property read and successfully
                // read.
                o_Value = value;
            }
        }
    }

    /// <summary>
    /// Same local-only boolean pattern as cl_TimeOutMonitoringDeactivated, including a fresh Value
    /// that reads true.
    /// </summary>
    public class cl_CyclicDisplay : cl_Eigenschaft
    {
        public cl_CyclicDisplay()
        {
            InitializeComponents();
        }

        private void InitializeComponents()
        {
            
        }

        public override Int16 GetValueViaEasyBus(Int16 i16_Address)
        {
            return Error;
        }

        public override Int16 SetValueViaEasyBus(Int16 i16_Address)
        {
            return Error;
        }

        public bool Value
        {
            get
            {
                if (o_Value != null)
                {
                    return Convert.ToBoolean(o_Value);
                }
                else
                    return false;
            }
            set
            {
                o_Value = value;
            }
        }
    }
}
