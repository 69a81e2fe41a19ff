/*
 * Reads and writes a device's name over EasyBUS through Functions.GetDeviceDesignator and
 * Functions.SetDeviceDesignator, keeping the text in the inherited o_Value. A read that succeeds
 * while IsWritten is false immediately writes the same name back, so the first read also performs
 * the first write. The flags IsRead, IsReadable, IsWritten and IsWriteable decide whether a call
 * reaches the bus or just returns -38.
 */
using System;
using System.Windows.Forms;

using EASYBUSFunctions;
using EASYBUSCommands;

namespace EASYBUSModule
{
    public class cl_ModuleName : cl_Eigenschaft
    {
        public cl_ModuleName()
        {
            InitializeComponents();
        }

        void InitializeComponents()
        {
            Lesefunktion    = (EBTransmitFunktion)EBCommandsValues.GetModuleName;            // 23;
            Schreibfunktion = (EBTransmitFunktion)EBCommandsValues.SetModuleName;            //103;
            o_Value = "";
        }

        public override short GetValueViaEasyBus(short i16_Address)
        {
            // While IsRead is false the bus is queried even if IsReadable is false; once a read
            // has happened, further reads need IsReadable.
            if ((IsReadable == true) || (IsRead == false))
            {
                String s_Name;
                Error = Functions.GetDeviceDesignator(i16_Address, out s_Name);
                IsRead = true;

                if (Error >= 0)
                {
                    IsReadable = true;
                    Value = s_Name;
                    if (IsWritten == false)
                    {
                        SetValueViaEasyBus(i16_Address);
                        // The write-back's own result is discarded, so a successful read reports 0
                        // even if that write failed.
                        Error = 0;
                    }
                }
                else if (Error == -38)
                {
                    IsReadable = false;
                    // With IsWriteable false and IsWritten true, SetValueViaEasyBus returns -38
                    // without touching the bus.
                    IsWritten = true;
                    IsWriteable = false;
                }

                return Error;
            }
            else
            {
                Error = -38;
                return Error;
            }
        }

        public override short SetValueViaEasyBus(short i16_Address)
        {
            if ((IsWriteable == true) || (IsWritten == false))
            {
                String s_Name = Value;
                Error = Functions.SetDeviceDesignator(i16_Address, ref s_Name);
                IsWritten = true;
                // IsRead is set as well, so a following GetValueViaEasyBus only queries the bus if
                // IsReadable is true.
                IsRead = true;

                if (Error >= 0)
                {
                    IsWriteable = true;
                }
                else if (Error == -38)
                {
                    IsWriteable = false;
                }
                else if (Error == -44)
                {
                    // On -44 the name handed back through the ref argument replaces Value.
                    Value = s_Name;
                }

                return Error;
            }
            else
            {
                Error = -38;
                return Error;
            }
        }

        public String Value
        {
            get
            {
                if (o_Value != null)
                {
                    return System.Convert.ToString(o_Value);
                }
                else
                {
                    return "";
                }
            }
            set
            {
                o_Value = value;
            }
        }
    }
}
