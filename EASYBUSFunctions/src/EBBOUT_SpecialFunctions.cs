using System;
using EASYBUSCommands;

namespace EASYBUSFunctions
{
    /// <summary>
    /// Settings word of an EBB-OUT relay module: bit 0 = switching module (else alarm module),
    /// bit 1 = relays inverted.
    /// </summary>
    public static class EBBOUT_SpecialFunctions
    {
        public static short GetModuleSettings(out int param_i32_Settings, short param_i16_Address)
        {
            short l_i16_Priority = 0;
            double l_dbl_Float = 0;
            int l_i32_Integer = 0;
            short l_i16_Result = Functions.Transmit(param_i16_Address, EBTransmitFunktion.EBBOUT_SETTINGS_READ, ref l_i16_Priority, ref l_dbl_Float, ref l_i32_Integer);
            param_i32_Settings = l_i16_Result >= 0 ? l_i32_Integer : 0;
            return l_i16_Result;
        }

        /// <summary>
        /// Writes the settings word; on -44 param_i32_Settings holds what the module kept.
        /// </summary>
        public static short SetModuleSettings(ref int param_i32_Settings, short param_i16_Address)
        {
            short l_i16_Priority = 0;
            double l_dbl_Float = 0;
            return Functions.Transmit(param_i16_Address, EBTransmitFunktion.EBBOUT_SETTINGS_WRITE, ref l_i16_Priority, ref l_dbl_Float, ref param_i32_Settings);
        }
    }
}
