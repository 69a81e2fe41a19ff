/*
 * Reads a device's version number over EasyBUS with a generic Functions.Transmit call and exposes
 * it as a double. Transmit fills the inherited Priority, Float and Integer fields by reference,
 * and only Float is kept as the value. Writing is not supported and always returns -38.
 */
using System;
using System.Windows.Forms;

using EASYBUSFunctions;
using EASYBUSCommands;

namespace EASYBUSModule
{
    public class cl_ModuleVersion : cl_Eigenschaft
    {
        public cl_ModuleVersion()
        {
            InitializeComponents();
        }

        void InitializeComponents()
        {
            Lesefunktion = EBTransmitFunktion.EB_Version_US;
            IsWriteable = false;
            // Marking the value as already written and not writeable keeps GetValueViaEasyBus from
            // calling the write-back.
            IsWritten = true;
            o_Value = 0;
        }

        public override short GetValueViaEasyBus(short i16_Address)
        {
            if ((IsReadable == true) || (IsRead == false))
            {
                Error = Functions.Transmit(i16_Address, Lesefunktion, ref Priority, ref Float, ref Integer);
                IsRead = true;

                if (Error >= 0)
                {
                    IsReadable = true;
                    // Only the floating-point result of Transmit becomes the version; Integer is
                    // not used here.
                    Value = Float;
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
                Error = -38;
                return Error;
            }
        }

        public override short SetValueViaEasyBus(short i16_Address)
        {
            Error = -38;
            return Error;
        }

        public double Value
        {
            get
            {
                if (o_Value != null)
                {
                    return System.Convert.ToDouble(o_Value);
                }
                else
                {
                    // -9999 is returned when no value is held; the constructor starts o_Value at
                    // 0, so an unread version reads as 0.
                    return -9999;
                }
            }
            set
            {
                o_Value = value;
            }
        }
    }
}
