/*
 * Runs an address change for one bus device on a BackgroundWorker thread. StartProcessInBackground
 * stores the port index, device ID, old and new address and the bus structure in fields, then
 * starts the worker, whose DoWork handler reads those fields. DoWork first decides whether the ID
 * belongs to a known module or a known node. When the new address is already taken, it swaps the
 * two devices by parking both at 251 before writing their final addresses. For modules it also
 * re-points EB3000 display channels that showed either address, and it updates the cached
 * structure only after a bus write succeeds.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Reflection;
using ErrorLogging;
using EASYBUSFunctions;
using EASYBUSModule;

namespace EasybusKonfigurator
{
    public partial class Form1
    {
        public partial class ChangeAddressInBackground
        {
            /// <summary>
            /// Reads only the fields set by StartProcessInBackground. Each branch that talks to the
            /// bus opens the COM port itself and closes it again. Confirmation dialogs are shown
            /// from this worker thread. Any answer other than Yes skips that branch's bus writes,
            /// leaves b_ChangedAddress false and so also skips the final transformer check.
            /// </summary>
            private void DoWork(object sender, DoWorkEventArgs e)
            {
                // Start value of the result. It is what e.Result receives when no bus call
                // overwrites it, for example when the new address is negative or the ID is neither
                // a module nor a node.
                short i32Return = -67;

                try
                {
                    Boolean b_ChangedAddress = false;
                    // Index of the ID in the port's module list. A negative value means the ID is
                    // not a module, which sends control to the node branch below.
                    short i16_CheckModuleIndex = EasyBusStruktur.ComPorts[ComPortIndex].IsModuleAttached(_i32_IDNumber);

                    #region Wenn eine neue Adresse grösser gleich Null, neue Adresse mit vorhandenen synchronisieren, Adressen an den EB3000 anpassen und in die EEPROMs schreiben !

                    // A negative new address skips the whole change, including the highest-address
                    // update and the transformer step.
                    if (_i16_NewAddress >= 0)
                    {
                        // Node index for the same ID. It is used when the ID is not a module. In
                        // the module swap it is later overwritten with the index of the EB3000
                        // that carries the old address.
                        short i16_CheckNodeIndex = EasyBusStruktur.ComPorts[ComPortIndex].IsNodeAttached(_i32_IDNumber);

                        if (i16_CheckModuleIndex >= 0)
                        {
                            // Writing the same address again is skipped entirely, including the
                            // highest-address and transformer-plug update that follow.
                            if (_i16_OldAddress != _i16_NewAddress)
                            {
                                short i16_Index;

                                #region Wenn Modul am Bus vorhanden, die neue Adresse mit vorhandenen synchronisieren
                                // Searches the cached module list from the end for a module
                                // already at the requested address. i16_Index stops on the first
                                // hit, or ends at -1 when there is none. With an empty list the
                                // loop never runs and b_Found stays false.
                                i16_Index = (short)(EasyBusStruktur.ComPorts[ComPortIndex].ModuleCount - 1);
                                Boolean b_Found = false;
                                while (i16_Index >= 0)
                                {
                                    if (EasyBusStruktur.ComPorts[ComPortIndex].Modules[i16_Index].Address == _i16_NewAddress)
                                    {
                                        b_Found = true;
                                        break;
                                    }
                                    else
                                    {
                                        i16_Index--;
                                    }
                                }
                                #endregion

                                // Address conflict: after the user confirms, the moved module and
                                // the module that holds the new address exchange addresses.
                                if (b_Found)
                                {
                                    // Because the search matched on the new address, this local
                                    // always equals _i16_NewAddress. It is the address the other
                                    // module holds now, not the moved module's old address.
                                    short i16_OldAddress = EasyBusStruktur.ComPorts[ComPortIndex].Modules[i16_Index].Address;
                                    int i32_IDNumberToChange = EasyBusStruktur.ComPorts[ComPortIndex].Modules[i16_Index].ID_Number;
                                    // Dialog arguments, in order: the new address, the old
                                    // address, then name, type and ID of the moved module, then
                                    // the same for the module currently at the new address.
                                    string[] str_M = { _i16_NewAddress.ToString(), _i16_OldAddress.ToString(), EasyBusStruktur.ComPorts[ComPortIndex].Modules[i16_CheckModuleIndex].ModuleName + " " + EasyBusStruktur.ComPorts[ComPortIndex].Modules[i16_CheckModuleIndex].ModuleType + " " + Conversions.GetIDNumberAsString(EasyBusStruktur.ComPorts[ComPortIndex].Modules[i16_CheckModuleIndex].ID_Number), EasyBusStruktur.ComPorts[ComPortIndex].Modules[i16_Index].ModuleName + " " + EasyBusStruktur.ComPorts[ComPortIndex].Modules[i16_Index].ModuleType + " " + Conversions.GetIDNumberAsString(EasyBusStruktur.ComPorts[ComPortIndex].Modules[i16_Index].ID_Number) };
                                    if (EASYBUSFunctions.ErrorReport.ShowMessageBox(EASYBUSFunctions.ErrorReport.ProgramMessages.AdresseBereitsVorhandenAendern, str_M) == DialogResult.Yes)
                                    {
                                        // The port is opened here, and opened again before each
                                        // EB3000 scan below. The only close for this branch
                                        // follows after the moved module's final write.
                                        i32Return = EBOpenCom(EasyBusStruktur.ComPorts[ComPortIndex].Number, EasyBusStruktur.ComPorts[ComPortIndex].BaudRate, EasyBusStruktur.ComPorts[ComPortIndex].ConverterType);
                                        short i16_OldAddressResult;
                                        short i16_OldAddressChannel;
                                        short i16_CheckModuleAddress;
                                        short i16_NewAddressChannel;

                                        // Asks whether any EB3000 lists the old or the new
                                        // address. The out values hold the EB3000's bus address
                                        // and a channel, which later feed GetIDNumber and
                                        // EB3000SetChannelAddres.
                                        Boolean b_OldAddressExists = EasyBusStruktur.ComPorts[ComPortIndex].IsModuleRegisteredToAnyEB3000(_i16_OldAddress, out i16_OldAddressResult, out i16_OldAddressChannel);
                                        Boolean b_NewAddressExists = EasyBusStruktur.ComPorts[ComPortIndex].IsModuleRegisteredToAnyEB3000(_i16_NewAddress, out i16_CheckModuleAddress, out i16_NewAddressChannel);
                                        short i16_NodeIndex_OldAddress = -1;
                                        // One slot per EB3000 channel, 26 in all. A slot holds the
                                        // watched address when that channel shows it, or -1
                                        // otherwise. The old-address array is only read inside a
                                        // b_OldAddressExists branch, so its zero defaults are
                                        // never used.
                                        short[] i16_ModuleAdressesOldAddress = new short[26];
                                        short[] i16_ModuleAdressesNewAddress;

                                        #region Wenn alte Adresse da ist, vorhandene Module im EB3000 markieren.
                                        if (b_OldAddressExists)
                                        {
                                            i32Return = EBOpenCom(EasyBusStruktur.ComPorts[ComPortIndex].Number, EasyBusStruktur.ComPorts[ComPortIndex].BaudRate, EasyBusStruktur.ComPorts[ComPortIndex].ConverterType);
                                            int i32_NodeIDNumber = EASYBUSFunctions.Functions.GetIDNumber(i16_OldAddressResult);
                                            // Replaces the earlier node index with the index of
                                            // the EB3000 that carries the old address. The display
                                            // switch for the moved module later uses this index.
                                            i16_CheckNodeIndex = EasyBusStruktur.ComPorts[ComPortIndex].IsNodeAttached(i32_NodeIDNumber);

                                            for (short i16_ChannelsIndex = 0; i16_ChannelsIndex < 26; i16_ChannelsIndex++)
                                            {
                                                short i16_ChannelAddress = 0;
                                                // The return code is overwritten on every channel,
                                                // so only the last call's code is kept.
                                                i32Return = EasyBusStruktur.ComPorts[ComPortIndex].Nodes[i16_CheckNodeIndex].GetModuleAddressOnChannel(i16_ChannelsIndex, out i16_ChannelAddress);

                                                if (i16_ChannelAddress == _i16_OldAddress)
                                                {
                                                    i16_ModuleAdressesOldAddress[i16_ChannelsIndex] = _i16_OldAddress;
                                                }
                                                else
                                                {
                                                    i16_ModuleAdressesOldAddress[i16_ChannelsIndex] = -1;
                                                }
                                                // Progress over the 26 channels. Channel 0 reports 0
                                                // and channel 25 reports truncate(2500 / 26) = 96,
                                                // so this bar never reaches 100; it is reset to 0
                                                // after each scan.
                                                bgw.ReportProgress((int)System.Math.Truncate(100.0 * i16_ChannelsIndex / 26));
                                            }
                                        }
                                        #endregion

                                        i16_ModuleAdressesNewAddress = new short[26];
                                        bgw.ReportProgress(0);

                                        #region Wenn neue Adresse da ist, vorhandene Module im EB3000 markieren.
                                        if (b_NewAddressExists)
                                        {
                                            i32Return = EBOpenCom(EasyBusStruktur.ComPorts[ComPortIndex].Number, EasyBusStruktur.ComPorts[ComPortIndex].BaudRate, EasyBusStruktur.ComPorts[ComPortIndex].ConverterType);
                                            int i32_NodeIDNumber = EASYBUSFunctions.Functions.GetIDNumber(i16_CheckModuleAddress);
                                            // Despite its name, this holds the index of the EB3000
                                            // that carries the new address. The display switch for
                                            // the other module uses it.
                                            i16_NodeIndex_OldAddress = EasyBusStruktur.ComPorts[ComPortIndex].IsNodeAttached(i32_NodeIDNumber);

                                            for (short i16_ChannelsIndex = 0; i16_ChannelsIndex < 26; i16_ChannelsIndex++)
                                            {
                                                short i16_ChannelAddress = 0;
                                                i32Return = EasyBusStruktur.ComPorts[ComPortIndex].Nodes[i16_NodeIndex_OldAddress].GetModuleAddressOnChannel(i16_ChannelsIndex, out i16_ChannelAddress);

                                                // Compares with the local i16_OldAddress, which
                                                // equals the new address. This therefore marks the
                                                // channels that currently show the new address.
                                                if (i16_ChannelAddress == i16_OldAddress)
                                                {
                                                    i16_ModuleAdressesNewAddress[i16_ChannelsIndex] = _i16_NewAddress;
                                                }
                                                else
                                                {
                                                    i16_ModuleAdressesNewAddress[i16_ChannelsIndex] = -1;
                                                }
                                                bgw.ReportProgress((int)System.Math.Truncate(100.0 * i16_ChannelsIndex / 26));
                                            }
                                        }
                                        #endregion
                                        bgw.ReportProgress(0);

                                        #region Neuen (bereits vorhandenen) und alten aus dem EEPROM, Module und den EB300 löschen
                                        #region Damit die Adresse des Moduls mit der neuen Adresse nicht doppelt vorhanden ist, wird alle Adressen erst einmal
                                        #region das vorhandene und das zu Übenehmende Modul auf 251 Gesetzt
                                        // Wichtig !   Falls ein alter Transformer verwendet wird muss das wie bekannt zuerst an die Adresse 251 gesetzt werden
                                        i32Return = EASYBUSFunctions.Functions.SetAddress(i32_IDNumberToChange, 251);

                                        // Both modules are first parked at 251, so no two devices
                                        // answer to the same address while they swap. The cached
                                        // address changes only when the bus write returned a
                                        // non-negative code.
                                        if (i32Return >= 0)
                                        {
                                            EasyBusStruktur.ComPorts[ComPortIndex].Modules[i16_Index].Address = 251;
                                        }

                                        #endregion
                                        #region und das bereits vorhandene Modul auf 251 Gesetzt
                                        i32Return = EASYBUSFunctions.Functions.SetAddress(_i32_IDNumber, 251);

                                        if (i32Return >= 0)
                                        {
                                            EasyBusStruktur.ComPorts[ComPortIndex].Modules[i16_CheckModuleIndex].Address = 251;
                                            // Besides the list entry,
                                            // EasyBusStruktur.ChangeAddress updates the
                                            // structure's record for this ID. For the other module
                                            // only the list entry was set to 251.
                                            EasyBusStruktur.ChangeAddress(ComPortIndex, _i32_IDNumber, 251);
                                        }

                                        #endregion
                                        #endregion
                                        #region und anschließend die alten Adressen gesetzt
                                        // Falls ein alter Transformer verwendet wird, muss vor der Änderung der Adresse die Funktion
                                        // EASYBUSFunctions.Functions.EB3000SetChannelAddres(i16_CheckModuleAddress, i16_Address vor der Adressänderung des EEProms
                                        // aufgerufen werden. i16_Address enthält dann noch den alten Wert der vorher ausgelesen wird.
                                        // Nach der Änderung muss natürlich wieder die Funktion EASYBUSFunctions.Functions.EB3000SetChannelAddres(i16_CheckModuleAddress, i16_Address aufgerufen werden.

                                        i32Return = EASYBUSFunctions.Functions.SetAddress(i32_IDNumberToChange, _i16_OldAddress);

                                        // The other module now takes over the moved module's old
                                        // address. The address is read back from the device, and
                                        // that read-back value, not the requested one, goes into
                                        // the cache.
                                        if (i32Return >= 0)
                                        {

                                            i32Return = EASYBUSFunctions.Functions.GetAddress(i32_IDNumberToChange);

                                            if (i32Return >= 0)
                                            {
                                                short i16_Address = (short)i32Return;
                                                EasyBusStruktur.ChangeAddress(ComPortIndex, i32_IDNumberToChange, i16_Address);

                                                EasyBusStruktur.ComPorts[ComPortIndex].Modules[i16_Index].Address = i16_Address;

                                                #region Neue IDNummer und Adresse dem EB3000 übergeben, Änderungen im EEProm speichern, und Anzeige umschalten
                                                // falls ein EB3000 an den Bus angeschlossen ist
                                                if (b_NewAddressExists)
                                                {
                                                    // IDNummer der alten Adresse dem EB3000 übergeben
                                                    i32Return = EASYBUSFunctions.Functions.EB3000SetChannelAddres(i16_CheckModuleAddress, i16_Address, i16_NewAddressChannel);

                                                    // Schauen ob die neue Adresse als Anzeige verwendet wird
                                                    for (short i16_ChannelsIndex = 0; i16_ChannelsIndex < 26; i16_ChannelsIndex++)
                                                    {
                                                        // Only channels that showed the new address before
                                                        // the swap are switched. SetDisplayChannel takes
                                                        // i16_Address by ref, so whatever the call leaves
                                                        // there is what the cache update after the loop
                                                        // stores.
                                                        if (i16_ModuleAdressesNewAddress[i16_ChannelsIndex] != -1)
                                                        {
                                                            short i16_TempAdress = i16_Address;
                                                            // Anzeige umschalten an EB3000 und EEProm
                                                            i32Return = EasyBusStruktur.ComPorts[ComPortIndex].Nodes[i16_NodeIndex_OldAddress].SetDisplayChannel(i16_ChannelsIndex, ref i16_Address);

                                                            if (i32Return >= 0)
                                                            {
                                                                i32Return = EasyBusStruktur.ComPorts[ComPortIndex].Nodes[i16_NodeIndex_OldAddress].GetModuleAddressOnChannel(i16_ChannelsIndex, out i16_TempAdress);

                                                                // If the EB3000 channel now reads the old address,
                                                                // the other module's ID is registered on that
                                                                // channel in the cached node.
                                                                if (i16_TempAdress == _i16_OldAddress)
                                                                {
                                                                    i32Return = EasyBusStruktur.ComPorts[ComPortIndex].Nodes[i16_NodeIndex_OldAddress].AddModuleToChannel(i32_IDNumberToChange, i16_ChannelsIndex);
                                                                }
                                                            }
                                                        }

                                                        bgw.ReportProgress((int)System.Math.Truncate(100.0 * i16_ChannelsIndex / 26));
                                                    }
                                                }
                                                #endregion

                                                bgw.ReportProgress(0);
                                                // Repeats the cache update with i16_Address as it
                                                // stands after the display calls, which may differ
                                                // from the read-back value.
                                                EasyBusStruktur.ComPorts[ComPortIndex].Modules[i16_Index].Address = i16_Address;
                                                EasyBusStruktur.ChangeAddress(ComPortIndex, i32_IDNumberToChange, i16_Address);
                                            }
                                        }
                                        #endregion
                                        #endregion

                                        #region Jetzt die aktuelle IDNummer (Hardware IDNummer oder IDNummer aus DIP Schalter und Jumper)
                                        // Second half of the swap: the moved module leaves 251 for
                                        // the requested address, again confirmed by reading the
                                        // address back.
                                        i32Return = EASYBUSFunctions.Functions.SetAddress(_i32_IDNumber, _i16_NewAddress);

                                        if (i32Return >= 0)
                                        {
                                            i32Return = EASYBUSFunctions.Functions.GetAddress(_i32_IDNumber);

                                            if (i32Return >= 0)
                                            {
                                                short i16_Address = (short)i32Return;
                                                EasyBusStruktur.ChangeAddress(ComPortIndex, _i32_IDNumber, i16_Address);
                                                EasyBusStruktur.ComPorts[ComPortIndex].Modules[i16_CheckModuleIndex].Address = i16_Address;

                                                #region Neue IDNummer und Adresse dem EB3000 übergeben, Änderungen im EEProm speichern, und Anzeige umschalten
                                                // falls ein EB3000 an den Bus angeschlossen ist
                                                if (b_OldAddressExists)
                                                {
                                                    // IDNummer der alten Adresse dem EB3000 übergeben

                                                    i32Return = EASYBUSFunctions.Functions.EB3000SetChannelAddres(i16_OldAddressResult, i16_Address, i16_OldAddressChannel);

                                                    // Schauen ob die neue Adresse als Anzeige verwendet wird
                                                    for (short i16_ChannelsIndex = 0; i16_ChannelsIndex < 26; i16_ChannelsIndex++)
                                                    {
                                                        // Mirror of the earlier loop. Channels that showed
                                                        // the old address are switched on the EB3000 found
                                                        // for the old address, and this module's ID is
                                                        // registered wherever the channel now reads the new
                                                        // address.
                                                        if (i16_ModuleAdressesOldAddress[i16_ChannelsIndex] != -1)
                                                        {
                                                            short i16_TempAdress = i16_Address;

                                                            // Anzeige umschalten an EB3000 und EEProm
                                                            i32Return = EasyBusStruktur.ComPorts[ComPortIndex].Nodes[i16_CheckNodeIndex].SetDisplayChannel(i16_ChannelsIndex, ref i16_Address);

                                                            if (i32Return >= 0)
                                                            {
                                                                i32Return = EasyBusStruktur.ComPorts[ComPortIndex].Nodes[i16_CheckNodeIndex].GetModuleAddressOnChannel(i16_ChannelsIndex, out i16_TempAdress);

                                                                if (i16_TempAdress == _i16_NewAddress)
                                                                {
                                                                    i32Return = EasyBusStruktur.ComPorts[ComPortIndex].Nodes[i16_CheckNodeIndex].AddModuleToChannel(_i32_IDNumber, i16_ChannelsIndex);
                                                                }
                                                            }
                                                        }
                                                        bgw.ReportProgress((int)System.Math.Truncate(100.0 * i16_ChannelsIndex / 26));
                                                    }
                                                }
                                                #endregion

                                                bgw.ReportProgress(0);
                                                EasyBusStruktur.ComPorts[ComPortIndex].Modules[i16_CheckModuleIndex].Address = i16_Address;
                                                // The list entry takes the read-back address, while
                                                // the structure record takes the requested one. The
                                                // change is flagged only on this path, where both
                                                // the write and the read-back succeeded.
                                                EasyBusStruktur.ChangeAddress(ComPortIndex, _i32_IDNumber, _i16_NewAddress);
                                                b_ChangedAddress = true;
                                            }
                                        }

                                        // Closes the port opened for the swap, whether or not the
                                        // writes succeeded.
                                        i32Return = EBCloseCom();
                                        #endregion
                                    }
                                }
                                else
                                {
                                    // No other module holds the new address, so after a Yes the
                                    // module is written directly, without parking at 251.
                                    string[] str_M = { _i16_NewAddress.ToString(), _i16_OldAddress.ToString(), EasyBusStruktur.ComPorts[ComPortIndex].Modules[i16_CheckModuleIndex].ModuleName + " " + EasyBusStruktur.ComPorts[ComPortIndex].Modules[i16_CheckModuleIndex].ModuleType + " " + Conversions.GetIDNumberAsString(EasyBusStruktur.ComPorts[ComPortIndex].Modules[i16_CheckModuleIndex].ID_Number) };
                                    if (EASYBUSFunctions.ErrorReport.ShowMessageBox(EASYBUSFunctions.ErrorReport.ProgramMessages.AdresseNichrVorhandenAendern, str_M) == DialogResult.Yes)
                                    {
                                        i32Return = EBOpenCom(EasyBusStruktur.ComPorts[ComPortIndex].Number, EasyBusStruktur.ComPorts[ComPortIndex].BaudRate, EasyBusStruktur.ComPorts[ComPortIndex].ConverterType);
                                        short i16_ModuleAdress;
                                        short i16_OldAddressResult;

                                        #region Suche nach alter Adresse
                                        // Here the second out value is the EB3000's bus address.
                                        // The third is used as a channel when the module is
                                        // registered after the loop.
                                        Boolean b_OldAddressExists = EasyBusStruktur.ComPorts[ComPortIndex].IsModuleRegisteredToAnyEB3000(_i16_OldAddress, out i16_ModuleAdress, out i16_OldAddressResult);
                                        #endregion

                                        // Read from the cache before any write, so this is the ID
                                        // of the module listed at the old address.
                                        int i32_IDNumberModuleToChange = EasyBusStruktur.ComPorts[ComPortIndex].GetModuleID(_i16_OldAddress);
                                        int i32_IDNumberNodeOfModule = EasyBusStruktur.ComPorts[ComPortIndex].GetNodeID(i16_ModuleAdress);
                                        short i16_NodeOldAddressIndex = EasyBusStruktur.ComPorts[ComPortIndex].IsNodeAttached(i32_IDNumberNodeOfModule);

                                        #region Schreibe die Adressen neu

                                        // Datei neu an den Bus stecken, ansonsten stürzt die DLL ziemlich sicher ab, wenn kein Knoten vorhanden ist.
                                        // Oder wenn gar nichts angeschlossen ist.
                                        i32Return = EASYBUSFunctions.Functions.SetAddress(_i32_IDNumber, _i16_NewAddress);

                                        // The cache is updated only after a successful write and
                                        // read-back, using the address the module reports.
                                        if (i32Return >= 0)
                                        {
                                            i32Return = EASYBUSFunctions.Functions.GetAddress(_i32_IDNumber);

                                            if (i32Return >= 0)
                                            {
                                                short i16_Address = (short)i32Return;
                                                EasyBusStruktur.ChangeAddress(ComPortIndex, _i32_IDNumber, i16_Address);

                                                EasyBusStruktur.ComPorts[ComPortIndex].Modules[i16_CheckModuleIndex].Address = i16_Address;

                                                #region eventuell vorhandenen EB3000 mit der neuen Adresse laden.
                                                // falls EB3000 am Bus vorhanden
                                                if (b_OldAddressExists)
                                                {
                                                    // For each of the 26 channels, the EB3000 itself is
                                                    // re-pointed from the old address to the read-back
                                                    // address. The cached node then registers the module
                                                    // wherever its channel still reads the old address.
                                                    for (short i16_ChannelsIndex = 0; i16_ChannelsIndex < 26; i16_ChannelsIndex++)
                                                    {
                                                        short i16_TempAdress = 0;

                                                        i32Return = EASYBUSFunctions.Functions.EB3000GetChannelAddres(i16_ModuleAdress, out i16_TempAdress, i16_ChannelsIndex);

                                                        if (i16_TempAdress == _i16_OldAddress)
                                                        {
                                                            i32Return = EASYBUSFunctions.Functions.EB3000SetChannelAddres(i16_ModuleAdress, i16_Address, i16_ChannelsIndex);
                                                        }

                                                        i32Return = EasyBusStruktur.ComPorts[ComPortIndex].Nodes[i16_NodeOldAddressIndex].GetModuleAddressOnChannel(i16_ChannelsIndex, out i16_TempAdress);

                                                        if (i16_TempAdress == _i16_OldAddress)
                                                        {
                                                            i32Return = EasyBusStruktur.ComPorts[ComPortIndex].Nodes[i16_NodeOldAddressIndex].AddModuleToChannel(i32_IDNumberModuleToChange, i16_ChannelsIndex);
                                                        }

                                                        bgw.ReportProgress((int)System.Math.Truncate(100.0 * i16_ChannelsIndex / 26));
                                                    }

                                                    bgw.ReportProgress(0);

                                                    // Also registers the module on the channel returned
                                                    // by the registration lookup, whether or not any
                                                    // channel matched in the loop.
                                                    i32Return = EasyBusStruktur.ComPorts[ComPortIndex].Nodes[i16_NodeOldAddressIndex].AddModuleToChannel(i32_IDNumberModuleToChange, i16_OldAddressResult);
                                                }
                                                #endregion
                                                // Änderung fertig
                                                if (i16_Address == _i16_NewAddress)
                                                {
                                                    // The change counts as done only when the module
                                                    // reports exactly the requested address. Any other
                                                    // read-back value leaves the flag false and skips
                                                    // the transformer check.
                                                    b_ChangedAddress = true;
                                                }
                                            }
                                        }

                                        i32Return = EBCloseCom();
                                        #endregion
                                    }
                                }
                                // Kontrolle der Höchsten Adresse, falls am Bus vorhanden
                                if (_i16_NewAddress > EasyBusStruktur.ComPorts[ComPortIndex].i16_HighestAddress)
                                {
                                    // The highest known address only grows. Example: with a
                                    // maximum of 20, a move to 25 raises it to 25, but a move to 5
                                    // leaves it at 20. This runs for any differing address, even
                                    // after a No in the dialog.
                                    EasyBusStruktur.ComPorts[ComPortIndex].i16_HighestAddress = _i16_NewAddress;
                                }

                                #region Die Höchste bekannte Adresse an einen eventuell vorhandenen Trafostecker übergeben
                                // If a transformer plug is present, the highest known address is
                                // sent to it in its own port session, passed through the ref
                                // argument of Transmit.
                                if (EasyBusStruktur.ComPorts[ComPortIndex].IsTransformerConnected)
                                {
                                    Int32 i32_Address = 0;
                                    short i16_Fault = 0;
                                    double d_Value = 0.0;

                                    i32Return = EBOpenCom(EasyBusStruktur.ComPorts[ComPortIndex].Number, EasyBusStruktur.ComPorts[ComPortIndex].BaudRate, EasyBusStruktur.ComPorts[ComPortIndex].ConverterType);
                                    i32_Address = EasyBusStruktur.ComPorts[ComPortIndex].i16_HighestAddress;
                                    i32Return = EASYBUSFunctions.Functions.Transmit(254, 209, ref i16_Fault, ref d_Value, ref i32_Address);
                                    i32Return = EBCloseCom();
                                }
                                #endregion
                            }
                        }
                        else if (i16_CheckNodeIndex >= 0)
                        {
                            #region Die IDNummer ist Rückwärts in den Calltyp einzusetzen
                            // Sieht ein wenig merkwürdig aus ist aber so ! -_-
                            if (_i16_NewAddress < 508)
                            {
                                if (_i16_NewAddress < 15)
                                {
                                    // Node addresses below 15 are rewritten: the value moves up by
                                    // 8 bits and 252 fills the low byte. Example: 3 becomes 252 +
                                    // (3 << 8) = 1020. Values from 15 to 507 stay unchanged.
                                    _i16_NewAddress = (short)(252 + (_i16_NewAddress << 8));
                                }
                            }
                            #endregion
                            // Compared after the rewrite, so an old address already stored in the
                            // shifted form counts as unchanged.
                            if (_i16_NewAddress != _i16_OldAddress)
                            {
                                short i16_Index;

                                #region Wenn Knoten am Bus vorhanden, die neue Adresse mit vorhandenen synchronisieren
                                // Same backwards search as for modules, but over the node list. It
                                // ends at -1 when no node has the address.
                                i16_Index = (short)(EasyBusStruktur.ComPorts[ComPortIndex].NodeCount - 1);
                                Boolean b_Found = false;
                                while (i16_Index >= 0)
                                {
                                    if (EasyBusStruktur.ComPorts[ComPortIndex].Nodes[i16_Index].Address == _i16_NewAddress)
                                    {
                                        b_Found = true;
                                        break;
                                    }
                                    else
                                    {
                                        i16_Index--;
                                    }
                                }
                                #endregion

                                if (b_Found)
                                {
                                    // Equals the requested, possibly rewritten, address because of
                                    // the search condition.
                                    short i16_OldAddress = EasyBusStruktur.ComPorts[ComPortIndex].Nodes[i16_Index].Address;
                                    int i32_IDNumberToChange = EasyBusStruktur.ComPorts[ComPortIndex].Nodes[i16_Index].ID_Number;
                                    string[] str_M = { _i16_NewAddress.ToString(), _i16_OldAddress.ToString(), EasyBusStruktur.ComPorts[ComPortIndex].Nodes[i16_CheckNodeIndex].ModuleName + " " + EasyBusStruktur.ComPorts[ComPortIndex].Nodes[i16_CheckNodeIndex].ModuleType + " " + Conversions.GetIDNumberAsString(EasyBusStruktur.ComPorts[ComPortIndex].Nodes[i16_CheckNodeIndex].ID_Number), EasyBusStruktur.ComPorts[ComPortIndex].Nodes[i16_Index].ModuleName + " " + EasyBusStruktur.ComPorts[ComPortIndex].Nodes[i16_Index].ModuleType + " " + Conversions.GetIDNumberAsString(EasyBusStruktur.ComPorts[ComPortIndex].Nodes[i16_Index].ID_Number) };
                                    if (EASYBUSFunctions.ErrorReport.ShowMessageBox(EASYBUSFunctions.ErrorReport.ProgramMessages.AdresseBereitsVorhandenAendern, str_M) == DialogResult.Yes)
                                    {
                                        #region Jetzt erst einmal auf 251 alle vorhandenen Adressen umschreiben


                                        // Nodes are swapped in the same order as modules, with
                                        // both parked at 251. There is no EB3000 channel handling
                                        // and no read-back: the cache takes the requested address
                                        // whenever SetAddress returns a non-negative code.
                                        i32Return = EBOpenCom(EasyBusStruktur.ComPorts[ComPortIndex].Number, EasyBusStruktur.ComPorts[ComPortIndex].BaudRate, EasyBusStruktur.ComPorts[ComPortIndex].ConverterType);

                                        #region vorhandener Knoten wir auf 251 Geschrieben
                                        i32Return = EASYBUSFunctions.Functions.SetAddress(i32_IDNumberToChange, 251);

                                        if (i32Return >= 0)
                                        {
                                            EasyBusStruktur.ChangeAddress(ComPortIndex, i32_IDNumberToChange, 251);
                                            EasyBusStruktur.ComPorts[ComPortIndex].Nodes[i16_Index].Address = 251;
                                        }
                                        #endregion

                                        #region den neuen Knoten schreiben wir auf 251
                                        i32Return = EASYBUSFunctions.Functions.SetAddress(_i32_IDNumber, 251);
                                        if (i32Return >= 0)
                                        {
                                            EasyBusStruktur.ChangeAddress(ComPortIndex, _i32_IDNumber, 251);
                                            EasyBusStruktur.ComPorts[ComPortIndex].Nodes[i16_CheckNodeIndex].Address = 251;
                                        }
                                        #endregion

                                        #endregion
                                        #region anschließend den vorhandenen Knoten wieder die alte Adresse bzw übergebene IDNummer schreiben.
                                        i32Return = EASYBUSFunctions.Functions.SetAddress(i32_IDNumberToChange, _i16_OldAddress);
                                        if (i32Return >= 0)
                                        {
                                            EasyBusStruktur.ComPorts[ComPortIndex].Nodes[i16_Index].Address = _i16_OldAddress;
                                            EasyBusStruktur.ChangeAddress(ComPortIndex, i32_IDNumberToChange, _i16_OldAddress);
                                        }

                                        #endregion
                                        #region und anschließend den Knoten wieder die neue Adresse bzw übergebene IDNummer schreiben.
                                        i32Return = EASYBUSFunctions.Functions.SetAddress(_i32_IDNumber, _i16_NewAddress);
                                        if (i32Return >= 0)
                                        {
                                            EasyBusStruktur.ComPorts[ComPortIndex].Nodes[i16_CheckNodeIndex].Address = _i16_NewAddress;
                                            EasyBusStruktur.ChangeAddress(ComPortIndex, _i32_IDNumber, _i16_NewAddress);
                                        }

                                        i32Return = EBCloseCom();
                                        #endregion
                                        // Set after a Yes, whatever the individual SetAddress
                                        // calls returned.
                                        b_ChangedAddress = true;
                                    }
                                }
                                else
                                {
                                    // falls am Bus am Gateway angesteckt , einfach die neue Adresse in die Gegenstelle schreiben
                                    #region je nach der ModuleType den Mangel des Gateways kompensieren.
                                    string[] str_M;

                                    // i16_CheckModuleIndex is negative in this branch. If reading
                                    // that module entry throws, the dialog text is built from the
                                    // node entry instead.
                                    try
                                    {
                                    str_M = new string[] { _i16_NewAddress.ToString(), _i16_OldAddress.ToString(), EasyBusStruktur.ComPorts[ComPortIndex].Modules[i16_CheckModuleIndex].ModuleName + " " + EasyBusStruktur.ComPorts[ComPortIndex].Modules[i16_CheckModuleIndex].ModuleType + " " + Conversions.GetIDNumberAsString(EasyBusStruktur.ComPorts[ComPortIndex].Modules[i16_CheckModuleIndex].ID_Number) };
                                    }
                                    catch
                                    {
                                    str_M = new string[] { _i16_NewAddress.ToString(), _i16_OldAddress.ToString(), EasyBusStruktur.ComPorts[ComPortIndex].Nodes[i16_CheckNodeIndex].ModuleName + " " + EasyBusStruktur.ComPorts[ComPortIndex].Nodes[i16_CheckNodeIndex].ModuleType + " " + Conversions.GetIDNumberAsString(EasyBusStruktur.ComPorts[ComPortIndex].Nodes[i16_CheckNodeIndex].ID_Number) };
                                    }
                                    #endregion

                                    if (EASYBUSFunctions.ErrorReport.ShowMessageBox(EASYBUSFunctions.ErrorReport.ProgramMessages.AdresseNichrVorhandenAendern, str_M) == DialogResult.Yes)
                                    {
                                        i32Return = EBOpenCom(EasyBusStruktur.ComPorts[ComPortIndex].Number, EasyBusStruktur.ComPorts[ComPortIndex].BaudRate, EasyBusStruktur.ComPorts[ComPortIndex].ConverterType);

                                        // Datei neu an den Bus stecken, ansonsten stürzt die DLL ziemlich sicher ab, wenn kein Knoten vorhanden ist.
                                        // Oder wenn gar nichts angeschlossen ist.
                                        i32Return = EASYBUSFunctions.Functions.SetAddress(_i32_IDNumber, _i16_NewAddress);

                                        // Kann den neuen Knoten nur noch auf diese Adresse setzen.
                                        i32Return = EASYBUSFunctions.Functions.GetAddress(_i32_IDNumber);

                                        // The SetAddress return code is not checked. Success is
                                        // judged only by GetAddress returning a non-negative
                                        // address, which is then cached as the node's address.
                                        if (i32Return >= 0)
                                        {
                                            EasyBusStruktur.ComPorts[ComPortIndex].Nodes[i16_CheckNodeIndex].Address = (short)i32Return;
                                            EasyBusStruktur.ChangeAddress(ComPortIndex, _i32_IDNumber, (short)i32Return);
                                        }
                                        // EINEN WE BEI DER CALLTYP ADRESSE DEN CALLTYP ANZEIGEN, WENN ES NICHT ÜBERSCHRIEBEN WURDE SONDERN DEN TIEFERGELEGENEN EEPROMMODULEN STEHT
                                        string str_Type;
                                        i32Return = EASYBUSFunctions.Functions.GetDeviceDesignator((short)i32Return, out str_Type);

                                        i32Return = EBCloseCom();
                                        b_ChangedAddress = true;
                                    }
                                }
                            }
                        }
                    }
                    #endregion

                    #region Transformer am Bus
                    // Runs only after a flagged change and only with a transformer plug attached,
                    // in its own port session.
                    if (b_ChangedAddress && EasyBusStruktur.ComPorts[ComPortIndex].IsTransformerConnected)
                    {
                        i32Return = EBOpenCom(EasyBusStruktur.ComPorts[ComPortIndex].Number, EasyBusStruktur.ComPorts[ComPortIndex].BaudRate, EasyBusStruktur.ComPorts[ComPortIndex].ConverterType);

                        #region alte bzw übergebene neue Adresse vom Mittelbrett holen
                        #region Die aktuelle Adresse der Anzeige des Trafos holen.
                        // Transmit exchanges its values by ref. The first call fills
                        // i32_WertDesTrafos with the address value the plug currently holds.
                        double d_TrafoWert = 1.0;
                        Int32 i32_WertDesTrafos = 0;
                        short i16_Fault = 0;

                        // Einzelnen Sensoren am Bus auslesen
                        i32Return = EASYBUSFunctions.Functions.Transmit(254, 212, ref i16_Fault, ref d_TrafoWert, ref i32_WertDesTrafos);
                        #endregion
                        #region Prüfen ob der Trafostecker noch mit dem Wert der alten Adresse angezeigt wird.
                        // Only when the plug still shows the old address is it sent the new one,
                        // followed by the port's module count. Otherwise the plug is left
                        // unchanged.
                        if (i32_WertDesTrafos == _i16_OldAddress)
                        {
                            i32_WertDesTrafos = _i16_NewAddress;
                            d_TrafoWert = 1.0;
                            i32Return = EASYBUSFunctions.Functions.Transmit(254, 213, ref i16_Fault, ref d_TrafoWert, ref i32_WertDesTrafos);

                            // weil die Adresse geändert wurde auch den Trafo neue Daten übertragen.
                            d_TrafoWert = 1.0;
                            i32_WertDesTrafos = EasyBusStruktur.ComPorts[ComPortIndex].ModuleCount;
                            i32Return = EASYBUSFunctions.Functions.Transmit(254, 209, ref i16_Fault, ref d_TrafoWert, ref i32_WertDesTrafos);
                        }
                        #endregion
                        #endregion

                        i32Return = EBCloseCom();
                    }
                    #endregion
                }
                catch (Exception e11)
                {
                    // Any exception ends the work quietly. It is logged with this method's stack
                    // frame, and the last assigned return code is still handed back as the result.
                    StackTrace stackTrace = new StackTrace(true);
                    EventLogging.WriteEventLog("Function: " + stackTrace.GetFrame(0).GetMethod().ToString() +
                                "in File: " + stackTrace.GetFrame(0).GetFileName() +
                                " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber().ToString() + " failed...\n", Assembly.GetExecutingAssembly(), e11, EventLogEntryType.Error);
                }
                // e.Result is the last return code assigned. On most completed paths that is an
                // EBCloseCom code, not a success flag for the whole change.
                e.Result = i32Return;
                // Runs on every path, including after an exception. Its return code is not part of
                // the result.
                i32Return = EBCloseCom();
            }

            /// <summary>
            /// Copies the delegate before the null check, so a handler removed in between does not
            /// lead to a call on null. The payload travels as the sender with null event args, and
            /// Application.DoEvents then lets pending UI messages run.
            /// </summary>
            private void RaiseEvent(EventHandler e, object o)
            {
                EventHandler eh = e;
                if (eh != null)
                {
                    eh(o, null);
                    Application.DoEvents();
                }
            }

            /// <summary>
            /// Listeners receive their data through the sender argument, not through EventArgs.
            /// </summary>
            public event EventHandler evh_ProcessFinished;
            public event EventHandler evh_ProcessUpdate;

            /// <summary>
            /// Ändert die Adresse in den Backgroundworker
            /// </summary>
            /// <param name="param_i32_IDNumber"></param>
            /// <returns></returns>
            public EASYBUSFunctions.ErrorReport.ProgrammErrors StartProcessInBackground(short param_i16_ComPortIndex, Int32 param_i32_IDNumber, Int16 param_i16_OldAddress, Int16 param_i16_NewAddress, cl_EasyBusStruktur param_EasyBusStruktur)
            {
                // The fields are set before RunWorkerAsync because DoWork reads them on the worker
                // thread. The method returns Erfolgreich at once; the real outcome arrives later
                // as the worker's result. BackgroundWorker throws InvalidOperationException if it
                // is still busy with a previous run.
                _b_ProcessRunning = true;
                _b_ProcessFinished = false;
                ComPortIndex = param_i16_ComPortIndex;
                _i32_IDNumber = param_i32_IDNumber;
                _i16_OldAddress = param_i16_OldAddress;
                _i16_NewAddress = param_i16_NewAddress;
                EasyBusStruktur = param_EasyBusStruktur;

                bgw.RunWorkerAsync();

                return EASYBUSFunctions.ErrorReport.ProgrammErrors.Erfolgreich;
            }


            /// <summary>
            /// Prozess ist beendet
            /// </summary>
            public Boolean ProcessFinished
            {
                // Lets the UI poll the run state. StartProcessInBackground sets it to false when a
                // run starts.
                get
                {
                    return _b_ProcessFinished;
                }
            }

            /// <summary>
            /// Prozess arbeitet
            /// </summary>
            public Boolean ProcessRunning
            {
                get
                {
                    return _b_ProcessRunning;
                }
            }
        }
    }
}
