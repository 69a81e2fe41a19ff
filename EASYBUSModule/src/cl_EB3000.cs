/*
 * Models an EB3000 bus node. It keeps a list of attached sensor modules, assigns their bus
 * addresses to display channels, binds channels to control outputs, and mirrors those assignments
 * and per-channel and per-output parameters in local arrays. Channel and output assignments go
 * through Functions.Transmit with au8_EB3000Parameter. The float argument carries a request code,
 * a base number plus the channel or output number. The integer argument carries a module address
 * or channel, and results come back through those ref arguments. The assignment methods change
 * Channels or Outputs only after the bus call returns a non-negative code, and the
 * Read…Information methods rebuild those arrays from the device. Modules must be attached first,
 * because channel assignment and channel reads resolve modules through ModulesAttachedToEB3000.
 */
using System;
using System.Collections.Generic;
using EASYBUSFunctions;
using EASYBUSCommands;
using System.ComponentModel;
namespace EASYBUSModule
{
    /// <summary>
    /// Class        : cl_EB3000
    /// Description  : EASYBUS-Extension-Module EB3000 - Unit for multiple sensor inputs 
    /// Library      : EASYBUSModule.cl_EB3000
    /// </summary>
    public class cl_EB3000 : cl_BusNode
    {
        #region "Declarations"

        /// <summary>
        /// Static, so one language value is shared by every cl_EB3000 instance: setting
        /// SystemLanguage on any node changes what SystemLanguage returns on all of them.
        /// </summary>
        private static EASYBUSCommands.Sprache _u_Language;

        #region "Constants"
        /// <summary>
        /// Description        : Max. Channels of the device
        /// </summary>
        protected Int16 MaxChannels;
        /// <summary>
        /// Description        : Max. control outputs of the device
        /// </summary>
        protected Int16 MaxControlOutputs;
        /// <summary>
        /// Description        : Max. virtual channels of the device
        /// </summary>
        protected Int16 MaxVirtualChannels;
        #endregion

        

        /// <summary>
        /// Description        : TimeOutMonitoringDeactivated
        /// </summary>
        public cl_TimeOutMonitoringDeactivated TimeOutMonitoringDeactivated;

        /// <summary>
        /// Description        : CyclicDisplay
        /// </summary>
        public cl_CyclicDisplay CyclicDisplay;

        /// <summary>
        /// Description        : Modules, which are attached to the EB3000
        /// </summary>
        public cl_Module[] ModulesAttachedToEB3000;

        /// <summary>
        /// Description        : Channels of the EB3000
        /// </summary>
        public cl_EB3000Channels[] Channels;

        /// <summary>
        /// Description        : Outputs of the EB3000
        /// </summary>
        public cl_EB3000Outputs[] Outputs;

        /// <summary>
        /// Description        : Virtual Channels of the EB3000
        /// </summary>
        public cl_EB3000VirtualChannels[] VirtualChannels;
        #endregion

        /// <summary>
        /// Description        : System Language for GUI purposes
        /// </summary>
        public EASYBUSCommands.Sprache SystemLanguage 
        {
            get
            {
                return _u_Language;
            }
            set
            {
                _u_Language = value;
            }
        }

        #region "Constructors"



        /// <summary>
        /// Name           : cl_EB3000
        /// Description    : Class constructor
        /// Private
        /// </summary>
        /// <returns></returns>
        public cl_EB3000(int param_i32_IDNumber, Int16 param_i16_Address, string param_str_Name, string param_str_Type)
            : base(param_i32_IDNumber, param_i16_Address, param_str_Name, param_str_Type)
        {
            // Both constructors run the same setup, which sizes Channels, Outputs and
            // VirtualChannels from the Max… limits and hooks the name-change forwarding; without
            // it the public arrays would stay null and evh_NameChanged would never fire.
            InitializeComponents();
        }



        /// <summary>
        /// Description        : image key
        /// </summary>
        public string ImageKey
        {
            get
            {
                return "EB3000";
            }
        }

        /// <summary>
        /// Description        : SelectedImageKey
        /// </summary>
        public string SelectedImageKey
        {
            get
            {
                // Derived from ImageKey, so it yields "SelectedEB3000" and follows any change to
                // ImageKey.
                return "Selected" + this.ImageKey;
            }
        }


        /// <summary>
        /// Name           : cl_EB3000
        /// Description    : Class constructor
        /// Private
        /// </summary>
        /// <returns></returns>
        public cl_EB3000()
        {
            // The parameterless constructor passes nothing to the base class, so ID, address, name
            // and type are not set here; only the EB3000 collections and the event hook are
            // created.
            InitializeComponents();
        }



        /// <summary>
        /// Name           : InitializeComponents
        /// Description    : initialize the component inside
        /// Private
        /// </summary>
        private void InitializeComponents()
        {
            // These limits size the arrays below and bound the loops in ReadChannelInformation and
            // ReadOutputInformation. With 22 channels the indexes are 0 to 21, but only 0 to 19
            // pass the bound in GetDisplayChannel and SetDisplayChannel; outputs use indexes 0 to
            // 3.
            this.MaxChannels = 22;
            this.MaxControlOutputs = 4;
            this.MaxVirtualChannels = 2;

            this.TimeOutMonitoringDeactivated = new cl_TimeOutMonitoringDeactivated();
            this.CyclicDisplay = new cl_CyclicDisplay();
            // Starts with length 0; AttachModuleToEB3000 grows it by one element per new module,
            // so the order of attachment fixes each module's index as returned by ModuleIndex.
            this.ModulesAttachedToEB3000 = new cl_Module[0];
            // All three arrays start with null entries and gain objects only when an assignment or
            // read method fills a slot, so any code walking Channels, Outputs or VirtualChannels
            // has to expect nulls.
            this.Channels = new cl_EB3000Channels[MaxChannels];
            this.Outputs = new cl_EB3000Outputs[MaxControlOutputs];
            this.VirtualChannels = new cl_EB3000VirtualChannels[MaxVirtualChannels];

            // The evh_ModuleNameChanged event used here is inherited. It is forwarded through
            // NameChanged so that subscribers to evh_NameChanged learn of a rename together with
            // this node's ID and name.
            this.evh_ModuleNameChanged += new System.EventHandler(this.NameChanged);

        }


        /// <summary>
        /// Name           : NameChanged
        /// Description    : Raises an event to indicate that the EASYBUS-Module has a changed name
        /// Private
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        private void NameChanged(object sender, System.EventArgs e)
        {
            // The sender argument is an object array {ID_Number, ModuleName} and the EventArgs are
            // null, so handlers must cast sender to object[] and must not read e.
            object[] o = new object[] { this.ID_Number, this.ModuleName };
            RaiseEvent(this.ModuleNameChanged, o);
        }


        /// <summary>
        /// Name           : RaiseEvent
        /// Description    : Raises the event if the event handler e is not nothing
        /// Private
        /// </summary>
        /// <param name="e"></param>
        /// <param name="o"></param>
        /// <returns></returns>
        private void RaiseEvent(EventHandler e, object o)
        {
            // The null test skips the call when no handler is subscribed. The object goes out as
            // the sender argument and the EventArgs as null.
            if (e != null)
                e(o, null);
        }


        /// <summary>
        /// Backing delegate for evh_NameChanged; it is changed only through the compare-exchange
        /// loops in the event's add and remove accessors.
        /// </summary>
        private EventHandler ModuleNameChanged;

        /// <summary>
        /// Name           : NameChanged
        /// Description    : Handles the event that is raised when the name of the EASYBUS-Module changed
        /// Public
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public event EventHandler evh_NameChanged
        {
            add
            {
                // Reads the current delegate list, builds the combined list and swaps it in only
                // if the field still holds what was read. If another thread changed the field in
                // between, CompareExchange returns that newer list and the loop retries with it,
                // so concurrent subscriptions need no lock and none is lost.
                EventHandler h = ModuleNameChanged;
                EventHandler i;
                do
                {
                    i = h;
                    EventHandler j = (EventHandler)System.Delegate.Combine(i, value);
                    h = System.Threading.Interlocked.CompareExchange(ref ModuleNameChanged, j, i);
                }
                while ((object)h != (object)i);
            }
            remove
            {
                // Same retry loop as add, but with Delegate.Remove; removing a handler that was
                // never added leaves the list unchanged.
                EventHandler h = ModuleNameChanged;
                EventHandler i;
                do
                {
                    i = h;
                    EventHandler j = (EventHandler)System.Delegate.Remove(i, value);
                    h = System.Threading.Interlocked.CompareExchange(ref ModuleNameChanged, j, i);
                }
                while ((object)h != (object)i);
            }
        }


        #endregion



        #region "Methods"

        /// <summary>
        /// Name           : AttachModuleToEB3000
        /// Description    : Attaches a EASYBUSModule to the EB3000
        /// Public
        /// </summary>
        /// <param name="param_Module"></param>
        /// <returns></returns>
        public void AttachModuleToEB3000(cl_Module param_Module)
        {
            // Duplicates are filtered by ID through IsModuleAttatched, so attaching a second
            // object with the same ID keeps the first one. A null argument throws here, because
            // ID_Number is read before any test.
            if (this.IsModuleAttatched(param_Module.ID_Number) == false)
            {
                // Array.Resize copies into a new array one element longer, and the module goes
                // into the new last slot; with two modules attached, the third lands at index 2.
                System.Array.Resize(ref this.ModulesAttachedToEB3000, this.ModulesAttachedToEB3000.Length + 1);
                this.ModulesAttachedToEB3000[this.ModulesAttachedToEB3000.Length - 1] = param_Module;
            }
        }


        /// <summary>
        /// Name           : GetDisplayChannel
        /// Description    : gets the display channel with effects (intern)
        /// </summary>
        /// <param name="param_i16_ChannelNumber"></param>
        /// <param name="out_param_AddressOfAttachedModule"></param>
        /// <returns></returns>
        Int16 GetDisplayChannel(Int16 param_i16_ChannelNumber, out Int16 out_param_AddressOfAttachedModule)
        {
            // -9999 stays in the out value on every failure path, so a caller can detect failure
            // from the out value alone.
            out_param_AddressOfAttachedModule = -9999;
            // Only channels below 20 can hold a module address; 20 and 21 return -38 without any
            // bus traffic.
            if (param_i16_ChannelNumber < 20)
            {
                Int16 i16_Priority = 0;
                Int32 i32_Integer = 0;
                // The request code is 4096 plus the channel number, so channel 3 sends 4099; the
                // device answers with the module address in i32_Integer.
                double f_Float = 4096 + param_i16_ChannelNumber;
                Int16 i16_Error;
                Int16 i16_ModuleAddress;
                // The bus call is made only when the address the functions library reports for
                // this ID_Number equals this node's Address property; otherwise -267 is returned
                // and nothing is sent.
                i16_ModuleAddress = Functions.GetAddress(this.ID_Number);
                if (this.Address == i16_ModuleAddress)
                {
                    i16_Error = (Functions.Transmit(this.Address, EBTransmitFunktion.au8_EB3000Parameter, ref i16_Priority, ref f_Float, ref i32_Integer));
                    if (i16_Error >= 0)
                    {
                        // On success the address is both the out value and the return value, so a
                        // non-negative return here is the module address itself, not an error
                        // code.
                        out_param_AddressOfAttachedModule = (Int16)i32_Integer;
                        return out_param_AddressOfAttachedModule;
                    }
                    else
                        return -267;
                }
                else
                    return -267;
            }
            else
                return -38;
        }

        /// <summary>
        /// Name           : SetDisplayChannel
        /// Description    : Sets the display Channel
        /// Public
        /// </summary>
        /// <param name="param_i16_ChannelNumber"></param>
        /// <returns></returns>
        public Int16 SetDisplayChannel(Int16 param_i16_ChannelNumber, ref Int16 ref_param_AddressOfAttachedModule)
        {
            // Same bound as GetDisplayChannel: channel 20 and above returns -38 before anything is
            // sent.
            if (param_i16_ChannelNumber < 20)
            {
                Int16 i16_Priority = 0;
                // The address to assign travels in the integer argument. DeleteModuleFromChannel
                // passes 255 here to clear a channel.
                Int32 i32_Integer = (Int32)ref_param_AddressOfAttachedModule;
                // The write request code is 69632 plus the channel, so channel 3 sends 69635
                // together with the address.
                double f_Float = 69632 + param_i16_ChannelNumber;
                // This starting value is replaced by the first Transmit result before it is ever
                // tested.
                Int16 i16_Error = -61;
                Int16 i16_ModuleAddress;
                i16_ModuleAddress = Functions.GetAddress(this.ID_Number);
                if (this.Address == i16_ModuleAddress)
                {
                    i16_Error = (Functions.Transmit(i16_ModuleAddress, EBTransmitFunktion.au8_EB3000Parameter, ref i16_Priority, ref f_Float, ref i32_Integer));
                    if (i16_Error >= 0)
                    {
                        // Transmit takes priority, float and integer by ref and may have changed
                        // them, so all three are reset before the read-back. The read uses 4096
                        // plus the channel, the same request that GetDisplayChannel sends.
                        i16_Priority = 0;
                        i32_Integer = (Int32)ref_param_AddressOfAttachedModule;
                        f_Float = 4096 + param_i16_ChannelNumber;
                        i16_Error = (Functions.Transmit(i16_ModuleAddress, EBTransmitFunktion.au8_EB3000Parameter, ref i16_Priority, ref f_Float, ref i32_Integer));
                        if (i16_Error >= 0)
                        {
                            // The caller's ref value is replaced by the address the device reports
                            // after the write, and that value is also returned. Assigning address
                            // 12 to channel 3 sends 69635 with 12, then 4099, and returns the
                            // address the device now holds for channel 3.
                            ref_param_AddressOfAttachedModule = (Int16)i32_Integer;
                            return ref_param_AddressOfAttachedModule;
                        }
                        else
                            return -267;
                    }
                    else
                        return -267;
                }
                else
                    return -267;
            }
            else
                return -38;
        }


        /// <summary>
        /// Name           : GetOutputChannel
        /// Description    : Gets the new channel of the output
        /// Private
        /// </summary>
        /// <param name="param_i16_OutputNumber"></param>
        /// <param name="out_param_i16_ChannelNumber"></param>
        /// <returns></returns>
        Int16 GetOutputChannel(Int16 param_i16_OutputNumber, out Int16 out_param_i16_ChannelNumber)
        {
            // Reads the channel bound to an output with request code 12288 plus the output number
            // (output 2 sends 12290). It accepts numbers below 20 and returns the channel itself
            // on success, -267 on a bus error and -38 above the bound; the out value stays -9999
            // on failure.
            out_param_i16_ChannelNumber = -9999;
            if (param_i16_OutputNumber < 20)
            {
                Int16 i16_Priority = 0;
                Int32 i32_Integer = 0;
                double f_Float = 12288 + param_i16_OutputNumber;
                Int16 i16_Error;
                i16_Error = (Functions.Transmit(this.Address, EBTransmitFunktion.au8_EB3000Parameter, ref i16_Priority, ref f_Float, ref i32_Integer));
                if (i16_Error >= 0)
                {
                    out_param_i16_ChannelNumber = (Int16)i32_Integer;
                    return out_param_i16_ChannelNumber;
                }
                else
                    return -267;
            }
            else
                return -38;
        }

        
        /// <summary>
        /// Name           : GetModuleAddressOnChannel
        /// Description    : Gets the attached Module on the channel
        /// Public
        /// </summary>
        /// <param name="param_i16_ChannelNumber"></param>
        /// <param name="out_param_AddressOfAttachedModule"></param>
        /// <returns></returns>
        public Int16 GetModuleAddressOnChannel(Int16 param_i16_ChannelNumber, out Int16 out_param_AddressOfAttachedModule)
        {
            // Public entry to GetDisplayChannel; the return and the out value have the same
            // meaning as there.
            return GetDisplayChannel(param_i16_ChannelNumber, out out_param_AddressOfAttachedModule);
        }

        /// <summary>
        /// Name           : AddModuleToChannel
        /// Description    : Adds a EASYBUSModuleto the defined Channel
        /// Public
        /// </summary>
        /// <param name="param_i32_ModuleID"></param>
        /// <param name="param_i16_ChannelNumber"></param>
        /// <returns></returns>
        public Int16 AddModuleToChannel(Int32 param_i32_ModuleID, Int16 param_i16_ChannelNumber)
        {
            //Adds a Module to a Channel
            //Checks if the Module is attached
            if (this.IsModuleAttatched(param_i32_ModuleID) == true)
            {
                // IsModuleAttatched only confirms the ID. ModuleIndex supplies the array slot
                // whose Address is then written to the device, and a negative index returns -267
                // without bus traffic.
                Int16 i16_EB3000ModuleAtIndex = this.ModuleIndex(param_i32_ModuleID);
                if (i16_EB3000ModuleAtIndex >= 0)
                {
                    Int16 i16_EB3000ModuleAddress = this.ModulesAttachedToEB3000[i16_EB3000ModuleAtIndex].Address;
                    // SetDisplayChannel returns -38 for channels 20 and above, so the Channels
                    // array is written only for channels it accepted, and only after the device
                    // write and read-back both succeeded.
                    Int16 i16_Error = this.SetDisplayChannel(param_i16_ChannelNumber, ref i16_EB3000ModuleAddress);
                    if (i16_Error >= 0)
                    {
                        // A fresh channel object replaces any earlier one in that slot. LED,
                        // AuxDisplay, TimeOut and DisplayTime values read before are dropped until
                        // ReadChannelInformation reads the channel again.
                        this.Channels[param_i16_ChannelNumber] = new cl_EB3000Channels(param_i16_ChannelNumber);
                        this.Channels[param_i16_ChannelNumber].ModuleID = param_i32_ModuleID;
                    }
                    return (i16_Error);
                }
                else
                    return -267;
            }
            else
                return -267;
            }


        /// <summary>
        /// Name           : DeleteModuleFromChannel
        /// Description    : Deletes the Module from the assigned Channel
        /// Public
        /// </summary>
        /// <param name="param_i32_ModuleID"></param>
        /// <param name="param_i16_ChannelNumber"></param>
        /// <returns></returns>
        public Int16 DeleteModuleFromChannel(Int32 param_i32_ModuleID, Int16 param_i16_ChannelNumber)
        {
            // Two paths clear a channel. The first is an attached module ID. The second is ID 0,
            // which ReadChannelInformation stores when a channel's address matches no attached
            // module. Any other unattached ID returns -267 without bus traffic.
            if (this.IsModuleAttatched(param_i32_ModuleID) == true)
            {
                //Overloading with 255 so no module can occur
                Int16 i16_EB3000ModuleAtIndex = this.ModuleIndex(param_i32_ModuleID);
                if (i16_EB3000ModuleAtIndex >= 0)
                {
                    // 255 is written as the channel's module address to clear it; the attached
                    // module's own address is not used on this path.
                    Int16 i16_EB3000ModuleAddress = 255;
                    Int16 i16_Error = this.SetDisplayChannel(param_i16_ChannelNumber, ref i16_EB3000ModuleAddress);
                    if (i16_Error >= 0)
                    {
                        // The replacement object is numbered 0, not the cleared channel number,
                        // and its ModuleID is the -9999 set by its InitializeComponents.
                        this.Channels[param_i16_ChannelNumber] = new cl_EB3000Channels(0);
                    }
                    return (i16_Error);
                }
                else
                    return -267;
            }
            else
            {
                // Lets a caller clear a channel holding an address of a module that is not in
                // ModulesAttachedToEB3000, using the same 255 write as the path above.
                if (param_i32_ModuleID == 0)
                {
                    //Overloading with 255 so no module can occur
                    Int16 i16_EB3000ModuleAddress = 255;
                    Int16 i16_Error = this.SetDisplayChannel(param_i16_ChannelNumber, ref i16_EB3000ModuleAddress);
                    if (i16_Error >= 0)
                    {
                        this.Channels[param_i16_ChannelNumber] = new cl_EB3000Channels(0);
                    }
                    return (i16_Error);
                }
                else
                    return -267;
            }
        }


        /// <summary>
        /// Name           : GetModuleChannelOnOutput
        /// Description    : Gets the new channel of the output
        /// Public
        /// </summary>
        /// <param name="param_i16_OutputNumber"></param>
        /// <param name="out_param_ChannelOfAttachedModule"></param>
        /// <returns></returns>
        public Int16 GetModuleChannelOnOutput(Int16 param_i16_OutputNumber, out Int16 out_param_ChannelOfAttachedModule)
        {
            // The out value starts at 255, the value Outputs.Channel uses for no assigned channel,
            // so a failed read looks like an unassigned output to the caller.
            out_param_ChannelOfAttachedModule = 255;
            // Outputs 0 to 3 only; numbers above 3 return -268. Unlike GetOutputChannel, this
            // returns the bus error code and hands the channel back only through the out value.
            if (param_i16_OutputNumber <= 3)
            {
                Int16 i16_Error;
                Int16 i16_Priority = 0;
                Int32 i32_Integer = 0;
                // Request code 12288 plus the output number; output 2 sends 12290 and receives the
                // channel in i32_Integer.
                double f_Float = 12288 + param_i16_OutputNumber;
                i16_Error = (Functions.Transmit(this.Address, EBTransmitFunktion.au8_EB3000Parameter, ref i16_Priority, ref f_Float, ref i32_Integer));
                if (i16_Error >= 0)
                {
                    out_param_ChannelOfAttachedModule = (Int16)i32_Integer;
                }
                return (i16_Error);
            }
            else
                return -268;
            }


        /// <summary>
        /// Name           : AddModuleToOutput
        /// Description    : Assigns a channel to the defined output
        /// Public
        /// </summary>
        /// <param name="param_i16_ChannelNumber"></param>
        /// <param name="param_i16_OutputNumber"></param>
        /// <returns></returns>
        public Int16 AddModuleToOutput(Int16 param_i16_ChannelNumber, Int16 param_i16_OutputNumber)
        {
            // maximum channel value "22" can be found at EB3000 interface cell E17 on page 36 of the documentation
            if (param_i16_ChannelNumber <= 22 && param_i16_OutputNumber <= 3)
            {
                Int16 i16_Error;
                Int16 i16_Priority = 0;
                // The channel travels in the integer argument and the request in the float, 77824
                // plus the output number, so binding channel 5 to output 1 sends 77825 and 5.
                Int32 i32_Integer = (Int32)param_i16_ChannelNumber;
                double f_Float = 77824 + param_i16_OutputNumber;
                i16_Error = (Functions.Transmit(this.Address, EBTransmitFunktion.au8_EB3000Parameter, ref i16_Priority, ref f_Float, ref i32_Integer));
                if (i16_Error >= 0)
                {
                    // Outputs[param_i16_OutputNumber] is created here if ReadOutputInformation has
                    // not built it yet; the local channel is only updated after the device
                    // accepted it.
                    if (Outputs[param_i16_OutputNumber] == null)
                        Outputs[param_i16_OutputNumber] = new cl_EB3000Outputs(param_i16_OutputNumber);
                    // The local entry is created if missing and updated only after the device
                    // accepted the write. Channel's setter ignores values outside 0 to 22 and 255,
                    // which the range test above already enforces for non-negative input.
                    Outputs[param_i16_OutputNumber].Channel = param_i16_ChannelNumber;
                }
                return (i16_Error);
            }
            else
                return -268;
           
        }

        /// <summary>
        /// Name           : DeleteModuleFromOutput
        /// Description    : Removes the channel from the defined output
        /// Public
        /// </summary>
        /// <param name="param_i16_OutputNumber"></param>
        /// <returns></returns>
        public Int16 DeleteModuleFromOutput(Int16 param_i16_OutputNumber)
        {
            // Clearing sends 255 as the channel with the same request code as AddModuleToOutput,
            // 77824 plus the output number, for outputs 0 to 3; above 3 it returns -268.
            if (param_i16_OutputNumber <= 3)
            {
                Int16 i16_Error;
                Int16 i16_Priority = 0;
                Int32 i32_Integer = 255;
                double f_Float = 77824 + param_i16_OutputNumber;
                i16_Error = (Functions.Transmit(this.Address, EBTransmitFunktion.au8_EB3000Parameter, ref i16_Priority, ref f_Float, ref i32_Integer));
                if (i16_Error >= 0)
                {
                    if (Outputs[param_i16_OutputNumber] == null)
                        Outputs[param_i16_OutputNumber] = new cl_EB3000Outputs(param_i16_OutputNumber);
                    // 255 is accepted by Channel's setter and is the value ReadOutputInformation
                    // treats as unassigned, so a cleared output skips its parameter reads on the
                    // next refresh.
                    Outputs[param_i16_OutputNumber].Channel = 255;
                }
                return (i16_Error);
            }
            else
                return -268;
                

        }

        /// <summary>
        /// Name           : ReadChannelInformation
        /// Description    : Reads all InfosParameters from EB3000
        /// Public
        /// </summary>
        /// <returns></returns>
        public Int16 ReadChannelInformation()
        {
            // The array is replaced before the loop, so a channel whose single read returns -265
            // stays null afterwards. The per-channel results are discarded, and the method returns
            // 0 whatever happened.
            this.Channels = new cl_EB3000Channels[MaxChannels];
            for (Int16 i16_Counter = 0; i16_Counter < (MaxChannels); i16_Counter++)
            {
                this.ReadChannelInformation(i16_Counter);
            }
            return 0;
        }

        /// <summary>
        /// Name           : ReadChannelInformation
        /// Description    : Reads all InfosParameters from EB3000
        /// Public
        /// </summary>
        /// <returns></returns>
        public Int16 ReadChannelInformation(Int16 param_i16_ChannelNumber)
        {
            Int16 i16_AddressOfAttachedModule;
            // The return code is ignored and only the out address chooses the path. For channels
            // 20 and 21 the out value stays -9999. Because && binds tighter than ||, the test
            // reads (address valid) || channel > 19, so those two channels still enter the block.
            this.GetModuleAddressOnChannel(param_i16_ChannelNumber, out i16_AddressOfAttachedModule);
            if (i16_AddressOfAttachedModule != 255 && i16_AddressOfAttachedModule != -9999 || param_i16_ChannelNumber > 19)
            {
                Int32 i32_IDNumberOfAttatchedModule;
                // Looks the address up among the attached modules; when nothing matches, the ID
                // comes back as 0 and the index as -267.
                Int16 i16_IndexOfAttatchedModule = this.GetModuleIDFromAddress(i16_AddressOfAttachedModule, out i32_IDNumberOfAttatchedModule);
                this.Channels[param_i16_ChannelNumber] = new cl_EB3000Channels(param_i16_ChannelNumber);
                
                // These three reads go out for every channel that enters the block, including 20
                // and 21, and their error codes are not checked; a failed read leaves the new
                // object's value empty, except DisplayTime, which starts at 0.
                this.Channels[param_i16_ChannelNumber].AuxDisplay.GetValueViaEasyBus(this.Address);
                this.Channels[param_i16_ChannelNumber].DisplayTime.GetValueViaEasyBus(this.Address);
                this.Channels[param_i16_ChannelNumber].LED.GetValueViaEasyBus(this.Address);
                if (param_i16_ChannelNumber < 20)
                {
                    // TimeOut is read only for channels 0 to 19, the ones that can carry a module
                    // address.
                    this.Channels[param_i16_ChannelNumber].TimeOut.GetValueViaEasyBus(this.Address);
                    if (i16_IndexOfAttatchedModule == -67)
                    {
                        this.Channels[param_i16_ChannelNumber].ModuleID = 0;
                        return -267;
                    }
                    else
                        if (IsModuleAttatched(i32_IDNumberOfAttatchedModule) == true)
                        {
                            // Success needs the ID found by address to be in the attached list as
                            // well; the channel then records that ID and 0 is returned.
                            this.Channels[param_i16_ChannelNumber].ModuleID = i32_IDNumberOfAttatchedModule;
                            return 0;
                        }
                        else
                        {
                            // ModuleID 0 marks a channel whose device address matches no attached
                            // module. DeleteModuleFromChannel accepts ID 0 to clear such a
                            // channel.
                            this.Channels[param_i16_ChannelNumber].ModuleID = 0;
                            return -267;
                        }
                }
                else
                {
                    // Channels 20 and 21 get -9000 as ModuleID and return 0 once their LED,
                    // AuxDisplay and DisplayTime reads have gone out.
                    this.Channels[param_i16_ChannelNumber].ModuleID = -9000;
                    return 0;
                }
            }
            // Reached for channels 0 to 19 whose address is 255 (cleared) or -9999 (not readable).
            // The Channels slot is left as it was, which is null after the full refresh.
            return -265;
        }
        /// <summary>
        /// Name           : ReadOutputInformation
        /// Description    : Reads all InfosParameters for outputs from EB3000
        /// Public
        /// </summary>
        /// <returns></returns>
        public Int16 ReadOutputInformation()
        {
            // reset Outputs array
            this.Outputs = new cl_EB3000Outputs[MaxControlOutputs];

            // Every output 0 to 3 is rebuilt, and the per-output results are ignored; each call
            // returns 0 in any case.
            for (Int16 i16_OutputNumber = 0; i16_OutputNumber < (MaxControlOutputs); i16_OutputNumber++)
                this.ReadOutputInformation(i16_OutputNumber);
            return 0;
        }

        /// <summary>
        /// Name           : ReadOutputInformation
        /// Description    : Reads all InfosParameters from EB3000
        /// Public
        /// </summary>
        /// <returns></returns>
        public Int16 ReadOutputInformation(Int16 param_i16_OutputNumber)
        {
            // The local array serves only as the target for the out value at the output's own
            // index.
            Int16[] i16_OutputChannel = new Int16[MaxControlOutputs];
            if (param_i16_OutputNumber < 4)
            {
                // The error code is ignored; on a failed read the out value stays 255, so the
                // output is treated as unassigned below.
                this.GetModuleChannelOnOutput(param_i16_OutputNumber, out i16_OutputChannel[param_i16_OutputNumber]);
                
                // A new object each time, so local parameter values from earlier reads are lost,
                // and the Read/Write flags of its four parameters start again from their initial
                // state.
                this.Outputs[param_i16_OutputNumber] = new cl_EB3000Outputs(param_i16_OutputNumber);
      
                // If the device reports a channel outside 0 to 22 and not 255, the setter ignores
                // it and Channel keeps the 255 set in construction. A reported 30 is therefore
                // treated as unassigned and its parameters are not read.
                this.Outputs[param_i16_OutputNumber].Channel = i16_OutputChannel[param_i16_OutputNumber];
                if (this.Outputs[param_i16_OutputNumber].Channel != 255)
                {
                    // Number was already set by the constructor; setting it again pushes the
                    // output number into the four parameter objects. Each GetValueViaEasyBus below
                    // may also write back the value it read, because a fresh object has never been
                    // written.
                    this.Outputs[param_i16_OutputNumber].Number = param_i16_OutputNumber;
                    this.Outputs[param_i16_OutputNumber].Delay.GetValueViaEasyBus(this.Address);
                    this.Outputs[param_i16_OutputNumber].Function.GetValueViaEasyBus(this.Address);
                    this.Outputs[param_i16_OutputNumber].TurnOffPoint.GetValueViaEasyBus(this.Address);
                    this.Outputs[param_i16_OutputNumber].TurnOnPoint.GetValueViaEasyBus(this.Address);
                }

                // output infos do not return any error over Ethernet as they are not valid during read time
            }
            // Returns 0 in every case, including output numbers 4 and above, which do nothing at
            // all.
            return 0;
        }

        #endregion


        #region "Functions"

        /// <summary>
        /// Name           : ModuleIndex
        /// Description    : Gets the array index to the EASYBUS-Module in the EB3000
        /// Sub-Type       : Function
        /// Public
        /// </summary>
        /// <param name="param_int32_IDNumber"></param>
        /// <returns></returns>
        public override Int16 ModuleIndex(Int32 param_int32_IDNumber)
        {
            // Linear search over the attached modules: null slots are skipped, the first matching
            // ID wins, and -267 is returned when nothing matches or the array is null.
            if (this.ModulesAttachedToEB3000 != null)
            {
                for (Int16 i = 0; i < this.ModulesAttachedToEB3000.Length; i++)
                {
                    if (this.ModulesAttachedToEB3000[i] != null && this.ModulesAttachedToEB3000[i].ID_Number == param_int32_IDNumber)
                        return i;
                }
            }
            return -267;
        }

        /// <summary>
        /// Name           : ModuleIndex
        /// Description    : Gets the array index to the EASYBUS-Module in the EB3000
        /// Sub-Type       : Function
        /// Public
        /// </summary>
        /// <param name="param_string_IDNumber"></param>
        /// <returns></returns>
        public override Int16 ModuleIndex(string param_string_IDNumber)
        {
            // Same search, but compares the text produced by Conversions.GetIDNumberAsString for
            // each module against the argument, so the argument must be in exactly that form to
            // match.
            if (this.ModulesAttachedToEB3000 != null)
            {
                for (Int16 i = 0; i < this.ModulesAttachedToEB3000.Length; i++)
                {
                    if (this.ModulesAttachedToEB3000[i] != null && Conversions.GetIDNumberAsString(this.ModulesAttachedToEB3000[i].ID_Number) == param_string_IDNumber)
                        return i;
                }
            }
            return -267;
        }

        /// <summary>
        /// Name           : GetModuleIDFromAddress
        /// Description    : Looks for the ID number of module if attached
        /// Sub-Type       : Function
        /// Public
        /// </summary>
        /// <param name="param_i16_ModuleAddress"></param>
        /// <param name="out_param_i32_ModuleID"></param>
        /// <returns></returns>
        public Int16 GetModuleIDFromAddress(Int16 param_i16_ModuleAddress, out Int32 out_param_i32_ModuleID)
        {
            try
            {
                // The loop bound is the inherited AttatchedModules count, not the array length.
                // Any exception inside the loop, such as a NullReferenceException from an empty
                // slot, is caught and ends in the not-found result below.
                for (Int16 i16_CounterAttachedModules = 0; i16_CounterAttachedModules < this.AttatchedModules; i16_CounterAttachedModules++)
                {
                    if (this.ModulesAttachedToEB3000[i16_CounterAttachedModules].Address == param_i16_ModuleAddress)
                    {
                        // The first module whose Address equals the given one wins; its ID goes
                        // out and its array index is returned.
                        out_param_i32_ModuleID = this.ModulesAttachedToEB3000[i16_CounterAttachedModules].ID_Number;
                        return i16_CounterAttachedModules;
                    }


                }
            }
            catch (Exception)
            {
            }
            // Not found, or the search threw: the ID is 0 and -267 is returned.
            out_param_i32_ModuleID = 0;
            return -267;
        }
        /// <summary>
        /// Description        : Calculated power consumtion of modules in percent related to EB3000 power (Sum of modules power / 30W)
        /// </summary>
        /// 
        public double GetBusPower
        {
            get
            {
                // Adds up GetBusPower of each non-null attached module and gives the sum as a
                // percentage of 30. Modules at 1.5 and 3 give 4.5 / 30 * 100 = 15. When
                // AttatchedModules is 0 or below, the loop is skipped and 0 is returned.
                double dem_BusPower = 0;
                double num_Power = 30;
                if (this.AttatchedModules > 0)
                {
                    for (Int16 i = 0; i < this.ModulesAttachedToEB3000.Length; i++)
                    {
                        if (this.ModulesAttachedToEB3000[i] != null)
                            dem_BusPower = dem_BusPower + ModulesAttachedToEB3000[i].GetBusPower;
                    }

                }
                return (dem_BusPower / num_Power) * 100;
            }
        }
        #endregion

        #region "Properties"

        public override double BusPower
        {
            get
            {
                // Always returns 1, whatever the setter passed on to the base class.
                return 1;
            }
            set
            {
                base.BusPower = value;
            }
        }

        /// <summary>
        /// Set the address for the EB3000 in the structure that is required:
        /// The Highbyte is the lowbyte count
        /// The Lowbyte is 252 (4 * 63)
        /// Accepted valid range of input is &lt; 508 (0 to 252 * 2) 
        /// </summary>
        /// <returns></returns>
        public override Int16 Address
        {
            get
            {
                return base.Address;
            }
            set
            {
                // Values below 508, negatives included, are packed as (value << 8) + 252: 0
                // becomes 252, 1 becomes 508, 2 becomes 764. Values of 508 or more are stored as
                // given, so passing an already packed address such as 764 back in leaves it
                // unchanged. The getter returns the stored packed form, which GetDisplayChannel
                // and SetDisplayChannel compare against the library's address.
                Int16 address = value;
                if (address < 508)
                {
                    address = (Int16)((address << 8) + 252);
                }
                base.Address = address;
            }
        }
        #endregion

        #region "Classes within class cl_EB3000"
        /// <summary>
        /// Name           : cl_EB3000Channels
        /// Description    : Parameters for the EB3000-Channels
        /// Public
        /// Initialize
        /// </summary>
        /// <returns></returns>
        public class cl_EB3000Channels
        {
            #region "Declarations"

            /// <summary>
            /// Description        : LEDColor
            /// </summary>
            public cl_EB3000ChannelsLED LED;

            /// <summary>
            /// Description        : AuxDisplay
            /// </summary>
            public cl_EB3000ChannelsAuxDisplay AuxDisplay;

            /// <summary>
            /// Description        : TimeOut
            /// </summary>
            public cl_EB3000ChannelsTimeOut TimeOut;

            /// <summary>
            /// Description        : Display time
            /// </summary>
            public cl_EB3000ChannelsDisplayTime DisplayTime;

            /// <summary>
            /// Description        : Channel Number
            /// </summary>
            private Int16 i16_ChannelNumber;
            /// <summary>
            /// Description        : Mychannelnumber
            /// </summary>
            private Int16 i16_MyChannelNumber;
            /// <summary>
            /// ModuleID backing field: -9999 after construction, 0 for an address with no attached
            /// module, -9000 for channels 20 and 21, otherwise the ID of an attached module.
            /// </summary>
            private Int32 i32_ModuleID;
            
            #endregion



            #region "Constructors"
            
            /// <summary>
            /// Name           : cl_EB3000Channels
            /// Description    : Class constructor
            /// Private
            /// </summary>
            /// <returns></returns>
            public cl_EB3000Channels(Int16 param_i16_ChannelNumber)
            {
                // InitializeComponents has to run first, because it creates the four parameter
                // objects that ApplyChannelNumber writes into; its 255 defaults are then replaced
                // by the given number. The constructor does no range check, unlike the Channel
                // setter.
                InitializeComponents();
                i16_ChannelNumber = param_i16_ChannelNumber;
                i16_MyChannelNumber = param_i16_ChannelNumber;
                ApplyChannelNumber();
            }

            /// <summary>
            /// Pushes the channel number into each parameter object, whose bus calls address the
            /// channel by that number; a parameter object that missed this step would keep 255.
            /// </summary>
            private void ApplyChannelNumber()
            {
                this.LED.i16_ChannelNumber = i16_ChannelNumber;
                this.AuxDisplay.i16_ChannelNumber = i16_ChannelNumber;
                this.TimeOut.i16_ChannelNumber = i16_ChannelNumber;
                this.DisplayTime.i16_ChannelNumber = i16_ChannelNumber;
            }


            /// <summary>
            /// Name           : InitializeComponents
            /// Description    : initialize the component inside
            /// Private
            /// </summary>
            /// <returns></returns>
            private void InitializeComponents()
            {
                this.LED = new cl_EB3000ChannelsLED();
                this.AuxDisplay = new cl_EB3000ChannelsAuxDisplay();
                this.TimeOut = new cl_EB3000ChannelsTimeOut();
                this.DisplayTime = new cl_EB3000ChannelsDisplayTime();
                // 255 until the constructor or the Channel setter supplies a real number; ModuleID
                // starts at -9999.
                i16_ChannelNumber = 255;
                i16_MyChannelNumber = 255;
                i32_ModuleID = -9999;
            }

            #endregion



            #region "Properties"

            /// <summary>
            /// Name           : Channel
            /// Description    : Gets or Sets the ChannelNumber 
            /// Public
            /// </summary>
            /// <returns></returns>
            public Int16 Channel
            {
                get
                {
                    return i16_MyChannelNumber;
                }
                set
                {
                    // Accepts 0 to 20 only and silently ignores other values, so setting Channel
                    // to 21 on an object built with 21 has no effect. When a value is accepted,
                    // both number fields and the four parameter objects change together.
                    if (value >= 0 && value <= 20)
                    {
                        i16_ChannelNumber = value;
                        i16_MyChannelNumber = value;
                        ApplyChannelNumber();
                    }
                }
            }

            /// <summary>
            /// Name           : ModuleID
            /// Description    : Gets or Sets the Module ID assigned
            /// Public
            /// </summary>
            /// <returns></returns>
            public Int32 ModuleID
            {
                get
                {
                    return this.i32_ModuleID;
                }
                set
                {
                    this.i32_ModuleID = value;
                }
            }
            #endregion


            public class cl_EB3000ChannelsLED : cl_Eigenschaft
            {
                /// <summary>
                /// Channel number sent with each LED request; set through ApplyChannelNumber and
                /// 255 before that.
                /// </summary>
                internal Int16 i16_ChannelNumber = 255;
                #region "Constructors"
                /// <summary>
                /// Name           : cl_EB3000ChannelsLED
                /// Description    : Class constructor
                /// Private
                /// </summary>
                /// <returns></returns>
                public cl_EB3000ChannelsLED()
                {
                    InitializeComponents();
                }


                /// <summary>
                /// Name           : InitializeComponents
                /// Description    : initialize the component inside
                /// Private
                /// </summary>
                /// <returns></returns>
                private void InitializeComponents()
                {

                }


                #endregion



                #region "Functions"

                /// <summary>
                /// Name           : GetValueViaEasyBus
                /// Description    : Gets the selected color via EASYBus
                /// Sub-Type       : Function
                /// Public
                /// </summary>
                /// <param name="i16_Address"></param>
                /// <returns></returns>
                public override Int16 GetValueViaEasyBus(Int16 i16_Address)
                {
                    Int16 inputLED;
                    // Stores the device value when the call returns a non-negative code or -44;
                    // any other error leaves the previous value. The error code is returned in
                    // both cases.
                    Int16 i16_Error = Functions.EB3000GetChannelLED(i16_Address, i16_ChannelNumber, out inputLED);
                    if (i16_Error >= 0 || i16_Error == -44)
                    {
                        this.o_Value = inputLED;
                    }
                    return i16_Error;
                }

                /// <summary>
                /// Name           : SetValueViaEasyBus
                /// Description    : Sets the selected color via EASYBus
                /// Sub-Type       : Function
                /// Public
                /// </summary>
                /// <param name="i16_Address"></param>
                /// <returns></returns>
                public override Int16 SetValueViaEasyBus(Int16 i16_Address)
                {
                    // Falls back to 0 when no value is held or the held object cannot be converted
                    // to Int16, so an empty parameter writes 0 to the device.
                    Int16 i16_LED = 0;
                    if (this.o_Value != null)
                    {
                        try
                        {
                            i16_LED = Convert.ToInt16(this.o_Value);
                        }
                        catch
                        {

                        }
                    }
                    Int16 i16_Error = Functions.EB3000SetChannelLED(i16_Address, i16_ChannelNumber, ref i16_LED);
                    // On success this returns the LED value as it stands after the call, which the
                    // library can change through ref, and not the error code; a non-negative
                    // return is therefore the value, and a negative one the error.
                    if (i16_Error >= 0)
                        return i16_LED;
                    else
                        return i16_Error;
                }
                #endregion



                #region "Properties"
                public Int16 Value
                {
                    get
                    {
                        // -9999 when nothing has been read or set yet.
                        if (this.o_Value != null)
                        {
                            return Convert.ToInt16(this.o_Value);
                        }
                        else
                        {
                            return -9999;
                        }
                    }
                    set
                    {
                        this.o_Value = value;
                    }
                }
                #endregion
            }

            public class cl_EB3000ChannelsAuxDisplay : cl_Eigenschaft
            {
                internal Int16 i16_ChannelNumber = 255;
                #region "Constructors"
                /// <summary>
                /// Name           : cl_EB3000ChannelsAuxDisplay
                /// Description    : Class constructor
                /// Private
                /// </summary>
                /// <returns></returns>
                public cl_EB3000ChannelsAuxDisplay()
                {
                    InitializeComponents();
                }


                /// <summary>
                /// Name           : InitializeComponents
                /// Description    : initialize the component inside
                /// Private
                /// </summary>
                /// <returns></returns>
                private void InitializeComponents()
                {

                }


                #endregion



                #region "Functions"

                /// <summary>
                /// Name           : GetValueViaEasyBus
                /// Description    : Gets the selected Text via EASYBus
                /// Sub-Type       : Function
                /// Public
                /// </summary>
                /// <param name="i16_Address"></param>
                /// <returns></returns>
                public override Int16 GetValueViaEasyBus(Int16 i16_Address)
                {
                    String str_AuxDisplay;
                    // Text counterpart of the LED read: the text is stored when the code is
                    // non-negative or -44, otherwise the previous text stays.
                    Int16 i16_Error = Functions.EB3000GetChannelAuxDisplay(i16_Address, i16_ChannelNumber, out str_AuxDisplay);
                    if (i16_Error >= 0 || i16_Error == -44)
                    {
                        this.o_Value = str_AuxDisplay;
                    }
                    return i16_Error;
                }

                /// <summary>
                /// Name           : SetValueViaEasyBus
                /// Description    : Sets the selected Text via EASYBus
                /// Sub-Type       : Function
                /// Public
                /// </summary>
                /// <param name="i16_Address"></param>
                /// <returns></returns>
                public override Int16 SetValueViaEasyBus(Int16 i16_Address)
                {
                    // Sends empty text when no value is held or conversion fails; unlike the LED
                    // setter, the library's return code is passed through unchanged.
                    String str_AuxDisplay = "";
                    if (this.o_Value != null)
                    {
                        try
                        {
                            str_AuxDisplay = Convert.ToString(this.o_Value);
                        }
                        catch
                        {

                        }
                    }
                    return Functions.EB3000SetChannelAuxDisplay(i16_Address, i16_ChannelNumber, ref str_AuxDisplay);
                }
                #endregion



                #region "Properties"
                public String Value
                {
                    get
                    {
                        // Returns empty text instead of null when nothing has been read or set.
                        if (this.o_Value != null)
                        {
                            return Convert.ToString(this.o_Value);
                        }
                        else
                        {
                            return "";
                        }
                    }
                    set
                    {
                        this.o_Value = value;
                    }
                }
                #endregion
            }

            public class cl_EB3000ChannelsTimeOut : cl_Eigenschaft
            {
                internal Int16 i16_ChannelNumber = 255;
                #region "Constructors"
                /// <summary>
                /// Name           : cl_EB3000ChannelsTimeOut
                /// Description    : Class constructor
                /// Private
                /// </summary>
                /// <returns></returns>
                public cl_EB3000ChannelsTimeOut()
                {
                    InitializeComponents();
                }


                /// <summary>
                /// Name           : InitializeComponents
                /// Description    : initialize the component inside
                /// Private
                /// </summary>
                /// <returns></returns>
                private void InitializeComponents()
                {

                }


                #endregion



                #region "Functions"

                /// <summary>
                /// Name           : GetValueViaEasyBus
                /// Description    : Gets the TimeOut Value via EASYBus
                /// Sub-Type       : Function
                /// Public
                /// </summary>
                /// <param name="i16_Address"></param>
                /// <returns></returns>
                public override Int16 GetValueViaEasyBus(Int16 i16_Address)
                {
                    Double TimeOut;
                    // Reads the channel's timeout as a double; stored on a non-negative code or
                    // -44, otherwise the previous value stays.
                    short i16_Error = Functions.EB3000GetChannelTimeOut(i16_Address, i16_ChannelNumber, out TimeOut);
                    if (i16_Error >= 0 || i16_Error == -44)
                    {
                        this.o_Value = TimeOut;
                    }
                    return i16_Error;
                }


                /// <summary>
                /// Name           : SetValueViaEasyBus
                /// Description    : Sets the TimeOut Value via EASYBus
                /// Sub-Type       : Function
                /// Public
                /// </summary>
                /// <param name="i16_Address"></param>
                /// <returns></returns>
                public override Int16 SetValueViaEasyBus(Int16 i16_Address)
                {
                    // Sends 0 when no value is held or the held object is not convertible to
                    // double; the library's code is returned as is.
                    double d_TimeOut = 0;
                    if (this.o_Value != null)
                    {
                        try
                        {
                            d_TimeOut = Convert.ToDouble(this.o_Value);
                        }
                        catch
                        {

                        }
                    }
                    return Functions.EB3000SetChannelTimeOut(i16_Address, i16_ChannelNumber, ref d_TimeOut);
                }
                #endregion



                #region "Properties"
                public double Value
                {
                    get
                    {
                        if (this.o_Value != null)
                        {
                            return Convert.ToDouble(this.o_Value);
                        }
                        else
                        {
                            // -9999 when nothing has been read or set yet.
                            return -9999;
                        }
                    }
                    set
                    {
                        this.o_Value = value;
                    }
                }
                #endregion
            }

            public class cl_EB3000ChannelsDisplayTime : cl_Eigenschaft
            {
                internal Int16 i16_ChannelNumber = 255;
                #region "Constructors"
                /// <summary>
                /// Name           : cl_EB3000ChannelsDisplayTime
                /// Description    : Class constructor
                /// Private
                /// </summary>
                /// <returns></returns>
                public cl_EB3000ChannelsDisplayTime()
                {
                    InitializeComponents();

                }


                /// <summary>
                /// Name           : InitializeComponents
                /// Description    : initialize the component inside
                /// Private
                /// </summary>
                /// <returns></returns>
                private void InitializeComponents()
                {
                    // The value starts at 0, so Value reads 0 before any bus read, unlike the
                    // other channel parameters, which report -9999 or empty text until read.
                    this.o_Value = 0;
                }


                #endregion



                #region "Functions"

                /// <summary>
                /// Name           : GetValueViaEasyBus
                /// Description    : Gets the Display Time via EASYBus
                /// Sub-Type       : Function
                /// Public
                /// </summary>
                /// <param name="i16_Address"></param>
                /// <returns></returns>
                public override Int16 GetValueViaEasyBus(Int16 i16_Address)
                {
                    Double DisplayTime;
                    // Stored on a non-negative code or -44; any other error keeps the previous
                    // value, which is 0 on a fresh object.
                    Int16 i16_Error = Functions.EB3000GetChannelDisplayTime(i16_Address, i16_ChannelNumber, out DisplayTime);
                    if (i16_Error >= 0 || i16_Error == -44)
                    {
                        this.o_Value = DisplayTime;
                    }
                    return i16_Error;
                }


                /// <summary>
                /// Name           : SetValueViaEasyBus
                /// Description    : Sets the Display Time via EASYBus
                /// Sub-Type       : Function
                /// Public
                /// </summary>
                /// <param name="i16_Address"></param>
                /// <returns></returns>
                public override Int16 SetValueViaEasyBus(Int16 i16_Address)
                {
                    // Sends 0 when no value is held or conversion to double fails; the library's
                    // code is returned unchanged.
                    double d_DisplayTime = 0;
                    if (this.o_Value != null)
                    {
                        try
                        {
                            d_DisplayTime = Convert.ToDouble(this.o_Value);
                        }
                        catch
                        {

                        }
                    }
                    return Functions.EB3000SetChannelDisplayTime(i16_Address, i16_ChannelNumber, ref d_DisplayTime);
                }
                #endregion



                #region "Properties"
                public double Value
                {
                    get
                    {
                        if (this.o_Value != null)
                        {
                            return Convert.ToDouble(this.o_Value);
                        }
                        else
                        {
                            return -9999;
                        }
                    }
                    set
                    {
                        this.o_Value = value;
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// A channel object that also carries a VirtualChannel_Header. The base constructor first
        /// sets the channel number on the four parameters, and the header's Channel field then
        /// receives the same number as UInt16.
        /// </summary>
        public class cl_EB3000VirtualChannels : cl_EB3000Channels
        {
            public EB3000_SpecialFunctions.VirtualChannel_Header vch_VirtualFunction;
            public cl_EB3000VirtualChannels(Int16 param_i16_ChannelNumber) : base(param_i16_ChannelNumber)
            {
                this.vch_VirtualFunction = new EB3000_SpecialFunctions.VirtualChannel_Header();
                this.vch_VirtualFunction.Channel = (UInt16)param_i16_ChannelNumber;
            }
        }
        /// <summary>
        /// Name           : EB3000Outputs
        /// Description    : Parameters for the EB3000-Outputs
        /// Public
        /// Initialize
        /// </summary>
        /// <returns></returns>
        public class cl_EB3000Outputs
        {
            #region "Declarations"


            /// <summary>
            /// Description        : TurnOnPoint
            /// </summary>
            public cl_EB3000OutputsTurnOnPoint TurnOnPoint = new cl_EB3000OutputsTurnOnPoint();

            /// <summary>
            /// Description        : TurnOffPoint
            /// </summary>
            public cl_EB3000OutputsTurnOffPoint TurnOffPoint = new cl_EB3000OutputsTurnOffPoint();

            /// <summary>
            /// Description        : Delay
            /// </summary>
            public cl_EB3000OutputsDelay Delay = new cl_EB3000OutputsDelay();

            /// <summary>
            /// Description        : Function
            /// </summary>
            public cl_EB3000OutputsFunction Function = new cl_EB3000OutputsFunction();

            /// <summary>
            /// Description        : Output number
            /// </summary>
            private Int16 i16_OutputNumber;
            /// <summary>
            /// Value returned by Number; always assigned together with i16_OutputNumber.
            /// </summary>
            private Int16 MyOutputNumber;

            /// <summary>
            /// Description        : Channel Number
            /// </summary>
            private static Int16 i16_ChannelNumber;
            /// <summary>
            /// i16_ChannelNumber is static, so it is shared by all output objects: every
            /// constructor resets it to 255 and every accepted Channel set overwrites it. Only
            /// i16_MyChannelNumber holds this output's own channel.
            /// </summary>
            private Int16 i16_MyChannelNumber;

            #endregion



            #region "Constructors"

            /// <summary>
            /// Name           : cl_EB3000Outputs
            /// Description    : Class constructor
            /// Private
            /// </summary>
            /// <returns></returns>
            public cl_EB3000Outputs(Int16 param_i16_OutputNumber)
            {
                // InitializeComponents replaces the four field-initialized parameter objects with
                // new ones and sets 255 defaults. The output number is then stored and pushed into
                // them, without a range check.
                InitializeComponents();
                i16_OutputNumber = param_i16_OutputNumber;
                MyOutputNumber = param_i16_OutputNumber;
                ApplyOutputNumber();
            }

            /// <summary>
            /// Each parameter object sends this number in its bus requests, so it must be applied
            /// after the objects are created and again whenever Number changes.
            /// </summary>
            private void ApplyOutputNumber()
            {
                this.TurnOnPoint.i16_OutputNumber = i16_OutputNumber;
                this.TurnOffPoint.i16_OutputNumber = i16_OutputNumber;
                this.Delay.i16_OutputNumber = i16_OutputNumber;
                this.Function.i16_OutputNumber = i16_OutputNumber;
            }


            /// <summary>
            /// Name           : InitializeComponents
            /// Description    : initialize the component inside
            /// Private
            /// </summary>
            /// <returns></returns>
            private void InitializeComponents()
            {
                this.TurnOnPoint = new cl_EB3000OutputsTurnOnPoint();
                this.TurnOffPoint = new cl_EB3000OutputsTurnOffPoint();
                this.Delay = new cl_EB3000OutputsDelay();
                this.Function = new cl_EB3000OutputsFunction();
                i16_ChannelNumber = 255;
                i16_MyChannelNumber = 255;
                i16_OutputNumber = 255;
            }

            #endregion



            #region "Properties"

            /// <summary>
            /// Name           : Number
            /// Description    : Gets or Sets the Output number 
            /// Public
            /// </summary>
            /// <returns></returns>
            public Int16 Number
            {
                get
                {
                    return this.MyOutputNumber;
                }
                set
                {
                    // Accepts 0 to 3 only; other values are ignored and the parameter objects keep
                    // their current number.
                    if (value >= 0 && value <= 3)
                    {
                        i16_OutputNumber = value;
                        MyOutputNumber = value;
                        ApplyOutputNumber();
                    }
                }
            }

            /// <summary>
            /// Name           : Channel
            /// Description    : Gets or Sets the ChannelNumber 
            /// Public
            /// </summary>
            /// <returns></returns>
            public Int16 Channel
            {
                get
                {
                    return this.i16_MyChannelNumber;
                }
                set
                {
                    // Accepts 0 to 22, or 255 for no channel; other values are ignored, so the
                    // previous channel stays.
                    if ((value >= 0 && value <= 22) || value == 255)
                    {
                        i16_ChannelNumber = value;
                        i16_MyChannelNumber = value;
                    }
                }
            }
            #endregion

            /// <summary>
            /// Name           : cl_EB3000OutputsTurnOnPoint
            /// Description    : read and write the TurnOnpoint of an output
            /// Public
            /// Initialize
            /// </summary>
            public class cl_EB3000OutputsTurnOnPoint : cl_Eigenschaft
            {
                /// <summary>
                /// Output number sent with each TurnOnPoint request; 255 until ApplyOutputNumber
                /// sets it.
                /// </summary>
                internal Int16 i16_OutputNumber = 255;
                /// <summary>
                /// Name           : cl_EB3000OutputsTurnOnPoint
                /// Description    : Class constructor
                /// Private
                /// </summary>
                /// <returns></returns>
                public cl_EB3000OutputsTurnOnPoint()
                {
                    InitializeComponents();

                }


                /// <summary>
                /// Name           : InitializeComponents
                /// Description    : initialize the component inside
                /// Private
                /// </summary>
                /// <returns></returns>
                private void InitializeComponents()
                {
                    // These select the bus function codes that the inherited Transmit calls below
                    // use for reading and for writing this parameter.
                    this.Lesefunktion = EBTransmitFunktion.au8_EB3000GetOutputTurnOnPoint;
                    this.Schreibfunktion = EBTransmitFunktion.au8_EB3000SetOutputTurnOnPoint;
                }

                #region "Functions"

                /// <summary>
                /// Name           : GetValueViaEasyBus
                /// Description    : Gets the TurnOn value of the Output via EASYBus
                /// Sub-Type       : Function
                /// Public
                /// </summary>
                /// <param name="i16_Address"></param>
                /// <returns></returns>
                public override Int16 GetValueViaEasyBus(Int16 i16_Address)
                {
                    // A read goes out when the parameter is known readable or has never been read.
                    // IsRead becomes true after the first attempt, so once IsReadable is false
                    // every later call returns -38 without bus traffic.
                    if (this.IsReadable == true || this.IsRead == false)
                    {
                        // The output number goes out in Integer; the device answers with the value
                        // in Float and its decimal point position in Integer.
                        this.Integer = i16_OutputNumber;
                        this.Error = Functions.Transmit(i16_Address, this.Lesefunktion, ref this.Priority, ref this.Float, ref this.Integer);
                        this.IsRead = true;
                        if (this.Error >= 0)
                        {
                            this.IsReadable = true;
                            this.EASYBusDecimalPointPosition = (Int16)this.Integer;
                            this.o_Value = this.Float;
                            // A parameter never written gets the value just read written straight
                            // back; that write sets IsWritten and settles IsWriteable from its
                            // result.
                            if (this.IsWritten == false)
                                SetValueViaEasyBus(i16_Address);
                        }
                        else
                        {
                            this.WasReadSuccessfully = false;
                            // -38 marks the parameter as unsupported: reading and writing are
                            // switched off and IsWritten is set, so no write-back is attempted
                            // later. Other errors only clear WasReadSuccessfully and leave
                            // IsReadable as it was.
                            if (this.Error == -38)
                            {
                                this.IsReadable = false;
                                this.IsWritten = true;
                                this.IsWriteable = false;
                            }
                        }
                        return this.Error;
                    }
                    else
                    {
                        this.Error = -38;
                        return this.Error;
                    }

                }

                /// <summary>
                /// Name           : SetValueViaEasyBus
                /// Description    : Sets the TurnOnPoint Value of the Output via EASYBus
                /// Sub-Type       : Function
                /// Public
                /// </summary>
                /// <param name="i16_Address"></param>
                /// <returns></returns>
                public override Int16 SetValueViaEasyBus(Int16 i16_Address)
                {
                    // A write goes out when the parameter is known writeable or has never been
                    // written; otherwise -38 is returned at once.
                    if (this.IsWriteable == true || this.IsWritten == false)
                    {
                        this.Priority = 0;
                        // Value is -9999 when nothing was read or set, and that number is sent as
                        // it stands.
                        this.Float = this.Value;
                        this.Integer = i16_OutputNumber;
                        this.Error = Functions.Transmit(i16_Address, this.Schreibfunktion, ref this.Priority, ref this.Float, ref this.Integer);
                        this.IsWritten = true;
                        this.IsRead = true;
                        if (this.Error >= 0)
                        {
                            this.IsWriteable = true;
                        }
                        else
                        {
                            if (this.Error == -38)
                            {
                                this.IsWriteable = false;
                            }
                            else
                            {
                                // On -44 the float returned through ref is taken as the new local
                                // value.
                                if (this.Error == -44)
                                    this.Value = this.Float;
                            }
                        }
                        return this.Error;
                    }
                    else
                    {
                        this.Error = -38;
                        return this.Error;
                    }

                }
                #endregion



                #region "Properties"
                public double Value
                {
                    get
                    {
                        if (this.o_Value != null)
                        {
                            return Convert.ToDouble(this.o_Value);
                        }
                        else
                        {
                            // -9999 when nothing has been read or set yet; this is also what a
                            // write sends in that state.
                            return -9999;
                        }
                    }
                    set
                    {
                        this.o_Value = value;
                    }
                }
                #endregion
            }

            /// <summary>
            /// Name           : cl_EB3000OutputsTurnOffPoint
            /// Description    : read and write the TurnOffpoint of an output
            /// Public
            /// Initialize
            /// </summary>
            public class cl_EB3000OutputsTurnOffPoint : cl_Eigenschaft
            {
                /// <summary>
                /// Output number sent with each TurnOffPoint request; 255 until ApplyOutputNumber
                /// sets it.
                /// </summary>
                internal Int16 i16_OutputNumber = 255;
                /// <summary>
                /// Name           : cl_EB3000OutputsTurnOffPoint
                /// Description    : Class constructor
                /// Private
                /// </summary>
                /// <returns></returns>
                public cl_EB3000OutputsTurnOffPoint()
                {
                    InitializeComponents();

                }


                /// <summary>
                /// Name           : InitializeComponents
                /// Description    : initialize the component inside
                /// Private
                /// </summary>
                /// <returns></returns>
                private void InitializeComponents()
                {
                    this.Lesefunktion = EBTransmitFunktion.au8_EB3000GetOutputTurnOffPoint;
                    this.Schreibfunktion = EBTransmitFunktion.au8_EB3000SetOutputTurnOffPoint;
                }

                #region "Functions"

                /// <summary>
                /// Name           : GetValueViaEasyBus
                /// Description    : Gets the TurnOffvalue of the Output via EASYBus
                /// Sub-Type       : Function
                /// Public
                /// </summary>
                /// <param name="i16_Address"></param>
                /// <returns></returns>
                public override Int16 GetValueViaEasyBus(Int16 i16_Address)
                {
                    // Same guard and flag handling as TurnOnPoint, using the TurnOffPoint function
                    // codes: once -38 comes back, later reads return -38 without bus traffic.
                    if (this.IsReadable == true || this.IsRead == false)
                    {
                        this.Integer = i16_OutputNumber;
                        this.Error = Functions.Transmit(i16_Address, Lesefunktion, ref Priority, ref Float, ref Integer);
                        this.IsRead = true;
                        if (this.Error >= 0)
                        {
                            this.IsReadable = true;
                            // The returned Integer is kept as the decimal point position and Float
                            // becomes the value; a parameter never written is written back at
                            // once.
                            this.EASYBusDecimalPointPosition = (Int16)this.Integer;
                            this.o_Value = this.Float;
                            if (this.IsWritten == false)
                                SetValueViaEasyBus(i16_Address);
                        }
                        else
                        {
                            this.WasReadSuccessfully = false;
                            if (this.Error == -38)
                            {
                                this.IsReadable = false;
                                this.IsWritten = true;
                                this.IsWriteable = false;
                            }
                        }
                        return this.Error;
                    }
                    else
                    {
                        this.Error = -38;
                        return this.Error;
                    }

                }

                /// <summary>
                /// Name           : SetValueViaEasyBus
                /// Description    : Sets the TurnOffPoint Value of the Output via EASYBus
                /// Sub-Type       : Function
                /// Public
                /// </summary>
                /// <param name="i16_Address"></param>
                /// <returns></returns>
                public override Int16 SetValueViaEasyBus(Int16 i16_Address)
                {
                    if (this.IsWriteable == true || this.IsWritten == false)
                    {
                        this.Priority = 0;
                        // Sends Value, -9999 if nothing was read or set, with the output number in
                        // Integer; on -44 the float returned through ref becomes the local value.
                        this.Float = this.Value;
                        this.Integer = i16_OutputNumber;
                        this.Error = Functions.Transmit(i16_Address, this.Schreibfunktion, ref this.Priority, ref this.Float, ref this.Integer);
                        this.IsWritten = true;
                        this.IsRead = true;
                        if (this.Error >= 0)
                        {
                            this.IsWriteable = true;
                        }
                        else
                        {
                            if (this.Error == -38)
                            {
                                this.IsWriteable = false;
                            }
                            else
                            {
                                if (this.Error == -44)
                                    this.Value = this.Float;
                            }
                        }
                        return this.Error;
                    }
                    else
                    {
                        this.Error = -38;
                        return this.Error;
                    }

                }
                #endregion



                #region "Properties"
                public double Value
                {
                    get
                    {
                        if (this.o_Value != null)
                        {
                            return Convert.ToDouble(this.o_Value);
                        }
                        else
                        {
                            return -9999;
                        }
                    }
                    set
                    {
                        this.o_Value = value;
                    }
                }
                #endregion
            }

            /// <summary>
            /// Name           : cl_EB3000OutputsDelay
            /// Description    : read and write the Delay of an output
            /// Public
            /// Initialize
            /// </summary>
            public class cl_EB3000OutputsDelay : cl_Eigenschaft
            {
                /// <summary>
                /// Output number sent with each Delay request; 255 until ApplyOutputNumber sets it.
                /// </summary>
                internal Int16 i16_OutputNumber = 255;
                /// <summary>
                /// Name           : cl_EB3000OutputsDelay
                /// Description    : Class constructor
                /// Private
                /// </summary>
                /// <returns></returns>
                public cl_EB3000OutputsDelay()
                {
                    InitializeComponents();
                }


                /// <summary>
                /// Name           : InitializeComponents
                /// Description    : initialize the component inside
                /// Private
                /// </summary>
                /// <returns></returns>
                private void InitializeComponents()
                {
                    // The delay is read and written with the DialTime function codes.
                    this.Lesefunktion = EBTransmitFunktion.au8_EB3000GetOutputDialTime;
                    this.Schreibfunktion = EBTransmitFunktion.au8_EB3000SetOutputDialTime;
                }

                #region "Functions"

                /// <summary>
                /// Name           : GetValueViaEasyBus
                /// Description    : Gets the delay value of the Output via EASYBus
                /// Sub-Type       : Function
                /// Public
                /// </summary>
                /// <param name="i16_Address"></param>
                /// <returns></returns>
                public override Int16 GetValueViaEasyBus(Int16 i16_Address)
                {
                    if (this.IsReadable == true || this.IsRead == false)
                    {
                        this.Integer = i16_OutputNumber;
                        this.Error = Functions.Transmit(i16_Address, this.Lesefunktion, ref this.Priority, ref this.Float, ref this.Integer);
                        this.IsRead = true;
                        if (this.Error >= 0)
                        {
                            this.IsReadable = true;
                            // Unlike the two point classes, Integer is not stored as a decimal
                            // point position; only Float becomes the value before the possible
                            // write-back.
                            this.o_Value = this.Float;
                            if (this.IsWritten == false)
                                SetValueViaEasyBus(i16_Address);
                        }
                        else
                        {
                            this.WasReadSuccessfully = false;
                            if (this.Error == -38)
                            {
                                this.IsReadable = false;
                                this.IsWritten = true;
                                this.IsWriteable = false;
                            }
                        }
                        return this.Error;
                    }
                    else
                    {
                        this.Error = -38;
                        return this.Error;
                    }

                }

                /// <summary>
                /// Name           : SetValueViaEasyBus
                /// Description    : Sets the delay value of the Output via EASYBus
                /// Sub-Type       : Function
                /// Public
                /// </summary>
                /// <param name="i16_Address"></param>
                /// <returns></returns>
                public override Int16 SetValueViaEasyBus(Int16 i16_Address)
                {
                    if (this.IsWriteable == true || this.IsWritten == false)
                    {
                        this.Priority = 0;
                        // Sends Value, -9999 if unset, with the output number in Integer; -38
                        // switches writing off and -44 adopts the float returned through ref.
                        this.Float = this.Value;
                        this.Integer = i16_OutputNumber;
                        this.Error = Functions.Transmit(i16_Address, this.Schreibfunktion, ref this.Priority, ref this.Float, ref this.Integer);
                        this.IsWritten = true;
                        this.IsRead = true;
                        if (this.Error >= 0)
                        {
                            this.IsWriteable = true;
                        }
                        else
                        {
                            if (this.Error == -38)
                            {
                                this.IsWriteable = false;
                            }
                            else
                            {
                                if (this.Error == -44)
                                    this.Value = this.Float;
                            }
                        }
                        return this.Error;
                    }
                    else
                    {
                        this.Error = -38;
                        return this.Error;
                    }

                }
                #endregion



                #region "Properties"
                public double Value
                {
                    get
                    {
                        if (this.o_Value != null)
                        {
                            return Convert.ToDouble(this.o_Value);
                        }
                        else
                        {
                            return -9999;
                        }
                    }
                    set
                    {
                        this.o_Value = value;
                    }
                }
                #endregion
            }

            /// <summary>
            /// Name           : cl_EB3000OutputsFunction
            /// Description    : read and write the Function of an output
            /// Public
            /// Initialize
            /// </summary>
            public class cl_EB3000OutputsFunction : cl_Eigenschaft
            {
                /// <summary>
                /// Output number sent with each Function request; 255 until ApplyOutputNumber sets
                /// it.
                /// </summary>
                internal Int16 i16_OutputNumber = 255;
                /// <summary>
                /// Name           : cl_EB3000OutputsFunction
                /// Description    : Class constructor
                /// Private
                /// </summary>
                /// <returns></returns>
                public cl_EB3000OutputsFunction()
                {
                    InitializeComponents();
                }


                /// <summary>
                /// Name           : InitializeComponents
                /// Description    : initialize the component inside
                /// Private
                /// </summary>
                /// <returns></returns>
                private void InitializeComponents()
                {
                    // Read and write function codes for the output's function setting.
                    this.Lesefunktion = EBTransmitFunktion.au8_EB3000GetOutputFunction;
                    this.Schreibfunktion = EBTransmitFunktion.au8_EB3000SetOutputFunction;
                }


                #region "Functions"

                /// <summary>
                /// Name           : GetValueViaEasyBus
                /// Description    : Gets the function value of the Output via EASYBus
                /// Sub-Type       : Function
                /// Public
                /// </summary>
                /// <param name="i16_Address"></param>
                /// <returns></returns>
                public override Int16 GetValueViaEasyBus(Int16 i16_Address)
                {
                    if (this.IsReadable == true || this.IsRead == false)
                    {
                        // The arguments swap roles here: the output number goes out in Float and
                        // the function code comes back in Integer.
                        this.Float = i16_OutputNumber;
                        this.Error = Functions.Transmit(i16_Address, Lesefunktion, ref Priority, ref Float, ref Integer);
                        this.IsRead = true;
                        if (this.Error >= 0)
                        {
                            this.WasReadSuccessfully = false;
                            this.IsReadable = true;
                            // The function code is stored through Value, so it is held as a double
                            // even though the device sent an integer.
                            this.Value = this.Integer;
                            if (this.IsWritten == false)
                                SetValueViaEasyBus(i16_Address);
                        }
                        else
                        {
                            if (this.Error == -38)
                            {
                                this.IsReadable = false;
                                this.IsWritten = true;
                                this.IsWriteable = false;
                            }
                        }
                        return this.Error;
                    }
                    else
                    {
                        this.Error = -38;
                        return this.Error;
                    }

                }

                /// <summary>
                /// Name           : SetValueViaEasyBus
                /// Description    : Sets the FunctoinValue of the Output via EASYBus
                /// Sub-Type       : Function
                /// Public
                /// </summary>
                /// <param name="i16_Address"></param>
                /// <returns></returns>
                public override Int16 SetValueViaEasyBus(Int16 i16_Address)
                {
                    if (this.IsWriteable == true || this.IsWritten == false)
                    {
                        this.Priority = 0;
                        this.Float = i16_OutputNumber;
                        // The cast truncates toward zero, so a held 2.7 is sent as 2; an unset
                        // Value sends -9999.
                        this.Integer = (Int16)this.Value;
                        this.Error = Functions.Transmit(i16_Address, this.Schreibfunktion, ref this.Priority, ref this.Float, ref this.Integer);
                        this.IsWritten = true;
                        this.IsRead = true;
                        if (this.Error >= 0)
                        {
                            this.IsWriteable = true;
                        }
                        else
                        {
                            if (this.Error == -38)
                            {
                                this.IsWriteable = false;
                            }
                            else
                            {
                                if (this.Error == -44)
                                    this.Value = this.Integer;
                            }
                        }
                        return this.Error;
                    }
                    else
                    {
                        this.Error = -38;
                        return this.Error;
                    }

                }
                #endregion



                #region "Properties"
                public double Value
                {
                    get
                    {
                        if (this.o_Value != null)
                        {
                            return Convert.ToDouble(this.o_Value);
                        }
                        else
                        {
                            // -9999 when nothing has been read or set yet.
                            return -9999;
                        }
                    }
                    set
                    {
                        this.o_Value = value;
                    }
                }
                #endregion
            }
        }
        #endregion
    }
}
