/*
 * Models one bus node that has 25 repeater slots, 20 display channels and 4 switching outputs, and
 * that owns a growing list of attached modules. Each Kanal or SchaltAusgang method sends one
 * product-specific command through EASYBUSFunctions.Functions.Transmit and writes the value the
 * device returns into the local caches, Kanäle, Schaltausgänge and priv_ui16_Arr_RepeaterKanäle.
 * On failure it builds ErrorMessage and raises it through FehlerAuslösen. The Alle...Lesen and
 * Alle...Programmieren methods walk those caches in a fixed order, base node first, then the
 * node's own tables, then every module. XMLDescribtion and XMLDatenEinlesenUndÜbernehmen move the
 * same caches to and from an XML fragment, with the sections in the same order.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using EASYBUSFunctions;
using EASYBUSCommands;
using System.Xml;
using ErrorLogging;
using NeedfulThings;
namespace EASYBusStruktur
{
/// <summary>
/// Extends cl_EASYBusBasis, whose Adresse, SerienNummer, Bezeichner, Sprache, ErrorMessage and
/// FehlerAuslösen members the methods here use. Most public methods return the short status from
/// Transmit, and a value at or above Fehlermeldungen.FelhlerCodes.Bereich.OK counts as success. The
/// batch methods overwrite the status on every step, so they usually report only the last step's
/// result.
/// </summary>
public class cl_EASYBusKnoten : cl_EASYBusBasis
{
	/// <summary>
	/// Holds 25 entries, indexed by repeater channel, each holding the bus address routed through
	/// that port. The entries start at 0xFFFF. The programming code writes 0xFF to mark an unused
	/// port, and XML export skips any entry of 255 or more.
	/// </summary>
	private ushort[] priv_ui16_Arr_RepeaterKanäle;	// physikalische Adressen der Expansionsports	
	/// <summary>
	/// Holds 20 display channel caches, created in InitializeComponents and filled by the
	/// Kanal...Lesen and Kanal...Zuweisen methods or by XML import.
	/// </summary>
	public cl_EASYBusKnoten.cl_EB3000Kanal[]				Kanäle;
	/// <summary>
	/// Holds 4 switching output caches, each pointing to a display channel by KanalIndex. A
	/// KanalIndex of 255 or more means the output is unused.
	/// </summary>
	public cl_EASYBusKnoten.cl_EB3000Schaltausgang[]	Schaltausgänge;

	/// <summary>
	/// Holds the attached modules in insertion order, and starts as an empty array. ModulHinzufügen
	/// grows it one slot at a time, and no serial number is stored twice.
	/// </summary>
	private cl_EASYBusModul[] EASYBusModule;
//************************************************************************************   
	public bool RepeaterKanäleUpdaten()
	{
	  // Updaten der Repeaterkanaladressen
	  short i=0;
	  // Copies each module's address into the repeater slot with the same position. A node with
	  // modules A and B fills slots 0 and 1, and slots 2 to 24 keep whatever they held. The array
	  // has 25 slots, so this works only with at most 25 modules.
	  foreach (cl_EASYBusModul Modul in EASYBusModule)
	  {
	    priv_ui16_Arr_RepeaterKanäle[i] = Modul.Adresse;
	    i++;
	  }
	  return true;
	}
//************************************************************************************   
	public ushort[] RepeaterKanäle
	{
	  // Returns the live cache array rather than a copy, so the XML import writes into it directly
	  // through this property.
	  get {return priv_ui16_Arr_RepeaterKanäle;}
	}

   //************************************************************************************
	#region Konstruktoren
	 
	public cl_EASYBusKnoten()
	{
	  // Both the default constructor and the serial/address constructor build the same empty
	  // tables.
	  InitializeComponents();
	}
   //************************************************************************************
	public cl_EASYBusKnoten(uint param_ui32_SerienNummer, ushort param_ui16_Adresse):base(param_ui32_SerienNummer, param_ui16_Adresse)
	{
	  InitializeComponents();
	}
   //************************************************************************************
	public cl_EASYBusKnoten(cl_EASYBusKnoten param_EASYBusKnoten):base(param_EASYBusKnoten.SerienNummer, param_EASYBusKnoten.PhysikalischeAdresse, param_EASYBusKnoten.Bezeichner)
	{
	  // Takes only the serial number, physical address and Bezeichner from the source node. The
	  // modules, channels, outputs and repeater slots are rebuilt empty, not copied.
	  EASYBusModule = new cl_EASYBusModul[0];
	  InitializeComponents();
	}
   //************************************************************************************
   private void InitializeComponents()
   {
     //Initialisieren der UserModule
     EASYBusModule = new cl_EASYBusModul[0];
     // Repeaterkanäle werden alle auf physAddr 0xFFFF gesetzt
     priv_ui16_Arr_RepeaterKanäle = new ushort[25];
     // Sizes the repeater table at 25, which matches the loops in
     // AlleRepeaterAdressenÜberEASYBusLesen, AlleRepeaterAdressenÜberEASYBusProgrammieren and
     // AdresseNeuZuweisen. Those loops use the literal 25, so a change here must be made there
     // too.
     for (short i=0; i<priv_ui16_Arr_RepeaterKanäle.Length; i++)
     {
       priv_ui16_Arr_RepeaterKanäle[i] = 0xFFFF;
     }

     // Anzeigekanäle initialisieren
     Kanäle = new cl_EASYBusKnoten.cl_EB3000Kanal[20];
     // Each channel gets its own object, so the caches never share state. Its defaults are 0xFFFF
     // for serial halves, address and LEDs, 0.0 for the times and a null HilfsAnzeige.
     for (short i=0; i<Kanäle.Length; i++)
     {
       Kanäle[i] = new cl_EASYBusKnoten.cl_EB3000Kanal();
     }

     // Schaltausgänge initialisieren
     Schaltausgänge = new cl_EASYBusKnoten.cl_EB3000Schaltausgang[4];
     // Each output starts with KanalIndex and SchaltFuntkion at 0xFFFF. XML export and
     // SchaltAusgangÜberEASYBusSetzen therefore treat a fresh output as unused.
     for (short i=0; i<Schaltausgänge.Length; i++)
     {
       Schaltausgänge[i] = new cl_EASYBusKnoten.cl_EB3000Schaltausgang();
     }
   }

   #endregion

  //************************************************************************************
  #region Adress_Eigenschaften

  public ushort BasisAdresse
  {
    get
    {
      // The base number sits in the high byte of the physical address. An Adresse of 0x03FC (1020)
      // gives 3.
      return System.Convert.ToUInt16(Adresse>>8);
    }
    set
    {
      ushort ui16_Adresse = value;
      // Small numbers up to 16 are treated as base numbers and expanded to a physical address with
      // low byte 252. For example, 3 becomes 252 | 768 = 1020. Any larger value is taken as a
      // complete physical address, so the "Adresse" attribute that XMLDescribtion writes (for
      // example 1020) is stored unchanged on import.
      if (ui16_Adresse <= 16) ui16_Adresse = System.Convert.ToUInt16((252 | (ui16_Adresse<<8)));
      Adresse = ui16_Adresse;

    }
  }
  
  //************************************************************************************
  public ushort PhysikalischeAdresse
  {
    // Gives read access to the raw 16-bit bus address. Every Transmit call in this class sends to
    // this address, cast to short.
    get     { return Adresse; }
  }
  
  #endregion
  //************************************************************************************
  public bool ModulHinzufügen(cl_EASYBusModul param_EASYBusModul)
  {
    // Stays true unless a module with the same serial number is already present. This flag is also
    // the return value, so the caller learns whether the module was actually added.
    bool bol_DieSchleifeKannMitDemHinzufügenWeitermachen = true;
    // 1. Kontrolle ob schon ein Modul mit dieser Seriennummer im Array steht.
    foreach (cl_EASYBusModul Modul in EASYBusModule)
    {
      // Compares by serial number only, so a second module with a new address but an already known
      // serial number is ignored. The XML import and bus scan rely on this to avoid duplicates.
      if (Modul.SerienNummer == param_EASYBusModul.SerienNummer)
      {
        bol_DieSchleifeKannMitDemHinzufügenWeitermachen = false;
        break;
      }
    }
    
    // Grows the array by one and puts the passed instance in the new last slot. The node then
    // holds a reference to the caller's module object.
    if (bol_DieSchleifeKannMitDemHinzufügenWeitermachen == true)
    {
      int ArrayIndex = EASYBusModule.Length;
      Array.Resize<cl_EASYBusModul>(ref EASYBusModule, ArrayIndex+1);
      EASYBusModule[ArrayIndex] = new cl_EASYBusModul(param_EASYBusModul.SerienNummer, param_EASYBusModul.Adresse);
      EASYBusModule[ArrayIndex] = param_EASYBusModul;
    }
    return bol_DieSchleifeKannMitDemHinzufügenWeitermachen;
  }


//******************************************************************
  public cl_EASYBusModul[] Module
  {
    // Returns the live array. Its length changes on each successful ModulHinzufügen, which
    // replaces the array, so a held reference goes stale after an add.
    get {return EASYBusModule;}
  }
//******************************************************************
  private short SubModuleParken()
  {
    // Returns 0 when there are no modules. Otherwise it returns the result of the last module
    // parked, and earlier results are overwritten.
    short s16=0;
    foreach (cl_EASYBusModul Modul in EASYBusModule)
    {
      // Parks every module regardless of earlier results. No failure stops the loop.
      s16 = Modul.Parken();
    }
    return s16;
  }
  //******************************************************************
  public short Parken()
  {
    short s16=0;
    // Parks the modules first and the node itself afterwards through the base class. Only the
    // module result is returned, and the base call's outcome is not reported.
    s16 = SubModuleParken();
    base.Parken();
    return s16;
  }
  //******************************************************************
  public short AdressenZuweisen()
  {
    short s16=0;
    // Assigns the node's own address first and then each module's address in array order. The
    // returned code is the last module's result, or the node's result when there are no modules.
    s16 = AdresseSetzen();
    foreach (cl_EASYBusModul Modul in EASYBusModule)
    {
      s16 = Modul.AdresseSetzen();
    }
    return s16;
  }

  //******************************************************************
  public short AdresseNeuZuweisen(ref ushort ref_ui16_KnotenAdresse)
  {
    ushort ui16_KnotenAdresseNEU  = ref_ui16_KnotenAdresse;
    // Node numbers below 508 are treated as base numbers and shifted into the high byte with low
    // byte 252. For example, 2 becomes 252 | 512 = 764. Values of 508 and above pass through
    // unchanged as complete physical addresses. Node numbers from 256 to 507 shift beyond the
    // ushort range, and Convert.ToUInt16 throws OverflowException.
    if (ref_ui16_KnotenAdresse < 508) ui16_KnotenAdresseNEU = Convert.ToUInt16((252 | (ref_ui16_KnotenAdresse<<8)));
    return base.AdresseNeuZuweisen(ref ui16_KnotenAdresseNEU);

  }
	//******************************************************************
	public short AdresseNeuZuweisen(ref ushort ref_ui16_KnotenAdresse, ref ushort ref_ui16_ModulAdresse)
	{
	  // Starts at -47 so that an exception caught below still returns a negative code.
	  short s16_Fehler=-47;
	  
	  try
	  {
      // Builds the physical address from the node number before the single-argument overload sees
      // it. For node 1 this gives 252 | 256 = 508, which is not below 508, so the overload passes
      // it on unchanged.
      ushort ui16_KnotenAdresseGesendet = Convert.ToUInt16((252 | (ref_ui16_KnotenAdresse<<8)));
      s16_Fehler = AdresseNeuZuweisen(ref ui16_KnotenAdresseGesendet);

      // Only after the node accepted its new address does the method advance the caller's node
      // counter and readdress the modules. On failure both ref arguments stay untouched.
      if (s16_Fehler >= 0)
      {
        // Increments through the ref parameter, so a caller that loops over several nodes receives
        // the next free node number. For example, 1 becomes 2.
        ref_ui16_KnotenAdresse += 1;
        ushort ui16_RepeaterIndex = 0;
        foreach (cl_EASYBusModul Modul in EASYBusModule)
        {
          // Copies the module address before the module is readdressed. The first repeater write
          // sends this copy, and the second sends whatever the device echoed back into it.
          ushort tui16_egal = ref_ui16_ModulAdresse;
          s16_Fehler = RepeaterKanalAdresseSetzen(ui16_RepeaterIndex, ref tui16_egal);

          // Passes the caller's module counter by reference, so whatever this call writes back
          // carries on to the next module and to the caller.
          s16_Fehler = Modul.AdresseNeuZuweisen(ref ref_ui16_ModulAdresse);
          s16_Fehler = RepeaterKanalAdresseSetzen(ui16_RepeaterIndex, ref tui16_egal);

          // Checks only the second repeater write's result. A failure stops the loop and leaves
          // the later repeater slots unprogrammed.
          if (s16_Fehler < 0) return s16_Fehler;
          ui16_RepeaterIndex++;
        }
        // Fills every repeater slot after the last module with 0xFF, the value the rest of this
        // class treats as an unused port. With 3 modules, slots 3 to 24 receive 0xFF.
        for (;ui16_RepeaterIndex<25;ui16_RepeaterIndex++)
        {
          ushort tui16_egal = 0xFF;
          s16_Fehler = RepeaterKanalAdresseSetzen(ui16_RepeaterIndex, ref tui16_egal);
        }
      }
	  }
	  catch(Exception){}
	  return s16_Fehler;
	}

  //******************************************************************
  public short RepeaterKanalAdresseSetzen(ushort param_ui16_RepeaterKanalIndex, ref ushort ref_ui16_SensorAdresse)
  {
    // The transmit call uses its double slot for the command code, the first repeater command plus
    // the slot index, and its int slot for the address. The device writes its reply back into both
    // slots.
    short s16_Fehler=0;
    int i32 = ref_ui16_SensorAdresse;
    double d32 = Convert.ToInt32(GerätespezifischeCodes.EB3000.ADR_RepeaterKanal1 + param_ui16_RepeaterKanalIndex);
    short s16_Erg = EASYBUSFunctions.Functions.Transmit(Convert.ToInt16(this.PhysikalischeAdresse), EBTransmitFunktion.ProduktspezifischeFunktionen, ref s16_Fehler, ref d32, ref i32);
    if (s16_Erg >= (short)Fehlermeldungen.FelhlerCodes.Bereich.OK )
    {
      // Caches the address that was requested, and only then overwrites the ref argument with the
      // value the device returned in i32.
      this.priv_ui16_Arr_RepeaterKanäle[param_ui16_RepeaterKanalIndex] = ref_ui16_SensorAdresse;
      ref_ui16_SensorAdresse = Convert.ToUInt16(i32);
    }
		else
    {
			// Builds a text with the device error message, the method name, slot and address, and
			// the node's serial number and base number. The same layout is used by every setter
			// and getter below, and FehlerAuslösen hands that text to the base class.
			ErrorMessage = EASYBUSFunctions.Functions.GetErrorMessage(s16_Erg, d32, (short)Sprache);
      ErrorMessage += "\n RepeaterKanalAdresseSetzen " + "KanalIndex:" + param_ui16_RepeaterKanalIndex.ToString() + ", ModulAdresse:" + ref_ui16_SensorAdresse.ToString();
      ErrorMessage += "\n Knoten Seriennummer:" + EASYBUSFunctions.Conversions.GetIDNumberAsString(Convert.ToInt32(this.SerienNummer)) + ", BasisAdresse:" + this.BasisAdresse.ToString();
	    FehlerAuslösen(ErrorMessage);
    }
    return s16_Erg;
  }
  
  //******************************************************************
  public short RepeaterKanalAdresseLesen(ushort param_ui16_RepeaterKanalIndex, out ushort out_ui16_SensorAdresse)
  {
    // Preset to 0xFFFF so that a failed read leaves a recognizable value in the out parameter. The
    // cache is only touched on success.
    out_ui16_SensorAdresse = 0xFFFF;
    short s16_Fehler=0;
    int i32 = 0;
    double d32 = Convert.ToInt32(GerätespezifischeCodes.EB3000.ADR_ReadRepeaterKanal1 + param_ui16_RepeaterKanalIndex);
    short s16_Erg = EASYBUSFunctions.Functions.Transmit(Convert.ToInt16(this.PhysikalischeAdresse), EBTransmitFunktion.ProduktspezifischeFunktionen, ref s16_Fehler, ref d32, ref i32);
    if (s16_Erg >= (short)Fehlermeldungen.FelhlerCodes.Bereich.OK )
    {
      out_ui16_SensorAdresse = Convert.ToUInt16(i32);
      // On success the device's value replaces the cached slot, so a full read makes the cache
      // mirror the device.
      priv_ui16_Arr_RepeaterKanäle[param_ui16_RepeaterKanalIndex] = out_ui16_SensorAdresse;
    }
		else
    {
			ErrorMessage = EASYBUSFunctions.Functions.GetErrorMessage(s16_Erg, d32, (short)Sprache);
      ErrorMessage += "\n RepeaterKanalAdresseLesen " + "KanalIndex:" + param_ui16_RepeaterKanalIndex.ToString() + ", ModulAdresse:" + out_ui16_SensorAdresse.ToString();
      ErrorMessage += "\n Knoten Seriennummer:" + EASYBUSFunctions.Conversions.GetIDNumberAsString(Convert.ToInt32(this.SerienNummer)) + ", BasisAdresse:" + this.BasisAdresse.ToString();
	    FehlerAuslösen(ErrorMessage);
    }
    return s16_Erg;
  }

  //******************************************************************
   public short AlleRepeaterAdressenÜberEASYBusLesen()
  {
    short s16_Result=0;
    // Reads all 25 slots even after a failure, and returns only the status of slot 24.
    for (ushort i=0; i<25; i++)
    {
      ushort ui16_RepeaterAdresse = 0;
      s16_Result = RepeaterKanalAdresseLesen(i, out ui16_RepeaterAdresse);
    }
    return s16_Result;
  }
  
  //******************************************************************
  public short AlleRepeaterAdressenÜberEASYBusProgrammieren()
  {
    short s16_Fehler=0;

    for (ushort ui16_Idx=0; ui16_Idx<25; ui16_Idx++)
    {
      // Any cached value of 0xFF or more, including the initial 0xFFFF, is sent as 0xFF. The
      // device therefore only ever receives addresses up to 0xFF.
      ushort ui16_RepeaterKanalAdresse = this.priv_ui16_Arr_RepeaterKanäle[ui16_Idx];
      if (ui16_RepeaterKanalAdresse>=0xFF) ui16_RepeaterKanalAdresse = 0xFF;
      s16_Fehler = RepeaterKanalAdresseSetzen(ui16_Idx, ref ui16_RepeaterKanalAdresse);
    }
    return s16_Fehler;
  }
  
  //******************************************************************
	public short KanalModulAdresseZuweisen(ushort param_ui16_KanalIndex, ref ushort ref_ui16_SensorAdresse)
	{
	  short s16_Fehler=0;
    // Uses the same command layout as the repeater setter, with the set-address command for
    // channel 1 plus the channel index in the double slot and the requested module address in the
    // int slot.
    int i32 = ref_ui16_SensorAdresse;
	  double d32 = Convert.ToInt32(GerätespezifischeCodes.EB3000.ADR_SetzeAdresseKanal1 + param_ui16_KanalIndex);
    short s16_Erg = EASYBUSFunctions.Functions.Transmit(Convert.ToInt16(this.PhysikalischeAdresse), EBTransmitFunktion.ProduktspezifischeFunktionen, ref s16_Fehler, ref d32, ref i32);
	  if (s16_Erg >= (short)Fehlermeldungen.FelhlerCodes.Bereich.OK  )
	  {
      // Unlike the repeater setter, this caches the value the device returned rather than the
      // requested one.
      ref_ui16_SensorAdresse = Convert.ToUInt16(i32);
      this.Kanäle[param_ui16_KanalIndex].Adresse = ref_ui16_SensorAdresse;
	  }
		else
    {
			ErrorMessage = EASYBUSFunctions.Functions.GetErrorMessage(s16_Erg, d32, (short)Sprache);
      ErrorMessage += "\n KanalModulAdresseZuweisen " + "KanalIndex:" + param_ui16_KanalIndex.ToString() + ", ModulAdresse:" + ref_ui16_SensorAdresse.ToString();
      ErrorMessage += "\n Knoten Seriennummer:" + EASYBUSFunctions.Conversions.GetIDNumberAsString(Convert.ToInt32(this.SerienNummer)) + ", BasisAdresse:" + this.BasisAdresse.ToString();
	    FehlerAuslösen(ErrorMessage);
    }
    return s16_Erg;
	}
  //******************************************************************
  public short KanalModulAdresseLesen(ushort param_ui16_KanalIndex, out ushort out_ui16_SensorAdresse)
  {
    // Reads of this kind preset the out value to 0xFFFF, send the read command for the given
    // channel, and fill both the out value and the channel cache only when the status is OK.
    out_ui16_SensorAdresse = 0xFFFF;
    short s16_Fehler=0;
    int i32 = 0;
    double d32 = Convert.ToInt32(GerätespezifischeCodes.EB3000.ADR_LeseAdresseKanal1 + param_ui16_KanalIndex);
    short s16_Erg = EASYBUSFunctions.Functions.Transmit(Convert.ToInt16(this.PhysikalischeAdresse), EBTransmitFunktion.ProduktspezifischeFunktionen, ref s16_Fehler, ref d32, ref i32);
	  if (s16_Erg >= (short)Fehlermeldungen.FelhlerCodes.Bereich.OK  )
	  {
      out_ui16_SensorAdresse = Convert.ToUInt16(i32);
      this.Kanäle[param_ui16_KanalIndex].Adresse = Convert.ToUInt16(i32);
	  }
		else
    {
			ErrorMessage = EASYBUSFunctions.Functions.GetErrorMessage(s16_Erg, d32, (short)Sprache);
      ErrorMessage += "\n KanalModulAdresseLesen " + "KanalIndex:" + param_ui16_KanalIndex.ToString() + ", ModulAdresse:" + out_ui16_SensorAdresse.ToString();
      ErrorMessage += "\n Knoten Seriennummer:" + EASYBUSFunctions.Conversions.GetIDNumberAsString(Convert.ToInt32(this.SerienNummer)) + ", BasisAdresse:" + this.BasisAdresse.ToString();
	    FehlerAuslösen(ErrorMessage);
    }
    return s16_Erg;
  }

  //******************************************************************
  public short KanalModulSerienNummerNummerLesen(ushort param_ui16_KanalIndex, out uint out_ui32_SerienNummer)
  {
    // Both halves start at 0xFFFF, and the combined result stays at 0xFFFFFFFF unless both reads
    // succeed.
    ushort ui16_SerienNummerLow = 0xFFFF;
    ushort ui16_SerienNummerHigh = 0xFFFF;

    out_ui32_SerienNummer = 0xFFFFFFFF;
    // Reads the high half first. If that read fails, the low half is never requested and the
    // failing status is returned.
    short s16_Fehler = KanalModulSerienNummerHighLesen(param_ui16_KanalIndex, out ui16_SerienNummerHigh);
    if (s16_Fehler >= (short)Fehlermeldungen.FelhlerCodes.Bereich.OK)
    {
      s16_Fehler = KanalModulSerienNummerLowLesen(param_ui16_KanalIndex, out ui16_SerienNummerLow);
      if (s16_Fehler >= (short)Fehlermeldungen.FelhlerCodes.Bereich.OK)
      {
        // Puts the high half in the upper 16 bits. High 0x0012 and low 0x3456 give 0x00123456.
        out_ui32_SerienNummer = (uint)ui16_SerienNummerHigh<<16 | (ui16_SerienNummerLow);
      }
    }
    return s16_Fehler;
  }

  //******************************************************************
  public short KanalModulSerienNummerLowLesen(ushort param_ui16_KanalIndex, out ushort out_ui16_SerienNummerLow)
  {
    out_ui16_SerienNummerLow = 0xFFFF;
    short s16_Fehler = 0;
    int i32 = 0;
    double d32 = Convert.ToInt32(GerätespezifischeCodes.EB3000.ADR_LeseSerienNummerLowKanal1 + param_ui16_KanalIndex);
    short s16_Erg = EASYBUSFunctions.Functions.Transmit(Convert.ToInt16(this.PhysikalischeAdresse), EBTransmitFunktion.ProduktspezifischeFunktionen, ref s16_Fehler, ref d32, ref i32);
    if (s16_Erg >= (short)Fehlermeldungen.FelhlerCodes.Bereich.OK)
    {
      out_ui16_SerienNummerLow = Convert.ToUInt16(i32);
      this.Kanäle[param_ui16_KanalIndex].SerienNummerLow = Convert.ToUInt16(i32);
    }
    else
    {
      ErrorMessage = EASYBUSFunctions.Functions.GetErrorMessage(s16_Erg, d32, (short)Sprache);
      ErrorMessage += "\n KanalModulSerienNummerLowLesen " + "KanalIndex:" + param_ui16_KanalIndex.ToString() + ", SerienNummerLow:" + out_ui16_SerienNummerLow.ToString();
      ErrorMessage += "\n Knoten Seriennummer:" + EASYBUSFunctions.Conversions.GetIDNumberAsString(Convert.ToInt32(this.SerienNummer)) + ", BasisAdresse:" + this.BasisAdresse.ToString();
      FehlerAuslösen(ErrorMessage);
    }
    return s16_Erg;
  }
  //******************************************************************
  public short KanalModulSerienNummerHighLesen(ushort param_ui16_KanalIndex, out ushort out_ui16_SerienNummerHigh)
  {
    out_ui16_SerienNummerHigh = 0xFFFF;
    short s16_Fehler = 0;
    int i32 = 0;
    double d32 = Convert.ToInt32(GerätespezifischeCodes.EB3000.ADR_LeseSerienNummerHighKanal1 + param_ui16_KanalIndex);
    short s16_Erg = EASYBUSFunctions.Functions.Transmit(Convert.ToInt16(this.PhysikalischeAdresse), EBTransmitFunktion.ProduktspezifischeFunktionen, ref s16_Fehler, ref d32, ref i32);
    if (s16_Erg >= (short)Fehlermeldungen.FelhlerCodes.Bereich.OK)
    {
      out_ui16_SerienNummerHigh = Convert.ToUInt16(i32);
      this.Kanäle[param_ui16_KanalIndex].SerienNummerHigh = Convert.ToUInt16(i32);
    }
    else
    {
      ErrorMessage = EASYBUSFunctions.Functions.GetErrorMessage(s16_Erg, d32, (short)Sprache);
      ErrorMessage += "\n KanalModulSerienNummerHighLesen " + "KanalIndex:" + param_ui16_KanalIndex.ToString() + ", SerienNummerHigh:" + out_ui16_SerienNummerHigh.ToString();
      ErrorMessage += "\n Knoten Seriennummer:" + EASYBUSFunctions.Conversions.GetIDNumberAsString(Convert.ToInt32(this.SerienNummer)) + ", BasisAdresse:" + this.BasisAdresse.ToString();
      FehlerAuslösen(ErrorMessage);
    }
    return s16_Erg;
  }
  //******************************************************************
  public short KanalModulSerienNummerSetzen(ushort param_ui16_KanalIndex, ref uint ref_ui32_SerienNummer)
  {
    // Splits the 32-bit serial number. 0x00123456 gives low 0x3456 and high 0x0012.
    ushort ui16_SerienNummerLow = Convert.ToUInt16(ref_ui32_SerienNummer & 0xFFFF);
    ushort ui16_SerienNummerHigh = Convert.ToUInt16((ref_ui32_SerienNummer >> 16));
    // Writes the low half first and writes the high half only if that succeeded, so a failure can
    // leave the channel with a new low half and an old high half.
    short s16_Fehler = KanalModulSerienNummerLowSetzen(param_ui16_KanalIndex, ref ui16_SerienNummerLow);
    if (s16_Fehler >= (short)Fehlermeldungen.FelhlerCodes.Bereich.OK)
    {
      s16_Fehler = KanalModulSerienNummerHighSetzen(param_ui16_KanalIndex, ref ui16_SerienNummerHigh);
      if (s16_Fehler >= (short)Fehlermeldungen.FelhlerCodes.Bereich.OK)
      {
        // Rebuilds the ref value from the halves the device echoed back, so the caller sees what
        // the device accepted.
        ref_ui32_SerienNummer = ((uint)ui16_SerienNummerHigh << 16) | (ui16_SerienNummerLow);
      }
    }
    return s16_Fehler;
  }

  //******************************************************************
  public short KanalModulSerienNummerLowSetzen(ushort param_ui16_KanalIndex, ref ushort ref_ui16_SerienNummerLow)
  {
    short s16_Fehler = 0;
    int i32 = ref_ui16_SerienNummerLow;
    // The low and high serial halves each have their own set command per channel, addressed as the
    // first channel's command plus the channel index.
    double d32 = Convert.ToInt32(GerätespezifischeCodes.EB3000.ADR_SetzeSerienNummerLowKanal1 + param_ui16_KanalIndex);
    short s16_Erg = EASYBUSFunctions.Functions.Transmit(Convert.ToInt16(this.PhysikalischeAdresse), EBTransmitFunktion.ProduktspezifischeFunktionen, ref s16_Fehler, ref d32, ref i32);
    if (s16_Erg >= (short)Fehlermeldungen.FelhlerCodes.Bereich.OK)
    {
      ref_ui16_SerienNummerLow = Convert.ToUInt16(i32);
      this.Kanäle[param_ui16_KanalIndex].SerienNummerLow = ref_ui16_SerienNummerLow;
    }
    else
    {
      ErrorMessage = EASYBUSFunctions.Functions.GetErrorMessage(s16_Erg, d32, (short)Sprache);
      ErrorMessage += "\n KanalModulSerienNummerLowSetzen " + "KanalIndex:" + param_ui16_KanalIndex.ToString() + ", SerienNummerLow:" + ref_ui16_SerienNummerLow.ToString();
      ErrorMessage += "\n Knoten Seriennummer:" + EASYBUSFunctions.Conversions.GetIDNumberAsString(Convert.ToInt32(this.SerienNummer)) + ", BasisAdresse:" + this.BasisAdresse.ToString();
      FehlerAuslösen(ErrorMessage);
    }
    return s16_Erg;
  }
  //******************************************************************
  public short KanalModulSerienNummerHighSetzen(ushort param_ui16_KanalIndex, ref ushort ref_ui16_SerienNummerHigh)
  {
    short s16_Fehler = 0;
    int i32 = ref_ui16_SerienNummerHigh;
    double d32 = Convert.ToInt32(GerätespezifischeCodes.EB3000.ADR_SetzeSerienNummerHighKanal1 + param_ui16_KanalIndex);
    short s16_Erg = EASYBUSFunctions.Functions.Transmit(Convert.ToInt16(this.PhysikalischeAdresse), EBTransmitFunktion.ProduktspezifischeFunktionen, ref s16_Fehler, ref d32, ref i32);
    if (s16_Erg >= (short)Fehlermeldungen.FelhlerCodes.Bereich.OK)
    {
      ref_ui16_SerienNummerHigh = Convert.ToUInt16(i32);
      this.Kanäle[param_ui16_KanalIndex].SerienNummerHigh = Convert.ToUInt16(i32);
    }
    else
    {
      ErrorMessage = EASYBUSFunctions.Functions.GetErrorMessage(s16_Erg, d32, (short)Sprache);
      ErrorMessage += "\n KanalModulSerienNummerHighSetzen " + "KanalIndex:" + param_ui16_KanalIndex.ToString() + ", SerienNummerHigh:" + ref_ui16_SerienNummerHigh.ToString();
      ErrorMessage += "\n Knoten Seriennummer:" + EASYBUSFunctions.Conversions.GetIDNumberAsString(Convert.ToInt32(this.SerienNummer)) + ", BasisAdresse:" + this.BasisAdresse.ToString();
      FehlerAuslösen(ErrorMessage);
    }
    return s16_Erg;
  }

  //******************************************************************
	public short KanalEinheitenLEDsZuweisen(ushort param_ui16_KanalIndex, ref ushort ref_ui16_LEDs)
	{
	  short s16_Fehler=0;
    // The LED value travels unchanged in the int slot, and the device's echo is what gets cached.
    int i32 = ref_ui16_LEDs;
	  double d32 = Convert.ToInt32(GerätespezifischeCodes.EB3000.ADR_KanalEinheitenLED1 + param_ui16_KanalIndex);
    short s16_Erg = EASYBUSFunctions.Functions.Transmit(Convert.ToInt16(this.PhysikalischeAdresse), EBTransmitFunktion.ProduktspezifischeFunktionen, ref s16_Fehler, ref d32, ref i32);
	  if (s16_Erg >= (short)Fehlermeldungen.FelhlerCodes.Bereich.OK  )
	  {
      ref_ui16_LEDs = Convert.ToUInt16(i32);
      this.Kanäle[param_ui16_KanalIndex].EinheitenLEDs = ref_ui16_LEDs;
	  }
		else
    {
			ErrorMessage = EASYBUSFunctions.Functions.GetErrorMessage(s16_Erg, d32, (short)Sprache);
      ErrorMessage += "\n KanalEinheitenLEDsZuweisen " + "KanalIndex:" + param_ui16_KanalIndex.ToString() + ", EinheitenLED:" + ref_ui16_LEDs.ToString();
      ErrorMessage += "\n Knoten Seriennummer:" + EASYBUSFunctions.Conversions.GetIDNumberAsString(Convert.ToInt32(this.SerienNummer)) + ", BasisAdresse:" + this.BasisAdresse.ToString();
	    FehlerAuslösen(ErrorMessage);
    }
    return s16_Erg;
	}
  //******************************************************************
  public short KanalEinheitenLEDsLesen(ushort param_ui16_KanalIndex, out ushort out_ui16_LEDs)
  {
    out_ui16_LEDs = 0xFFFF;
    short s16_Fehler=0;
    int i32 = 0;
    double d32 = Convert.ToInt32(GerätespezifischeCodes.EB3000.ADR_LeseKanalEinheitenLED1 + param_ui16_KanalIndex);
    short s16_Erg = EASYBUSFunctions.Functions.Transmit(Convert.ToInt16(this.PhysikalischeAdresse), EBTransmitFunktion.ProduktspezifischeFunktionen, ref s16_Fehler, ref d32, ref i32);
	  if (s16_Erg >= (short)Fehlermeldungen.FelhlerCodes.Bereich.OK  )
	  {
      out_ui16_LEDs = Convert.ToUInt16(i32);
      this.Kanäle[param_ui16_KanalIndex].EinheitenLEDs = Convert.ToUInt16(i32);
	  }
		else
    {
			ErrorMessage = EASYBUSFunctions.Functions.GetErrorMessage(s16_Erg, d32, (short)Sprache);
      ErrorMessage += "\n KanalEinheitenLEDsLesen " + "KanalIndex:" + param_ui16_KanalIndex.ToString() + ", EinheitenLED:" + out_ui16_LEDs.ToString();
      ErrorMessage += "\n Knoten Seriennummer:" + EASYBUSFunctions.Conversions.GetIDNumberAsString(Convert.ToInt32(this.SerienNummer)) + ", BasisAdresse:" + this.BasisAdresse.ToString();
	    FehlerAuslösen(ErrorMessage);
    }
    return s16_Erg;
  }

  //******************************************************************
	public short KanalHilfsAnzeigeZuweisen(ushort param_ui16_KanalIndex, ref string ref_str_HilfsAnzeige)
	{
    // Converts the text to ASCII bytes so that at most two characters can be packed into the int
    // slot.
    byte[] aui8_HilfsAnzeige = NeedfulThings.Conversions.GetASCIIByteFromString(ref_str_HilfsAnzeige);
    short s16_Fehler=0;
	  int int_HilfsAnzeige = 0;
	  // Packs two characters low byte first. "AB" gives 0x41 | 0x42 << 8 = 0x4241.
	  if (aui8_HilfsAnzeige.Length == 2) int_HilfsAnzeige = aui8_HilfsAnzeige[0] | aui8_HilfsAnzeige[1]<<8;
	  // A single character fills only the low byte, so "A" gives 0x41. Any other length, including
	  // an empty string or more than two characters, leaves the value at 0.
	  if (aui8_HilfsAnzeige.Length == 1) int_HilfsAnzeige = aui8_HilfsAnzeige[0] | 0<<8;
	  double dbl_Value = Convert.ToInt32(GerätespezifischeCodes.EB3000.ADR_SetzeKanalHilfsDisplayAndLED1 + param_ui16_KanalIndex);
	  short s16_Erg = EASYBUSFunctions.Functions.Transmit(Convert.ToInt16(this.PhysikalischeAdresse), EBTransmitFunktion.ProduktspezifischeFunktionen, ref s16_Fehler, ref dbl_Value, ref int_HilfsAnzeige);
	  if (s16_Erg >= (short)Fehlermeldungen.FelhlerCodes.Bereich.OK  )
	  {
      // Converts the device's packed reply back into text, so the ref argument and the cache show
      // what the device accepted rather than what was asked for.
      ref_str_HilfsAnzeige = NeedfulThings.Conversions.GetStringFromASCIIValue(int_HilfsAnzeige);
      this.Kanäle[param_ui16_KanalIndex].HilfsAnzeige = NeedfulThings.Conversions.GetStringFromASCIIValue(int_HilfsAnzeige);
	  }
		else
    {
		  ErrorMessage = EASYBUSFunctions.Functions.GetErrorMessage(s16_Erg, dbl_Value, (short)Sprache);
      ErrorMessage += "\n KanalHilfsAnzeigeZuweisen " + "KanalIndex:" + param_ui16_KanalIndex.ToString() + ", HilfsAnzeige:" + ref_str_HilfsAnzeige.ToString();
      ErrorMessage += "\n Knoten Seriennummer:" + EASYBUSFunctions.Conversions.GetIDNumberAsString(Convert.ToInt32(this.SerienNummer)) + ", BasisAdresse:" + this.BasisAdresse.ToString();
	    FehlerAuslösen(ErrorMessage);
    }
    return s16_Erg;
	}
  //******************************************************************
  public short KanalHilfsAnzeigeLesen(ushort param_ui16_KanalIndex, out string out_str_HilfsAnzeige)
  {
    out_str_HilfsAnzeige = "";
    short s16_Fehler=0;
    int i32 = 0;
    double d32 = Convert.ToInt32(GerätespezifischeCodes.EB3000.ADR_LeseKanalHilfsDisplayAndLED1 + param_ui16_KanalIndex);
    short s16_Erg = EASYBUSFunctions.Functions.Transmit(Convert.ToInt16(this.PhysikalischeAdresse), EBTransmitFunktion.ProduktspezifischeFunktionen, ref s16_Fehler, ref d32, ref i32);
	  if (s16_Erg >= (short)Fehlermeldungen.FelhlerCodes.Bereich.OK  )
	  {
      // Decodes the packed int reply with the same helper that the setter uses.
      out_str_HilfsAnzeige = NeedfulThings.Conversions.GetStringFromASCIIValue(i32);
      this.Kanäle[param_ui16_KanalIndex].HilfsAnzeige = NeedfulThings.Conversions.GetStringFromASCIIValue(i32);
	  }
		else
    {
			ErrorMessage = EASYBUSFunctions.Functions.GetErrorMessage(s16_Erg, d32, (short)Sprache);
      ErrorMessage += "\n KanalHilfsAnzeigeLesen " + "KanalIndex:" + param_ui16_KanalIndex.ToString() + ", HilfsAnzeige:" + out_str_HilfsAnzeige.ToString();
      ErrorMessage += "\n Knoten Seriennummer:" + EASYBUSFunctions.Conversions.GetIDNumberAsString(Convert.ToInt32(this.SerienNummer)) + ", BasisAdresse:" + this.BasisAdresse.ToString();
	    FehlerAuslösen(ErrorMessage);
    }
    return s16_Erg;
  }

  //******************************************************************
	public short KanalTimeOutZuweisen(ushort param_ui16_KanalIndex, ref double ref_dbl_TimeOut)
	{
	  short s16_Fehler=0;
	  // The time is converted to the bus integer format with the parameter 1, and it is converted
	  // back from the value the device returns. The cache then stores the converted value, the
	  // same as the read method stores.
	  int i32 = EASYBUSFunctions.Conversions.ConvertToEASYBusInteger(ref_dbl_TimeOut, 1);
	  double d32 = Convert.ToInt32(GerätespezifischeCodes.EB3000.ADR_SetzeKanalTimeOut1 + param_ui16_KanalIndex);
    short s16_Erg = EASYBUSFunctions.Functions.Transmit(Convert.ToInt16(this.PhysikalischeAdresse), EBTransmitFunktion.ProduktspezifischeFunktionen, ref s16_Fehler, ref d32, ref i32);
	  if (s16_Erg >= (short)Fehlermeldungen.FelhlerCodes.Bereich.OK  )
	  {
      ref_dbl_TimeOut = EASYBUSFunctions.Conversions.ConvertFromEASYBusInteger((ushort)i32);
      this.Kanäle[param_ui16_KanalIndex].TimeOut = ref_dbl_TimeOut;
	  }
		else
    {
			ErrorMessage = EASYBUSFunctions.Functions.GetErrorMessage(s16_Erg, d32, (short)Sprache);
      ErrorMessage += "\n KanalTimeOutZuweisen " + "KanalIndex:" + param_ui16_KanalIndex.ToString() + ", TimeOut:" + ref_dbl_TimeOut.ToString();
      ErrorMessage += "\n Knoten Seriennummer:" + EASYBUSFunctions.Conversions.GetIDNumberAsString(Convert.ToInt32(this.SerienNummer)) + ", BasisAdresse:" + this.BasisAdresse.ToString();
	    FehlerAuslösen(ErrorMessage);
    }
    return s16_Erg;
	}
  //******************************************************************
  public short KanalTimeOutLesen(ushort param_ui16_KanalIndex, out double out_dbl_TimeOut)
  {
    out_dbl_TimeOut = 0.0;
    short s16_Fehler=0;
    int i32 = 0;
    double d32 = Convert.ToInt32(GerätespezifischeCodes.EB3000.ADR_LeseKanalTimeOut1 + param_ui16_KanalIndex);
    short s16_Erg = EASYBUSFunctions.Functions.Transmit(Convert.ToInt16(this.PhysikalischeAdresse), EBTransmitFunktion.ProduktspezifischeFunktionen, ref s16_Fehler, ref d32, ref i32);
	  if (s16_Erg >= (short)Fehlermeldungen.FelhlerCodes.Bereich.OK  )
	  {
      // Converts the raw reply back to a double. Convert.ToUInt16 throws if the device returns a
      // value outside 0 to 65535.
      out_dbl_TimeOut = EASYBUSFunctions.Conversions.ConvertFromEASYBusInteger(Convert.ToUInt16(i32));
      this.Kanäle[param_ui16_KanalIndex].TimeOut = EASYBUSFunctions.Conversions.ConvertFromEASYBusInteger(Convert.ToUInt16(i32));
	  }
		else
    {
			ErrorMessage = EASYBUSFunctions.Functions.GetErrorMessage(s16_Erg, d32, (short)Sprache);
      ErrorMessage += "\n KanalTimeOutLesen " + "KanalIndex:" + param_ui16_KanalIndex.ToString() + ", TimeOut:" + out_dbl_TimeOut.ToString();
      ErrorMessage += "\n Knoten Seriennummer:" + EASYBUSFunctions.Conversions.GetIDNumberAsString(Convert.ToInt32(this.SerienNummer)) + ", BasisAdresse:" + this.BasisAdresse.ToString();
	    FehlerAuslösen(ErrorMessage);
    }
    return s16_Erg;
  }

  //******************************************************************
	public short KanalAnzeigeDauerZuweisen(ushort param_ui16_KanalIndex, ref double ref_dbl_AnzeigeDauer)
	{
	  short s16_Fehler=0;
	  // This works the same way as the timeout setting. The cache and the ref argument both
	  // receive the converted value.
	  int i32 = EASYBUSFunctions.Conversions.ConvertToEASYBusInteger(ref_dbl_AnzeigeDauer, 1);
	  double d32 = Convert.ToInt32(GerätespezifischeCodes.EB3000.ADR_SetzeKanalAnzeigeDauer1 + param_ui16_KanalIndex);
    short s16_Erg = EASYBUSFunctions.Functions.Transmit(Convert.ToInt16(this.PhysikalischeAdresse), EBTransmitFunktion.ProduktspezifischeFunktionen, ref s16_Fehler, ref d32, ref i32);
	  if (s16_Erg >= (short)Fehlermeldungen.FelhlerCodes.Bereich.OK  )
	  {
      ref_dbl_AnzeigeDauer = EASYBUSFunctions.Conversions.ConvertFromEASYBusInteger((ushort)i32);
      this.Kanäle[param_ui16_KanalIndex].AnzeigeDauer = ref_dbl_AnzeigeDauer;
	  }
		else
    {
			ErrorMessage = EASYBUSFunctions.Functions.GetErrorMessage(s16_Erg, d32, (short)Sprache);
      ErrorMessage += "\n KanalAnzeigeDauerZuweisen " + "KanalIndex:" + param_ui16_KanalIndex.ToString() + ", AnzeigeDauer:" + ref_dbl_AnzeigeDauer.ToString();
      ErrorMessage += "\n Knoten Seriennummer:" + EASYBUSFunctions.Conversions.GetIDNumberAsString(Convert.ToInt32(this.SerienNummer)) + ", BasisAdresse:" + this.BasisAdresse.ToString();
	    FehlerAuslösen(ErrorMessage);
    }
    return s16_Erg;
	}
  //******************************************************************
  public short KanalAnzeigeDauerLesen(ushort param_ui16_KanalIndex, out double out_dbl_AnzeigeDauer)
  {
    out_dbl_AnzeigeDauer = 0.0;
    short s16_Fehler=0;
    int i32 = 0;
    double d32 = Convert.ToInt32(GerätespezifischeCodes.EB3000.ADR_LeseKanalAnzeigeDauer1 + param_ui16_KanalIndex);
    short s16_Erg = EASYBUSFunctions.Functions.Transmit(Convert.ToInt16(this.PhysikalischeAdresse), EBTransmitFunktion.ProduktspezifischeFunktionen, ref s16_Fehler, ref d32, ref i32);
	  if (s16_Erg >= (short)Fehlermeldungen.FelhlerCodes.Bereich.OK  )
	  {
      out_dbl_AnzeigeDauer = EASYBUSFunctions.Conversions.ConvertFromEASYBusInteger(Convert.ToUInt16(i32));
      this.Kanäle[param_ui16_KanalIndex].AnzeigeDauer = EASYBUSFunctions.Conversions.ConvertFromEASYBusInteger(Convert.ToUInt16(i32));
	  }
		else
    {
			ErrorMessage = EASYBUSFunctions.Functions.GetErrorMessage(s16_Erg, d32, (short)Sprache);
      ErrorMessage += "\n KanalAnzeigeDauerLesen " + "KanalIndex:" + param_ui16_KanalIndex.ToString() + ", AnzeigeDauer:" + out_dbl_AnzeigeDauer.ToString();
      ErrorMessage += "\n Knoten Seriennummer:" + EASYBUSFunctions.Conversions.GetIDNumberAsString(Convert.ToInt32(this.SerienNummer)) + ", BasisAdresse:" + this.BasisAdresse.ToString();
	    FehlerAuslösen(ErrorMessage);
    }
    return s16_Erg;
  }
  //******************************************************************
  private short AnzeigeKanalÜberEASYBusLesen(ushort param_ui16_KanalIndex)
  {
    {
      // Each read runs in its own block with a throwaway out variable, because only the cache side
      // effect matters. The statuses of all reads except the last are discarded.
      ushort egal = 0;
      KanalModulSerienNummerHighLesen(param_ui16_KanalIndex, out egal);
    }
    {
      ushort egal = 0;
      KanalModulSerienNummerLowLesen(param_ui16_KanalIndex, out egal);
    }
    {
      ushort egal = 0;
      KanalModulAdresseLesen(param_ui16_KanalIndex, out egal);
    }
    {
      ushort egal = 0;
      KanalEinheitenLEDsLesen(param_ui16_KanalIndex, out egal);
    }
    {
      double egal = 0.0;
      KanalAnzeigeDauerLesen(param_ui16_KanalIndex, out egal);
    }
    {
      double egal = 0;
      KanalTimeOutLesen(param_ui16_KanalIndex, out egal);
    }
    {
      string egal = "";
      // The method's result is only the status of this final read.
      return KanalHilfsAnzeigeLesen(param_ui16_KanalIndex, out egal);
    }
  }
	//******************************************************************
  private short AnzeigeKanalÜberEASYBusProgrammieren(ushort param_ui16_KanalIndex)
  {
    // Clamps the cached address to 255 before sending, so the cache itself is changed. An address
    // of 0xFFFF becomes 255.
    if (Kanäle[param_ui16_KanalIndex].Adresse > 255) Kanäle[param_ui16_KanalIndex].Adresse = 255;
    ushort ui16_KanalAdresse = Kanäle[param_ui16_KanalIndex].Adresse;

    short s16_Fehler = KanalModulAdresseZuweisen(param_ui16_KanalIndex, ref ui16_KanalAdresse);
    // A channel with address 255 counts as unused. Only a used channel gets its cached serial
    // number, LEDs, times and text written.
    if (Kanäle[param_ui16_KanalIndex].Adresse < 255)
    {
      ushort Kanal_SerienNummerHigh = Kanäle[param_ui16_KanalIndex].SerienNummerHigh;
      ushort Kanal_SerienNummerLow = Kanäle[param_ui16_KanalIndex].SerienNummerLow;
      ushort Kanal_EinheitenLEDs = Kanäle[param_ui16_KanalIndex].EinheitenLEDs;
      double Kanal_AnzeigeDauer = Kanäle[param_ui16_KanalIndex].AnzeigeDauer;
      double Kanal_TimeOut = Kanäle[param_ui16_KanalIndex].TimeOut;
      string Kanal_HilfsAnzeige = Kanäle[param_ui16_KanalIndex].HilfsAnzeige;
      // Writes six settings in a row without checking statuses, so a failure in one write does not
      // stop the others. Only the last status is returned.
      s16_Fehler = KanalModulSerienNummerLowSetzen(param_ui16_KanalIndex, ref Kanal_SerienNummerLow);
      s16_Fehler = KanalModulSerienNummerHighSetzen(param_ui16_KanalIndex, ref Kanal_SerienNummerHigh);
      s16_Fehler = KanalEinheitenLEDsZuweisen(param_ui16_KanalIndex, ref Kanal_EinheitenLEDs);
      s16_Fehler = KanalAnzeigeDauerZuweisen(param_ui16_KanalIndex, ref Kanal_AnzeigeDauer);
      s16_Fehler = KanalTimeOutZuweisen(param_ui16_KanalIndex, ref Kanal_TimeOut);
      s16_Fehler = KanalHilfsAnzeigeZuweisen(param_ui16_KanalIndex, ref Kanal_HilfsAnzeige);
    }
    else
    {
      // Resets an unused channel to fixed defaults: serial number 0xFFFFFFFF, no LEDs, display
      // time 0 and timeout 8.0. The help display text is not sent in this branch.
      ushort Kanal_SerienNummerHigh = 0xFFFF;
      ushort Kanal_SerienNummerLow = 0xFFFF;
      ushort Kanal_EinheitenLEDs = 0;
      double Kanal_AnzeigeDauer = 0.0;
      double Kanal_TimeOut = 8.0;
      s16_Fehler = KanalModulSerienNummerLowSetzen(param_ui16_KanalIndex, ref Kanal_SerienNummerLow);
      s16_Fehler = KanalModulSerienNummerHighSetzen(param_ui16_KanalIndex, ref Kanal_SerienNummerHigh);
      s16_Fehler = KanalEinheitenLEDsZuweisen(param_ui16_KanalIndex, ref Kanal_EinheitenLEDs);
      s16_Fehler = KanalAnzeigeDauerZuweisen(param_ui16_KanalIndex, ref Kanal_AnzeigeDauer);
      s16_Fehler = KanalTimeOutZuweisen(param_ui16_KanalIndex, ref Kanal_TimeOut);
    }
    return s16_Fehler;
  }
  
  //******************************************************************
  public short AlleAnzeigeKanäleÜberEASYBusProgrammiern()
  {
    short s16_Fehler=0;
    // Programs all 20 channels regardless of failures, and returns channel 19's status.
    for (ushort ui16_Idx=0; ui16_Idx<this.Kanäle.Length; ui16_Idx++)
    {
      s16_Fehler = AnzeigeKanalÜberEASYBusProgrammieren(ui16_Idx);
    }
    return s16_Fehler;
  }
  
  //******************************************************************
  public short AlleAnzeigeKanäleÜberEASYBusLesen()
  {
    short s16_Erg=0;
    for (ushort ui16_Idx=0; ui16_Idx<this.Kanäle.Length; ui16_Idx++ )
    {
      s16_Erg = AnzeigeKanalÜberEASYBusLesen(ui16_Idx);
    }
    return s16_Erg;
  }
	//******************************************************************
  #region SchaltAusgänge
  public short SchaltAusgangKanalIndexZuweisen(ushort param_ui16_SchaltAusgangIndex, ref ushort ref_ui16_KanalIndex)
  {
    // Clamps the channel index to 255, the value that marks an unused output. The clamp happens on
    // the caller's ref variable before sending.
    if (ref_ui16_KanalIndex > 255) ref_ui16_KanalIndex = 255;
	  short s16_Fehler=0;
    int i32 = ref_ui16_KanalIndex;
    double d32 = Convert.ToInt32(GerätespezifischeCodes.EB3000.ADR_SetzeSchaltausgangKanal1 + param_ui16_SchaltAusgangIndex);
    short s16_Erg = EASYBUSFunctions.Functions.Transmit(Convert.ToInt16(this.PhysikalischeAdresse), EBTransmitFunktion.ProduktspezifischeFunktionen, ref s16_Fehler, ref d32, ref i32);
	  if (s16_Erg >= (short)Fehlermeldungen.FelhlerCodes.Bereich.OK  )
	  {
      ref_ui16_KanalIndex = Convert.ToUInt16(i32);
      this.Schaltausgänge[param_ui16_SchaltAusgangIndex].KanalIndex = ref_ui16_KanalIndex;
	  }
		else
    {
			ErrorMessage = EASYBUSFunctions.Functions.GetErrorMessage(s16_Erg, d32, (short)Sprache);
      ErrorMessage += "\n SchaltAusgangKanalIndexZuweisen " + "SchaltausgangIndex:" + param_ui16_SchaltAusgangIndex.ToString() + ", KanalIndex:" + ref_ui16_KanalIndex.ToString();
      ErrorMessage += "\n Knoten Seriennummer:" + EASYBUSFunctions.Conversions.GetIDNumberAsString(Convert.ToInt32(this.SerienNummer)) + ", BasisAdresse:" + this.BasisAdresse.ToString();
	    FehlerAuslösen(ErrorMessage);
    }
    return s16_Erg;
  }
  //******************************************************************
  public short SchaltAusgangKanalIndexLesen(ushort param_ui16_SchaltAusgangIndex, out ushort out_ui16_KanalIndex)
  {
    out_ui16_KanalIndex = 0xFFFF;
    short s16_Fehler=0;
    int i32 = 0;
    double d32 = Convert.ToInt32(GerätespezifischeCodes.EB3000.ADR_LeseSchaltausgangKanal1 + param_ui16_SchaltAusgangIndex);
    short s16_Erg = EASYBUSFunctions.Functions.Transmit(Convert.ToInt16(this.PhysikalischeAdresse), EBTransmitFunktion.ProduktspezifischeFunktionen, ref s16_Fehler, ref d32, ref i32);
	  if (s16_Erg >= (short)Fehlermeldungen.FelhlerCodes.Bereich.OK  )
	  {
      out_ui16_KanalIndex = Convert.ToUInt16(i32);
      this.Schaltausgänge[param_ui16_SchaltAusgangIndex].KanalIndex = Convert.ToUInt16(i32);
	  }
		else
    {
			ErrorMessage = EASYBUSFunctions.Functions.GetErrorMessage(s16_Erg, d32, (short)Sprache);
      ErrorMessage += "\n SchaltAusgangKanalIndexLesen " + "SchaltausgangIndex:" + param_ui16_SchaltAusgangIndex.ToString() + ", KanalIndex:" + out_ui16_KanalIndex.ToString();
      ErrorMessage += "\n Knoten Seriennummer:" + EASYBUSFunctions.Conversions.GetIDNumberAsString(Convert.ToInt32(this.SerienNummer)) + ", BasisAdresse:" + this.BasisAdresse.ToString();
	    FehlerAuslösen(ErrorMessage);
    }
    return s16_Erg;
  }
  //******************************************************************
  public short SchaltAusgangEinSchaltPunktZuweisen(ushort param_ui16_SchaltAusgangIndex, ref double ref_dbl_EinSchaltPunkt)
  {
    short s16_Fehler=0;
    // Switch points use dedicated transmit functions, with the output index in the int slot and
    // the value in the double slot. This is the reverse of the switching-function commands.
    int i32 = param_ui16_SchaltAusgangIndex;
    double d32 = ref_dbl_EinSchaltPunkt;
    short s16_Erg = EASYBUSFunctions.Functions.Transmit(Convert.ToInt16(this.PhysikalischeAdresse), EBTransmitFunktion.EinSchaltPunkt_setzen, ref s16_Fehler, ref d32, ref i32);
	  if (s16_Erg >= (short)Fehlermeldungen.FelhlerCodes.Bereich.OK  )
	  {
      // Takes the device's echoed double as the value actually set.
      ref_dbl_EinSchaltPunkt = d32;
      this.Schaltausgänge[param_ui16_SchaltAusgangIndex].EinSchaltPunkt = d32;
	  }
		else
    {
			ErrorMessage = EASYBUSFunctions.Functions.GetErrorMessage(s16_Erg, d32, (short)Sprache);
      ErrorMessage += "\n SchaltAusgangEinSchaltPunktZuweisen " + "SchaltausgangIndex:" + param_ui16_SchaltAusgangIndex.ToString() + ", EinSchaltPunkt:" + ref_dbl_EinSchaltPunkt.ToString();
      ErrorMessage += "\n Knoten Seriennummer:" + EASYBUSFunctions.Conversions.GetIDNumberAsString(Convert.ToInt32(this.SerienNummer)) + ", BasisAdresse:" + this.BasisAdresse.ToString();
	    FehlerAuslösen(ErrorMessage);
    }
    return s16_Erg;
  }
  //******************************************************************
  public short SchaltAusgangEinSchaltPunktLesen(ushort param_ui16_SchaltAusgangIndex, out double out_dbl_EinSchaltPunkt)
  {
    short s16_Fehler=0;
    int i32 = param_ui16_SchaltAusgangIndex;
    double d32 = 0.0;
    out_dbl_EinSchaltPunkt = 0.0;
    // The read sends 0.0 in the double slot, and the device's reply replaces it.
    short s16_Erg = EASYBUSFunctions.Functions.Transmit(Convert.ToInt16(this.PhysikalischeAdresse), EBTransmitFunktion.EinSchaltPunkt_lesen, ref s16_Fehler, ref d32, ref i32);
	  if (s16_Erg >= (short)Fehlermeldungen.FelhlerCodes.Bereich.OK  )
	  {
      out_dbl_EinSchaltPunkt = d32;
      this.Schaltausgänge[param_ui16_SchaltAusgangIndex].EinSchaltPunkt = d32;
	  }
		else
    {
			ErrorMessage = EASYBUSFunctions.Functions.GetErrorMessage(s16_Erg, d32, (short)Sprache);
      ErrorMessage += "\n SchaltAusgangEinSchaltPunktLesen " + "SchaltausgangIndex:" + param_ui16_SchaltAusgangIndex.ToString() + ", EinSchaltPunkt:" + out_dbl_EinSchaltPunkt.ToString();
      ErrorMessage += "\n Knoten Seriennummer:" + EASYBUSFunctions.Conversions.GetIDNumberAsString(Convert.ToInt32(this.SerienNummer)) + ", BasisAdresse:" + this.BasisAdresse.ToString();
	    FehlerAuslösen(ErrorMessage);
    }
    return s16_Erg;
  }
  //******************************************************************
  public short SchaltAusgangAusSchaltPunktZuweisen(ushort param_ui16_SchaltAusgangIndex, ref double ref_dbl_AusSchaltPunkt)
  {
    short s16_Fehler=0;
    int i32 = param_ui16_SchaltAusgangIndex;
    double d32 = ref_dbl_AusSchaltPunkt;
    short s16_Erg = EASYBUSFunctions.Functions.Transmit(Convert.ToInt16(this.PhysikalischeAdresse), EBTransmitFunktion.AusSchaltPunkt_setzen, ref s16_Fehler, ref d32, ref i32);
	  if (s16_Erg >= (short)Fehlermeldungen.FelhlerCodes.Bereich.OK  )
	  {
      ref_dbl_AusSchaltPunkt = d32;
      this.Schaltausgänge[param_ui16_SchaltAusgangIndex].AusSchaltPunkt = d32;
	  }
		else
    {
			ErrorMessage = EASYBUSFunctions.Functions.GetErrorMessage(s16_Erg, d32, (short)Sprache);
      ErrorMessage += "\n SchaltAusgangAusSchaltPunktZuweisen " + "SchaltausgangIndex:" + param_ui16_SchaltAusgangIndex.ToString() + ", AusSchaltPunkt:" + ref_dbl_AusSchaltPunkt.ToString();
      ErrorMessage += "\n Knoten Seriennummer:" + EASYBUSFunctions.Conversions.GetIDNumberAsString(Convert.ToInt32(this.SerienNummer)) + ", BasisAdresse:" + this.BasisAdresse.ToString();
	    FehlerAuslösen(ErrorMessage);
    }
    return s16_Erg;
  }
  //******************************************************************
  public short SchaltAusgangAusSchaltPunktLesen(ushort param_ui16_SchaltAusgangIndex, out double out_dbl_AusSchaltPunkt)
  {
    short s16_Fehler=0;
    int i32 = param_ui16_SchaltAusgangIndex;
    double d32 = 0.0;
    out_dbl_AusSchaltPunkt = 0.0;
    short s16_Erg = EASYBUSFunctions.Functions.Transmit(Convert.ToInt16(this.PhysikalischeAdresse), EBTransmitFunktion.AusSchaltPunkt_lesen, ref s16_Fehler, ref d32, ref i32);
	  if (s16_Erg >= (short)Fehlermeldungen.FelhlerCodes.Bereich.OK  )
	  {
      out_dbl_AusSchaltPunkt = d32;
      this.Schaltausgänge[param_ui16_SchaltAusgangIndex].AusSchaltPunkt = d32;
	  }
		else
    {
			ErrorMessage = EASYBUSFunctions.Functions.GetErrorMessage(s16_Erg, d32, (short)Sprache);
      ErrorMessage += "\n SchaltAusgangAusSchaltPunktLesen " + "SchaltausgangIndex:" + param_ui16_SchaltAusgangIndex.ToString() + ", AusSchaltPunkt:" + out_dbl_AusSchaltPunkt.ToString();
      ErrorMessage += "\n Knoten Seriennummer:" + EASYBUSFunctions.Conversions.GetIDNumberAsString(Convert.ToInt32(this.SerienNummer)) + ", BasisAdresse:" + this.BasisAdresse.ToString();
	    FehlerAuslösen(ErrorMessage);
    }
    return s16_Erg;
  }
  //******************************************************************
  public short SchaltAusgangVerzögerungZuweisen(ushort param_ui16_SchaltAusgangIndex, ref double ref_dbl_Verzögerung)
  {
    short s16_Fehler=0;
    int i32 = param_ui16_SchaltAusgangIndex;
    double d32 = ref_dbl_Verzögerung;
    short s16_Erg = EASYBUSFunctions.Functions.Transmit(Convert.ToInt16(this.PhysikalischeAdresse), EBTransmitFunktion.Verzoegerung_setzen, ref s16_Fehler, ref d32, ref i32);
	  if (s16_Erg >= (short)Fehlermeldungen.FelhlerCodes.Bereich.OK  )
	  {
      ref_dbl_Verzögerung = d32;
      this.Schaltausgänge[param_ui16_SchaltAusgangIndex].Verzögerung = d32;
	  }
		else
    {
			ErrorMessage = EASYBUSFunctions.Functions.GetErrorMessage(s16_Erg, d32, (short)Sprache);
      ErrorMessage += "\n SchaltAusgangVerzögerungZuweisen " + "SchaltausgangIndex:" + param_ui16_SchaltAusgangIndex.ToString() + ", Verzögerung:" + ref_dbl_Verzögerung.ToString();
      ErrorMessage += "\n Knoten Seriennummer:" + EASYBUSFunctions.Conversions.GetIDNumberAsString(Convert.ToInt32(this.SerienNummer)) + ", BasisAdresse:" + this.BasisAdresse.ToString();
	    FehlerAuslösen(ErrorMessage);
    }
    return s16_Erg;
  }
  //******************************************************************
  public short SchaltAusgangVerzögerungLesen(ushort param_ui16_SchaltAusgangIndex, out double out_dbl_Verzögerung)
  {
    short s16_Fehler=0;
    int i32 = param_ui16_SchaltAusgangIndex;
    double d32 = 0.0;
    out_dbl_Verzögerung = 0.0;
    short s16_Erg = EASYBUSFunctions.Functions.Transmit(Convert.ToInt16(this.PhysikalischeAdresse), EBTransmitFunktion.Verzoegerung_lesen, ref s16_Fehler, ref d32, ref i32);
	  if (s16_Erg >= (short)Fehlermeldungen.FelhlerCodes.Bereich.OK  )
	  {
      out_dbl_Verzögerung = d32;
      this.Schaltausgänge[param_ui16_SchaltAusgangIndex].Verzögerung = d32;
	  }
		else
    {
			ErrorMessage = EASYBUSFunctions.Functions.GetErrorMessage(s16_Erg, d32, (short)Sprache);
      ErrorMessage += "\n SchaltAusgangVerzögerungLesen " + "SchaltausgangIndex:" + param_ui16_SchaltAusgangIndex.ToString() + ", Verzögerung:" + out_dbl_Verzögerung.ToString();
      ErrorMessage += "\n Knoten Seriennummer:" + EASYBUSFunctions.Conversions.GetIDNumberAsString(Convert.ToInt32(this.SerienNummer)) + ", BasisAdresse:" + this.BasisAdresse.ToString();
	    FehlerAuslösen(ErrorMessage);
    }
    return s16_Erg;
  }

  //******************************************************************
  public short SchaltAusgangSchaltFunktionZuweisen(ushort param_ui16_SchaltAusgangIndex, ref ushort ref_ui16_SchaltFunktion)
  {
    // Clamps the function code to 255 on the caller's ref variable before sending.
    if (ref_ui16_SchaltFunktion > 255) ref_ui16_SchaltFunktion = 255;
    short s16_Fehler=0;
    int i32 = ref_ui16_SchaltFunktion;
    double d32 = param_ui16_SchaltAusgangIndex;
    // The switching function has its own command code. The output index goes in the double slot
    // and the function goes in the int slot.
    short s16_Erg = EASYBUSFunctions.Functions.Transmit(Convert.ToInt16(this.PhysikalischeAdresse), EBTransmitFunktion.au8_EB3000SetOutputFunction, ref s16_Fehler, ref d32, ref i32);
	  if (s16_Erg >= (short)Fehlermeldungen.FelhlerCodes.Bereich.OK  )
	  {
      ref_ui16_SchaltFunktion = Convert.ToUInt16(i32);
      this.Schaltausgänge[param_ui16_SchaltAusgangIndex].SchaltFuntkion = ref_ui16_SchaltFunktion;
	  }
		else
    {
			ErrorMessage = EASYBUSFunctions.Functions.GetErrorMessage(s16_Erg, d32, (short)Sprache);
      ErrorMessage += "\n SchaltAusgangSchaltFunktionZuweisen " + "SchaltausgangIndex:" + param_ui16_SchaltAusgangIndex.ToString() + ", SchaltFunktion:" + ref_ui16_SchaltFunktion.ToString();
      ErrorMessage += "\n Knoten Seriennummer:" + EASYBUSFunctions.Conversions.GetIDNumberAsString(Convert.ToInt32(this.SerienNummer)) + ", BasisAdresse:" + this.BasisAdresse.ToString();
	    FehlerAuslösen(ErrorMessage);
    }
    return s16_Erg;
  }
  //******************************************************************
  public short SchaltAusgangSchaltFunktionLesen(ushort param_ui16_SchaltAusgangIndex, out ushort out_ui16_SchaltFunktion)
  {
    short s16_Fehler=0;
    int i32 = 0;
    double d32 = param_ui16_SchaltAusgangIndex;
    out_ui16_SchaltFunktion = 0;
    // This read also uses the switching function's own command code, with the output index in the
    // double slot.
    short s16_Erg = EASYBUSFunctions.Functions.Transmit(Convert.ToInt16(this.PhysikalischeAdresse), EBTransmitFunktion.au8_EB3000GetOutputFunction, ref s16_Fehler, ref d32, ref i32);
	  if (s16_Erg >= (short)Fehlermeldungen.FelhlerCodes.Bereich.OK  )
	  {
      out_ui16_SchaltFunktion = Convert.ToUInt16(i32);
      this.Schaltausgänge[param_ui16_SchaltAusgangIndex].SchaltFuntkion = Convert.ToUInt16(i32);
	  }
		else
    {
			ErrorMessage = EASYBUSFunctions.Functions.GetErrorMessage(s16_Erg, d32, (short)Sprache);
      ErrorMessage += "\n SchaltAusgangSchaltFunktionLesen " + "SchaltausgangIndex:" + param_ui16_SchaltAusgangIndex.ToString() + ", SchaltFunktion:" + out_ui16_SchaltFunktion.ToString();
      ErrorMessage += "\n Knoten Seriennummer:" + EASYBUSFunctions.Conversions.GetIDNumberAsString(Convert.ToInt32(this.SerienNummer)) + ", BasisAdresse:" + this.BasisAdresse.ToString();
	    FehlerAuslösen(ErrorMessage);
    }
    return s16_Erg;
  }
  //******************************************************************
  public short AlleSchaltAusgängeÜberEASYBusLesen()
  {
    short s16_Fehler=0;
    for (ushort ui16_Idx=0; ui16_Idx<this.Schaltausgänge.Length; ui16_Idx++ )
    {
      ushort ui16_KanalIndex = 0;
      ushort ui16_SchaltFunktion = 0;
      double dbl_EinSchaltPunkt = 0.0;
      double dbl_AusSchaltPunkt = 0.0;
      double dbl_Verzögerung = 0.0;
      // Reads all 4 outputs. Each read fills the cache as a side effect, and the out values here
      // are discarded.
      s16_Fehler = SchaltAusgangÜberEASYBusEinLesen(ui16_Idx, out ui16_KanalIndex, out dbl_EinSchaltPunkt, out dbl_AusSchaltPunkt, out dbl_Verzögerung, out ui16_SchaltFunktion);
    }
    return s16_Fehler;
  }
  //******************************************************************
  public short AlleSchaltAusgängeÜberEASYBusProgrammieren()
  {
    short s16_Fehler=0;
    for (ushort ui16_Idx=0; ui16_Idx<this.Schaltausgänge.Length; ui16_Idx++ )
    {
      // Copies the cache into local variables because the setter takes them by reference. The
      // echoed values end up in the cache through the individual setters, not through these
      // locals.
      ushort KanalIndex = this.Schaltausgänge[ui16_Idx].KanalIndex;
      ushort SchaltFuntkion = this.Schaltausgänge[ui16_Idx].SchaltFuntkion;
      double EinSchaltPunkt = this.Schaltausgänge[ui16_Idx].EinSchaltPunkt;
      double AusSchaltPunkt = this.Schaltausgänge[ui16_Idx].AusSchaltPunkt;
      double Verzögerung = this.Schaltausgänge[ui16_Idx].Verzögerung;
      s16_Fehler = SchaltAusgangÜberEASYBusSetzen(ui16_Idx, ref KanalIndex, ref EinSchaltPunkt, ref AusSchaltPunkt, ref Verzögerung, ref SchaltFuntkion);
    }
    return s16_Fehler;
  }
  //******************************************************************
  private short SchaltAusgangÜberEASYBusEinLesen(ushort param_ui16_SchaltAusgangIndex, out ushort out_ui16_KanalIndex, out double out_dbl_EinSchaltPunkt, out double out_dbl_AusSchaltPunkt, out double out_dbl_Verzögerung, out ushort out_ui16_SchaltFunktion)
  {
    short s16_Fehler=0;
    out_ui16_KanalIndex = 0xFFFF;
    out_ui16_SchaltFunktion = 0xFFFF;
    out_dbl_EinSchaltPunkt = 0.0;
    out_dbl_AusSchaltPunkt = 0.0;
    out_dbl_Verzögerung = 0.0;
    // Reads channel index, function, delay, on point and off point in that order, and stops at the
    // first failure. Values not yet read keep their presets: 0xFFFF for the integers and 0.0 for
    // the doubles.
    s16_Fehler = SchaltAusgangKanalIndexLesen(param_ui16_SchaltAusgangIndex, out out_ui16_KanalIndex);
    if (s16_Fehler < (short)Fehlermeldungen.FelhlerCodes.Bereich.OK ) return s16_Fehler;
    s16_Fehler = SchaltAusgangSchaltFunktionLesen(param_ui16_SchaltAusgangIndex, out out_ui16_SchaltFunktion);
    if (s16_Fehler < (short)Fehlermeldungen.FelhlerCodes.Bereich.OK) return s16_Fehler;
    s16_Fehler = SchaltAusgangVerzögerungLesen(param_ui16_SchaltAusgangIndex, out out_dbl_Verzögerung);
    if (s16_Fehler < (short)Fehlermeldungen.FelhlerCodes.Bereich.OK) return s16_Fehler;
    s16_Fehler = SchaltAusgangEinSchaltPunktLesen(param_ui16_SchaltAusgangIndex, out out_dbl_EinSchaltPunkt);
    if (s16_Fehler < (short)Fehlermeldungen.FelhlerCodes.Bereich.OK) return s16_Fehler;
    s16_Fehler = SchaltAusgangAusSchaltPunktLesen(param_ui16_SchaltAusgangIndex, out out_dbl_AusSchaltPunkt);
    if (s16_Fehler < (short)Fehlermeldungen.FelhlerCodes.Bereich.OK) return s16_Fehler;
    return s16_Fehler;
  }
  //******************************************************************
  private short SchaltAusgangÜberEASYBusSetzen(ushort param_ui16_SchaltAusgangIndex, ref ushort ref_ui16_KanalIndex, ref double ref_dbl_EinSchaltPunkt, ref double ref_dbl_AusSchaltPunkt, ref double ref_dbl_Verzögerung, ref ushort ref_ui16_SchaltFunktion)
  {
    // Writes the channel index and delay first. Each step returns immediately on failure, so later
    // settings are not sent.
    short s16_Fehler = SchaltAusgangKanalIndexZuweisen(param_ui16_SchaltAusgangIndex, ref ref_ui16_KanalIndex);
    if (s16_Fehler < (short)Fehlermeldungen.FelhlerCodes.Bereich.OK) return s16_Fehler;
    s16_Fehler = SchaltAusgangVerzögerungZuweisen(param_ui16_SchaltAusgangIndex, ref ref_dbl_Verzögerung);
    if (s16_Fehler < (short)Fehlermeldungen.FelhlerCodes.Bereich.OK) return s16_Fehler;
    // Writes the function and both switch points only when the output points to a real channel.
    // After the clamp to 255, an unused output receives just its index and delay.
    if (ref_ui16_KanalIndex < 255)
    {
      s16_Fehler = SchaltAusgangSchaltFunktionZuweisen(param_ui16_SchaltAusgangIndex, ref ref_ui16_SchaltFunktion);
      if (s16_Fehler < (short)Fehlermeldungen.FelhlerCodes.Bereich.OK) return s16_Fehler;
      s16_Fehler = SchaltAusgangEinSchaltPunktZuweisen(param_ui16_SchaltAusgangIndex, ref ref_dbl_EinSchaltPunkt);
      if (s16_Fehler < (short)Fehlermeldungen.FelhlerCodes.Bereich.OK) return s16_Fehler;
      s16_Fehler = SchaltAusgangAusSchaltPunktZuweisen(param_ui16_SchaltAusgangIndex, ref ref_dbl_AusSchaltPunkt);
    }
    return s16_Fehler;
  }
  #endregion
	//******************************************************************
	//******************************************************************
   //******************************************************************
  public class cl_EB3000Kanal
  {
    //******************************************************************
    private ushort priv_ui16_SerienNummerLow  ;
    private ushort priv_ui16_SerienNummerHigh ;
    private ushort priv_ui16_Adresse          ;
    private ushort priv_ui16_EinheitenLEDs    ;
    private double priv_dbl_TimeOut           ;
    private double priv_dbl_AnzeigeDauer       ;
    private string priv_str_HilfsAnzeige       ;
	  
    /// <summary>
    /// HilfsAnzeige is left null, and the getter returns null until a read, write or import sets
    /// it.
    /// </summary>
    public cl_EB3000Kanal()
    {
      this.priv_ui16_SerienNummerLow  = 0xFFFF;
      this.priv_ui16_SerienNummerHigh = 0xFFFF;
      this.priv_ui16_Adresse          = 0xFFFF;
      this.priv_ui16_EinheitenLEDs    = 0xFFFF;
      this.priv_dbl_TimeOut           = 0.0   ;
      this.priv_dbl_AnzeigeDauer      = 0.0   ;
    }

    public uint SerienNummer
    {
    	// Combines the two halves with high in the upper 16 bits. The setter splits them the same
    	// way, so 0x00123456 round-trips to high 0x0012 and low 0x3456.
    	get {return ((uint)priv_ui16_SerienNummerHigh)<<16 | priv_ui16_SerienNummerLow;}
    	set {priv_ui16_SerienNummerHigh = (ushort)(value>>16); priv_ui16_SerienNummerLow  = (ushort)(value & 0xFFFF); }
    }
    
    public ushort SerienNummerLow
    {
    	get {return priv_ui16_SerienNummerLow;}
    	set {priv_ui16_SerienNummerLow = value;}
    }
    public ushort SerienNummerHigh
    {
    	get {return priv_ui16_SerienNummerHigh;}
    	set {priv_ui16_SerienNummerHigh = value;}
    }
    public ushort Adresse
    {
    	get {return priv_ui16_Adresse;}
    	set {priv_ui16_Adresse = value;}
    }
    public ushort EinheitenLEDs
    {
    	get {return priv_ui16_EinheitenLEDs;}
    	set {priv_ui16_EinheitenLEDs = value;}
    }
    public double TimeOut
    {
    	get {return priv_dbl_TimeOut;}
    	set {priv_dbl_TimeOut = value;}
    }
    public double AnzeigeDauer
    {
    	get {return priv_dbl_AnzeigeDauer;}
    	set {priv_dbl_AnzeigeDauer = value;}
    }
    
    
    public string HilfsAnzeige
    {
    	get {return priv_str_HilfsAnzeige;}
    	set {priv_str_HilfsAnzeige = value;}
    }
  }

  //******************************************************************
  public class cl_EB3000Schaltausgang
  {
    //******************************************************************
    private ushort priv_ui16_KanalIndex;
    private double priv_dbl_EinSchaltPunkt;
    private double priv_dbl_AusSchaltPunkt;
    private double priv_dbl_Verzögerung;
    private ushort priv_ui16_SchaltFuntkion;
	  
	  public cl_EB3000Schaltausgang()
	  {
	    // Starts KanalIndex at 0xFFFF, so the output counts as unused until it is configured. The
	    // delay is not set here and keeps the default 0.0 of a double field.
	    priv_ui16_KanalIndex = 0xFFFF;
	    priv_dbl_EinSchaltPunkt = 0.0;
	    priv_dbl_AusSchaltPunkt = 0.0;
	    priv_ui16_SchaltFuntkion = 0xFFFF;
	  }
    
    public ushort KanalIndex
    {
    	get {return priv_ui16_KanalIndex;}
    	set {priv_ui16_KanalIndex = value;}
    }
    public ushort SchaltFuntkion
    {
    	get {return priv_ui16_SchaltFuntkion;}
    	set {priv_ui16_SchaltFuntkion = value;}
    }
    public double EinSchaltPunkt
    {
    	get {return priv_dbl_EinSchaltPunkt;}
    	set {priv_dbl_EinSchaltPunkt = value;}
    }
    public double AusSchaltPunkt
    {
    	get {return priv_dbl_AusSchaltPunkt;}
    	set {priv_dbl_AusSchaltPunkt = value;}
    }
    public double Verzögerung
    {
    	get {return priv_dbl_Verzögerung;}
    	set {priv_dbl_Verzögerung = value;}
    }
  }
	//******************************************************************
	//******************************************************************
   //******************************************************************
  //******************************************************************

   //******************************************************************
  #region Daten_einlesen_und_programmieren 
  public event System.EventHandler evh_FortschrittDerEB3000Porgrammierung;
  /// <summary>
  /// die abgeleitete Klasse muss noch ihre eigenen Parameter einlesen, es werden auch hier sie Module eingelesen
  /// </summary>
  public short AlleDatenÜberEASYBusLesen()
  {
	  // Reads in a fixed order: the base data, outputs, repeater slots and channels, then modules.
	  // The repeater read must come before the module scan, which walks the freshly read repeater
	  // slots. Only the final status is kept.
	  short s16_Fehler = base.AlleDatenÜberEASYBusLesen();
    s16_Fehler = AlleSchaltAusgängeÜberEASYBusLesen();
    s16_Fehler = AlleRepeaterAdressenÜberEASYBusLesen();
    s16_Fehler = AlleAnzeigeKanäleÜberEASYBusLesen();
    // Module einlesen
    foreach (ushort ui16_RepeaterAddress in this.RepeaterKanäle)
    {
      // Skips slots holding 0xFF, which the programming code writes for unused ports. Any other
      // value, including 0xFFFF, is queried.
      if (ui16_RepeaterAddress != 0xFF)
      {
        // MODULE lesen
        short FehlerCode = 0;
        double double_egal      = 0;
        int int_Value = 0;
        // Asks the device at the repeater address for its serial number. The address is cast to
        // short, and the reply arrives in the int slot.
        s16_Fehler = EASYBUSFunctions.Functions.Transmit((short)ui16_RepeaterAddress, EBTransmitFunktion.Konflikt_Serialnummer_auslesen, ref FehlerCode, ref double_egal, ref int_Value);
        if ( s16_Fehler >=(short)Fehlermeldungen.FelhlerCodes.Bereich.OK )
        {
          uint ui32_SerienNummer = (uint)Convert.ToInt32(int_Value);
		      cl_EASYBusModul MeinModul = new cl_EASYBusModul(ui32_SerienNummer, ui16_RepeaterAddress);
          // Adds a module built from the reply. A module already known by serial number is not
          // added again, so repeated reads do not create duplicates.
          this.ModulHinzufügen(MeinModul);
        }
      }
    }
    // Reads each module's own data in array order, and returns the last module's status, or the
    // channel status when there are no modules.
    for (short i16_Schleifenzähler=0; i16_Schleifenzähler<this.EASYBusModule.Length; i16_Schleifenzähler++)
    {
      // Raises the progress event asynchronously, passing the boxed module index as the sender and
      // no event arguments. Delegate BeginInvoke requires exactly one subscriber and throws if
      // there are several.
      if (evh_FortschrittDerEB3000Porgrammierung != null) evh_FortschrittDerEB3000Porgrammierung.BeginInvoke(i16_Schleifenzähler, null, null, null);
      s16_Fehler = this.EASYBusModule[i16_Schleifenzähler].AlleDatenÜberEASYBusLesen();
    }
    return s16_Fehler;
  }
  //******************************************************************
  /// <summary>
  /// die abgeleitete Klasse muss noch ihre eigenen Parameter programmieren, es werden auch hier sie Module programmiert
  /// </summary>
  public short AlleDatenÜberEASYBusProgrammieren()
  {
  	// The base programming call runs here and again in the return statement. The node tables are
  	// then sent in the order repeaters, channels, outputs, followed by each module.
  	base.AlleDatenÜberEASYBusProgrammieren();
    // Daten zum EB-Gerät übertragen
    AlleRepeaterAdressenÜberEASYBusProgrammieren();
    // Anzeigekanäle übertragen
    AlleAnzeigeKanäleÜberEASYBusProgrammiern();
    // Schaltausgänge übertragen
    AlleSchaltAusgängeÜberEASYBusProgrammieren();
    // Module programmieren
    for (short i16_Schleifenzähler=0; i16_Schleifenzähler<this.EASYBusModule.Length; i16_Schleifenzähler++)
    {
      if (evh_FortschrittDerEB3000Porgrammierung != null) evh_FortschrittDerEB3000Porgrammierung.BeginInvoke(i16_Schleifenzähler, null, null, null);
      EASYBusModule[i16_Schleifenzähler].AlleDatenÜberEASYBusProgrammieren();
    }
    return base.AlleDatenÜberEASYBusProgrammieren();
  }

  public string XMLDescribtion
	{
	  get
	  {
	    // Builds the XML fragment by string concatenation. Bezeichner and HilfsAnzeige are escaped
	    // with SecurityElement.Escape, and numbers use the current culture's ToString.
	    string XMLDaten = "<Knoten ";
		  XMLDaten +=  "Seriennummer=\"" + str_SerienNummer + "\" ";
		  XMLDaten +=  "Type=\"" + str_Type + "\" ";
		  XMLDaten +=  "Version=\"" + this.VersionsNummer.ToString("0.00") + "\" ";
		  XMLDaten +=  "Adresse=\"" + this.Adresse.ToString("000") + "\" ";
		  XMLDaten +=  "Bezeichner=\"" + System.Security.SecurityElement.Escape(this.Bezeichner.ToString()) + "\">";
	
		  XMLDaten += "\n\t<RepeaterKanaele>\n";
		  short i = 0;
      foreach (ushort ui16_RepeaterAdresse in this.priv_ui16_Arr_RepeaterKanäle)
      {
        // Writes only slots below 255 and names each after its index, such as Kanal03. The unused
        // values 0xFF and 0xFFFF are omitted, and the import leaves those slots at their existing
        // values.
        if (ui16_RepeaterAdresse < 255)
        {
      		XMLDaten += "\t\t<Kanal" + i.ToString("00") + " ";
      		XMLDaten += "Adresse=\""			+ ui16_RepeaterAdresse.ToString("000") + "\"/>\n";
        }
        i++;
      }
		  XMLDaten += "\t</RepeaterKanaele>\n";
		
		  XMLDaten += "\t<AnzeigeKanaele>\n";
		  i = 0;
		  foreach (cl_EASYBusKnoten.cl_EB3000Kanal aKanal in this.Kanäle)
		  {
		    // Exports only channels with an address below 255. The element name carries the
		    // channel index, which the import parses back.
		    if (aKanal.Adresse < 255)
		    {
		      XMLDaten += "\t\t<Kanal" + i.ToString("00") + " ";
	        XMLDaten +=  "ModulSeriennummerHigh=\"" + EASYBUSFunctions.Conversions.GetHexString(aKanal.SerienNummerHigh) + "\" ";
		      XMLDaten +=  "ModulSeriennummerLow=\"" + EASYBUSFunctions.Conversions.GetHexString(aKanal.SerienNummerLow) + "\" ";
		      XMLDaten +=  "ModulAdresse=\""			+ aKanal.Adresse.ToString("000") + "\" ";
		      XMLDaten +=  "AnzeigeDauer=\""			+ aKanal.AnzeigeDauer.ToString() + "\" ";
		      XMLDaten +=  "TimeOut=\""						+ aKanal.TimeOut.ToString() + "\" ";
		      XMLDaten +=  "HilfsAnzeige=\""			+ System.Security.SecurityElement.Escape(aKanal.HilfsAnzeige) + "\" ";
		      XMLDaten +=  "EinheitenLEDs=\""			+ aKanal.EinheitenLEDs.ToString("00") + "\"/>\n";
		    }
		    i++;
		  }
		  XMLDaten += "\t</AnzeigeKanaele>\n";
	
		  XMLDaten += "\t<Schaltausgaenge>\n";
		  i = 0;
		  foreach (cl_EASYBusKnoten.cl_EB3000Schaltausgang aSchaltAusgang in this.Schaltausgänge)
		  {
		    // Exports only outputs whose KanalIndex is below 255, again named by index, such as
		    // Schaltausgang02.
		    if (aSchaltAusgang.KanalIndex < 255)
		    {
		      XMLDaten += "\t\t<Schaltausgang" + i.ToString("00") + " ";
		      XMLDaten += "KanalIndex=\"" + aSchaltAusgang.KanalIndex.ToString("00") + "\" ";
		      XMLDaten += "EinSchaltPunkt=\"" + aSchaltAusgang.EinSchaltPunkt.ToString() + "\" ";
		      XMLDaten += "AusSchaltPunkt=\"" + aSchaltAusgang.AusSchaltPunkt.ToString() + "\" ";
		      XMLDaten += "Verzoegerung=\"" + aSchaltAusgang.Verzögerung.ToString() + "\" ";
		      XMLDaten += "SchaltFuntkion=\"" + aSchaltAusgang.SchaltFuntkion.ToString() + "\"/>\n";
		    }
		    i++;
		  }
		  XMLDaten += "\t</Schaltausgaenge>\n";
		
		  XMLDaten += "\t<Module>\n";
      // Any exception from a module's XML is swallowed, so the Module section may be cut short
      // while the document still closes properly.
      try
      {
	      foreach (cl_EASYBusModul aModul in this.EASYBusModule )
	      {
		      XMLDaten += "\t\t" + aModul.XMLDescribtion + "\n";
	      }
      }catch(Exception){}
		  XMLDaten += "\t</Module>\n";
		  XMLDaten += "</Knoten>";
	    return XMLDaten;
	  }
	}
	//************************************************
	public bool XMLDatenEinlesenUndÜbernehmen(ref XmlReader ref_XMLReader)
	{
	  try
	  {
		  // Reads the node attributes first. Convert throws on malformed values, and the catch
		  // below turns that into a false result.
		  double VersionsNummer = System.Convert.ToDouble(ref_XMLReader.GetAttribute("Version"));
		  ushort i16Adresse = System.Convert.ToUInt16(ref_XMLReader.GetAttribute("Adresse"));
		  string str_Seriennummer = ref_XMLReader.GetAttribute("Seriennummer");
		  uint   ui32_Seriennummer = System.Convert.ToUInt32(EASYBUSFunctions.Conversions.GetIDNumberFromString(str_Seriennummer));
		  string str_Bezeichner   = ref_XMLReader.GetAttribute("Bezeichner");
	
		  this.SerienNummer = ui32_Seriennummer;
		  // Goes through the BasisAdresse setter, so 3 becomes 1020 while an exported full address
		  // such as 1020 stays as it is.
		  this.BasisAdresse = i16Adresse;
		  this.Bezeichner = str_Bezeichner;
		  this.VersionsNummer = VersionsNummer;
	
		  // Moves into the node's children. The sections must appear in the order RepeaterKanaele,
		  // AnzeigeKanaele, Schaltausgaenge, Module, and each may be absent because its Name is
		  // checked before reading.
		  ref_XMLReader.ReadStartElement();
		  if(ref_XMLReader.Name == "RepeaterKanaele")
		  {
			  ref_XMLReader.ReadStartElement();
			  while(ref_XMLReader.IsStartElement())
			  {
				  // Takes the index from the element name, so Kanal07 gives 7. An index of 25 or
				  // more throws, and the whole import returns false.
				  int i16 = System.Convert.ToInt16(ref_XMLReader.Name.Replace("Kanal",""));
          this.RepeaterKanäle[i16] = System.Convert.ToUInt16(ref_XMLReader.GetAttribute("Adresse"));
				  ref_XMLReader.ReadStartElement();
			  }
			  ref_XMLReader.ReadEndElement();
		  }
		  if(ref_XMLReader.Name == "AnzeigeKanaele")
		  {
			  ref_XMLReader.ReadStartElement();
			  while(ref_XMLReader.IsStartElement())
			  {
				  int i16 = System.Convert.ToInt16(ref_XMLReader.Name.Replace("Kanal",""));
          // Replaces the channel object, so fields that are missing from the XML fall back to the
          // constructor defaults.
          this.Kanäle[i16] = new cl_EB3000Kanal();
          // Parses the serial halves with base 16, so they must be plain hexadecimal digits.
          this.Kanäle[i16].SerienNummerLow = System.Convert.ToUInt16(ref_XMLReader.GetAttribute("ModulSeriennummerLow"), 16);
          this.Kanäle[i16].SerienNummerHigh = System.Convert.ToUInt16(ref_XMLReader.GetAttribute("ModulSeriennummerHigh"), 16);
          this.Kanäle[i16].Adresse = System.Convert.ToUInt16(ref_XMLReader.GetAttribute("ModulAdresse"));
          this.Kanäle[i16].AnzeigeDauer = System.Convert.ToDouble(ref_XMLReader.GetAttribute("AnzeigeDauer"));
          this.Kanäle[i16].TimeOut = System.Convert.ToDouble(ref_XMLReader.GetAttribute("TimeOut"));
          this.Kanäle[i16].HilfsAnzeige = ref_XMLReader.GetAttribute("HilfsAnzeige");
          this.Kanäle[i16].EinheitenLEDs = System.Convert.ToUInt16(ref_XMLReader.GetAttribute("EinheitenLEDs"));
				  ref_XMLReader.ReadStartElement();
			  }
			  ref_XMLReader.ReadEndElement();
		  }
		  if(ref_XMLReader.Name == "Schaltausgaenge")
		  {
			  ref_XMLReader.ReadStartElement();
			  while(ref_XMLReader.IsStartElement())
			  {
				  int i16 = System.Convert.ToInt16(ref_XMLReader.Name.Replace("Schaltausgang",""));
          this.Schaltausgänge[i16] = new cl_EB3000Schaltausgang();
          this.Schaltausgänge[i16].KanalIndex = System.Convert.ToUInt16(ref_XMLReader.GetAttribute("KanalIndex"));
          this.Schaltausgänge[i16].EinSchaltPunkt = System.Convert.ToDouble(ref_XMLReader.GetAttribute("EinSchaltPunkt"));
          this.Schaltausgänge[i16].AusSchaltPunkt = System.Convert.ToDouble(ref_XMLReader.GetAttribute("AusSchaltPunkt"));
          this.Schaltausgänge[i16].Verzögerung = System.Convert.ToDouble(ref_XMLReader.GetAttribute("Verzoegerung"));
          this.Schaltausgänge[i16].SchaltFuntkion = System.Convert.ToUInt16(ref_XMLReader.GetAttribute("SchaltFuntkion"));
				  ref_XMLReader.ReadStartElement();
			  }
			  ref_XMLReader.ReadEndElement();
		  }
		  if(ref_XMLReader.Name == "Module")
		  {
			  ref_XMLReader.ReadStartElement();
		    while(ref_XMLReader.IsStartElement())
		    {
	        // Creates a blank module and adds it only when its own XML parse succeeds. Duplicates
	        // are filtered by serial number in ModulHinzufügen.
	        cl_EASYBusModul tm_EASYBusModul = new cl_EASYBusModul(0,0);
	        if (tm_EASYBusModul.XMLDatenEinlesenUndÜbernehmen(ref ref_XMLReader))
	        {
	          this.ModulHinzufügen(tm_EASYBusModul);
	        }
		      ref_XMLReader.ReadStartElement();
		    }
		    ref_XMLReader.ReadEndElement();
		  }
	    // Consumes the node's closing tag, leaving the reader positioned after this node for the
	    // caller.
	    ref_XMLReader.ReadEndElement();
	    return true;
	  }
	  catch(Exception)
	  {
	  }
	  // Returns false for any exception during parsing. Values assigned before the failure stay in
	  // the object.
	  return false;
	}
  #endregion
    //******************************************************************
   //******************************************************************
   //******************************************************************

}
}
