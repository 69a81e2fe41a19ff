/*
 * Holds the name, type, device, address, index and ID of one selected item behind plain get/set
 * properties. No property validates its input or depends on another.
 */
using System;

using EasyBusElemente;


namespace EasybusKonfigurator
{
	public class cl_SelectedItem
	{
        private String str_Name;
        private String str_Type;
        private String str_Device;
        private short i16_Address;
        private short i16_Index;
        private Int32 i32_IDNummer;

        /// <summary>
        /// Starts each string empty and each number at -1, so -1 marks a number a caller has not
        /// set yet, unless a caller writes -1 itself.
        /// </summary>
        public cl_SelectedItem()
		{
            this.str_Name = "";
            this.str_Type = "";
            this.str_Device = "";
            this.i16_Address = -1;
            this.i16_Index = -1;
            this.i32_IDNummer= -1;
		}

        public String ItemName
        {
            get
            {
                return str_Name;
            }
            set
            {
                str_Name = value;
            }
        }

        public String Device
        {
            get
            {
                return str_Device;
            }
            set
            {
                str_Device = value;
            }
        }

        public String ItemType
        {
            get
            {
                return str_Type;
            }
            set
            {
                 str_Type = value;
            }
        }

        /// <summary>
        /// Int16 and the short field are the same type, so values pass through unchanged; any
        /// short, negative ones included, is accepted.
        /// </summary>
        public Int16 ItemAddress
        {
            get
            {
                return i16_Address;
            }
            set
            {
                i16_Address = value;
            }
        }

        public Int16 ItemIndex
        {
            get
            {
                return i16_Index;
            }
            set
            {
                i16_Index = value;
            }
        }

        /// <summary>
        /// Stores any Int32 without a check, including -1, which reads the same as the unset
        /// starting value.
        /// </summary>
        public Int32 ItemID
        {
            get
            {
                return i32_IDNummer;
            }
            set
            {
                i32_IDNummer = value;
            }
        }
	}
}
