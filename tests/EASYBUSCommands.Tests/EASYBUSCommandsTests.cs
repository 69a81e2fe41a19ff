/*
 * Checks values of the EASYBUSCommands library that other code depends on: the numbers of shared
 * enums and constants, the names of the first five Sprache values, and how error texts are looked
 * up. The error-text test first clears the static SystemInformation.XML_Path, so every text comes
 * from the built-in table. It then writes a temporary HauptMenü.XML and points XML_Path at its
 * folder: a language the file has a label for gets that label, and a language it lacks still gets
 * its table text.
 */
using System;
using System.IO;
using EASYBUSCommands;
using Xunit;

public class EASYBUSCommandsTests
{
    [Fact]
    public void SharedValuesMatchTheLiteralsOfTheCallers()
    {
        // Form1.cs:360 and EASYBUS_XML_Writer compare OK / RESULT_OK / NoError with each other
        Assert.True(Programmfehler.OK == Programmfehler.RESULT_OK && Programmfehler.RESULT_OK == Programmfehler.NoError);
        Assert.Equal(-23, (short)Programmfehler.Datenuebertragungsfehler);
        Assert.Equal(254, (short)EBTransmitFunktion.EB_Version_US);
        Assert.Equal(new short[] { 208, 160, 212, 213, 241, 256 }, Array.ConvertAll(new[] { EBTransmitFunktion.EB_208, EBTransmitFunktion.EB_160_A4_ControlLogicalInterface,
            EBTransmitFunktion.EB_ReadOutputControlAddress, EBTransmitFunktion.EB_Change_Output_Control_Line,
            EBTransmitFunktion.EB_Set_Supervised_Module_To_High_Address, EBTransmitFunktion.WatchDogTime }, f => (short)f));
        // SetModuleName must stay exactly 80 above GetModuleName.
        Assert.Equal((short)EBCommandsValues.GetModuleName + 80, (short)EBCommandsValues.SetModuleName);
        Assert.Equal(new[] { 1, 6, 1 }, new[] { (int)Pegelwandler.EASYBUSKonverterTP, (int)Pegelwandler.EASYBUSKonverterPC, EasyBusConverter.EB3000 });
        Assert.Equal(69632, GerätespezifischeCodes.EB3000.ADR_SetzeAdresseKanal1);
        Assert.Equal(77824, GerätespezifischeCodes.EB3000.ADR_SetzeSchaltausgangKanal1);
    }

    [Fact]
    public void LanguagesZeroToFourAreTheLabelLanguages()
    {
        string[] l_str = new string[5];
        // Casting 0 to 4 to Sprache and calling ToString gives the language element names that
        // label files use as child names, so renaming a member breaks every lookup in that
        // language.
        for (short i16 = 0; i16 < 5; i16++) l_str[i16] = ((Sprache)i16).ToString();
        Assert.Equal(new[] { "Deutsch", "English", "Français", "Spanish", "Czech" }, l_str);
    }

    [Fact]
    public void ErrorTextsComeFromLabelFileElseFromTable()
    {
        // With no path no label file is read; the device number is appended when it is not 0, as
        // with 5 in the -44 case but not with 0 in the -38 case.
        SystemInformation.XML_Path = null;
        Assert.Equal("Funktion wird nicht unterstützt", EasyBusFehlerMeldungen.GetEasybusFehlermeldung(-38, 0, Sprache.Deutsch));
        Assert.Equal("Value out of range (device: 5)", EasyBusFehlerMeldungen.GetEasybusFehlermeldung(-44, 5, Sprache.English));
        Assert.Equal("Unknown error -999", EasyBusFehlerMeldungen.GetEasybusFehlermeldung(-999, 0, Sprache.English));
        SystemInformation.SystemLanguage = Sprache.English;
        // SP_NoValue is passed as the language; the English text expected here follows the
        // SystemLanguage set just above.
        Assert.Equal("The delay time must not be negative", EasyBusFehlerMeldungen.GetProgrammFehlermeldungsText(-232, Sprache.SP_NoValue, Hersteller.HE_NoValue));

        // A GUID in the folder name keeps parallel or repeated runs from sharing a label file.
        string l_str_Dir = Path.Combine(Path.GetTempPath(), "eb008" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(l_str_Dir);
        File.WriteAllText(Path.Combine(l_str_Dir, "HauptMenü.XML"), "<HAUPTMENUE><Datenuebertragungsfehler><Czech>Bez odpovědi</Czech></Datenuebertragungsfehler></HAUPTMENUE>");
        SystemInformation.XML_Path = l_str_Dir + "\\";  // Form1.cs:209 appends a backslash
        try
        {
            // -23 is Datenuebertragungsfehler, asserted above, and that name is the element key in
            // the file.
            Assert.Equal("Bez odpovědi", EasyBusFehlerMeldungen.GetEasybusFehlermeldung(-23, 0, Sprache.Czech));
            Assert.Equal("Sin respuesta (error de transmisión)", EasyBusFehlerMeldungen.GetEasybusFehlermeldung(-23, 0, Sprache.Spanish));
        }
        finally
        {
            // XML_Path is static, so it is cleared even after a failed assert, and other tests
            // still see no label file.
            SystemInformation.XML_Path = null;
            Directory.Delete(l_str_Dir, true);
        }
    }
}
