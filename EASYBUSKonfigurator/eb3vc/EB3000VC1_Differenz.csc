Function;1
Description;Difference of two channels
Parameter;ScaledParameter08Bit;1
Parameter;ScaledParameter08Bit;2
