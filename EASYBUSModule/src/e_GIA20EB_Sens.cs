namespace EASYBUSModule
{
    public enum e_GIA20EB_Sens : short
    {
        /// <summary>
        /// The high byte of each sensor code equals the e_GIA20EB_Input value of its group. For
        /// example, 0x0C01 falls under Resistor (12) and 0x0300 under TemperatureThermocouple (3).
        /// </summary>
        Normsignal_Spannung_0_10V		= 0x0000,	//	EASY DIWA			 0-10 V
        Normsignal_Spannung_0_2V		= 0x0001,	//						 0-2 V
        Normsignal_Spannung_0_1V		= 0x0002,	//						 0-1 V
        Normsignal_Spannung_0_50mV		= 0x0003,	//						 0-50 mV
		
        Normsignal_Strom_4_20mA			= 0x0100,	//	EASY DIWA			 4-20 mA
        Normsignal_Strom_0_20mA			= 0x0101,	//	EASY DIWA			 0-20 mA
		
        Widerstand_20_390_OHM			= 0x0C01,	//	EASY DIWA			 20-390 OHM	
        Widerstand_0_3900_OHM			= 0x0C02,	//	EASY DIWA			 0-3900 OHM

        /// <summary>
        /// The low byte only tells apart variants within a group, so HighRes sorts below or above
        /// the plain entry depending on the sensor.
        /// </summary>
        Pt100_HighRes					= 0x0200, 	//	EASY DIWA			 4-wire highres
        Pt100							= 0x0201, 	//	EASY DIWA			 4-wire
        Pt1000							= 0x0202, 	//						 4-wire
        Pt1000_HighRes					= 0x0203, 	//	EASY DIWA			 4-wire highres
			
        TypeK							= 0x0300, 	//	EASY DIWA			 Thermocouple
        TypeS							= 0x0301, 	//						 Thermocouple
        TypeN							= 0x0302, 	//						 Thermocouple
        TypeJ							= 0x0303, 	//	EASY DIWA			 Thermocouple
        TypeT							= 0x0304, 	//						 Thermocouple

        SerialInterface					= 0x0800,	//	EASY DIWA			 Serial Interface

	    /// <summary>
	    /// For frequency codes, the second hex digit sets the range: 0x40 is 10 Hz, 0x41 is 100 Hz,
	    /// 0x42 is 1 kHz and 0x43 is 10 kHz. The last digit selects TTL (0), NPN (1) or PNP (2).
	    /// </summary>
	    Frequenz_0_10kHz_TTL			= 0x0430,   //	EASY DIWA		
        Frequenz_0_10kHz_NPN            = 0x0431,   //	EASY DIWA		
        Frequenz_0_10kHz_PNP            = 0x0432,   //	EASY DIWA			
        	
        Frequenz_0_1kHz_TTL             = 0x0420,   //	EASY DIWA		
        Frequenz_0_1kHz_NPN             = 0x0421,   //	EASY DIWA			
        Frequenz_0_1kHz_PNP             = 0x0422,   //	EASY DIWA			
        	
        Frequenz_0_100Hz_TTL            = 0x0410,   //	EASY DIWA			
        Frequenz_0_100Hz_NPN            = 0x0411,   //	EASY DIWA			
        Frequenz_0_100Hz_PNP            = 0x0412,   //	EASY DIWA			
        	
        Frequenz_0_10Hz_TTL             = 0x0400,   //	EASY DIWA		
        Frequenz_0_10Hz_NPN             = 0x0401,   //	EASY DIWA			
        Frequenz_0_10Hz_PNP             = 0x0402,   //	EASY DIWA			
        	
        Rotation_TTL					= 0x0500,   //	EASY DIWA			
        Rotation_NPN                    = 0x0501,   //	EASY DIWA			
        Rotation_PNP                    = 0x0502,   //	EASY DIWA			

        /// <summary>
        /// These three sit at 0x005x, under no input group, and carry only the TTL/NPN/PNP suffix.
        /// </summary>
        TTL                             = 0x0050,	//	EASY DIWA	
        NPN                             = 0x0051,	//	EASY DIWA			
        PNP				         		= 0x0052,	//	EASY DIWA			
        	
	    /// <summary>
	    /// The same TTL/NPN/PNP suffix applies to counters: 0x06 counts up and 0x07 counts down.
	    /// </summary>
	    Counter_Upwards_TTL             = 0x0600,   //	EASY DIWA			
	    Counter_Upwards_NPN             = 0x0601,   //	EASY DIWA			
	    Counter_Upwards_PNP             = 0x0602,   //	EASY DIWA			
	    	
	    Counter_Downwards_TTL           = 0x0700,   //	EASY DIWA			
	    Counter_Downwards_NPN           = 0x0701,   //	EASY DIWA			
        Counter_Downwards_PNP           = 0x0702,   //	EASY DIWA			
    };
}
