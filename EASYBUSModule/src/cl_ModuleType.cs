/*
 * Reads a device's type name over EasyBUS in two steps: Functions.GetIDNumber turns the bus
 * address into an ID, then Functions.GetType looks the name up by that ID. The property is
 * read-only, so writing always returns -38 and nothing is sent.
 */
using System;
using System.Windows.Forms;

using EASYBUSFunctions;
using EASYBUSCommands;

namespace EASYBUSModule
{
    public class cl_ModuleType : cl_Eigenschaft
    {
        public cl_ModuleType()
        {
            InitializeComponents();
        }

        void InitializeComponents()
        {
            IsRead = false;
            IsReadable = true;
            IsWriteable = false;
            // IsWritten true and IsWriteable false keep the read path from ever triggering the
            // write-back.
            IsWritten = true;
            o_Value = "";
        }

        public override short GetValueViaEasyBus(short i16_Address)
        {
            if ((IsReadable == true) || (IsRead == false))
            {
                String s_Name;

                int i16_ID = Functions.GetIDNumber(i16_Address);
                // A negative ID is returned as the error and IsRead stays unchanged, so the next
                // call tries again.
                if (i16_ID >= 0)
                {
                    // GetType is given the ID from the first step, not the bus address.
                    Error = Functions.GetType(i16_ID, out s_Name);
                    IsRead = true;

                    if (Error >= 0)
                    {
                        IsReadable = true;
                        Value = s_Name;
                        if (IsWritten == false)
                        {
                            SetValueViaEasyBus(i16_Address);
                        }
                    }
                    else if (Error == -38)
                    {
                        IsReadable = false;
                        IsWritten = true;
                        IsWriteable = false;
                    }
                    return Error;
                }
                else
                {
                    Error = (short)i16_ID;
                    return Error;
                }

                
            }
            else
            {
                Error = -38;
                return Error;
            }
        }

        public override short SetValueViaEasyBus(short i16_Address)
        {
            // Always rejects writes with -38, without accessing the bus.
            Error = -38;
            return Error;
        }
       

        public String Value
        {
            get
            {
                // A null o_Value gives an empty string.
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
