/*
 * Saves a cl_EasyBusStruktur, this installation's program file information and a ProgrammSettings
 * into a tab-indented XML file, and rebuilds the structure and settings from such a file. The
 * writer emits a root EG_EB that holds PROGRAMM_INFORMATION, PROGRAMM_SETTINGS and one
 * SCHNITTSTELLE per port. Inside each port, UMWANDLER, PEGELWANDLER and BUSSTRUKTUR are nested one
 * within another, and BUSSTRUKTUR holds KNOTEN, CONTAINER_MODUL and MODUL elements. The reader
 * walks the same elements strictly in sequence with ReadStartElement and ReadEndElement, so any
 * change to element names, order or nesting on one side must be made on the other. Both public
 * methods return a Programmfehler code and, on an exception, overwrite their ref path and name
 * strings with error text.
 */
using System;
using System.Xml;
using System.IO;
using System.Diagnostics;

using EASYBUSCommands;
using EasybusKonfigurator;
using EASYBUSModule;
using EASYBUSFunctions;
using NeedfulThings;
using ErrorLogging;


namespace EASYBUS_XML_Parser
{
	/// <summary>
	/// Every member shown is static. StoreInformationInXMLFile and GetInformationFromXMLFile are
	/// the entry points, and each private helper writes or reads one kind of element for one of the
	/// two directions.
	/// </summary>
	class EASYBUS_XML_Writer
	{
		/// <summary>
		/// Writes the whole configuration to FilePathAndName, creating or replacing that file. On
		/// success it returns RESULT_OK. If an exception occurs after the writer exists, it returns
		/// GENERAL_EXCEPTION, puts the exception message into FilePathAndName and empties
		/// ProgrammName, so callers must not reuse those variables as a path and a name after a
		/// failure.
		/// </summary>
		public static Programmfehler StoreInformationInXMLFile( cl_EasyBusStruktur param_EBStruktur
		                                                     , ref string FilePathAndName
		                                                     , ref string ProgrammName
		                                                     , ProgrammSettings param_ProgrammSettings )
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			// Tab indentation only adds whitespace between elements; the reader sets
			// IgnoreWhitespace, so this layout has no effect on reading the file back.
			settings.Indent = true;
			settings.IndentChars = "\t";
			settings.NewLineOnAttributes = true;

			// Created before the try, so an exception from Create itself, for example for a path
			// that cannot be written, reaches the caller directly instead of becoming
			// GENERAL_EXCEPTION.
			XmlWriter XmlWriter = XmlWriter.Create( FilePathAndName, settings );
			try
			{
				// The root start tag is never read by name: the reader jumps past it with
				// ReadToFollowing to PROGRAMM_INFORMATION and reads only its end tag, after the
				// last port.
				XmlWriter.WriteStartElement( "EG_EB" );

				// allgemeine Programminformationen werden in die XML-Datei geschrieben
				WriteProgrammInformationToXMLFile( XmlWriter, ProgrammName );

				// und ab dem wichtigen Teil geht es dann los
				WriteProgrammSettingsToXMLFile( XmlWriter, param_ProgrammSettings );

				// One SCHNITTSTELLE is written per entry of ComPorts, in array order; the reader
				// creates ports in file order and finds each again by its name.
				for (Int16 i16_ComPort=0; i16_ComPort<param_EBStruktur.ComPortCount; i16_ComPort++)
				{
					// Both counts are taken once per port and bound the node loop and both module
					// loops below.
					Int16 i16_ModuleCount = param_EBStruktur.ComPorts[i16_ComPort].ModuleCount;
					Int16 i16_NodeCount = param_EBStruktur.ComPorts[i16_ComPort].NodeCount;

					XmlWriter.WriteStartElement( "SCHNITTSTELLE" );

					EventLogging.WriteEventLog( "Writeing ComPort", EventLogEntryType.Information );

					// Hier die restlichen Informationen zur COM_PORT-Struktur

					XmlWriter.WriteElementString( "SCHNITTSTELLEN_NAME", param_EBStruktur.ComPorts[i16_ComPort].Name );

					// The index written here comes from looking the port up by its number; the
					// reader reads it only to move past it, and does the same with
					// SCHNITTSTELLEN_NUMMER.
					XmlWriter.WriteElementString( "SCHNITTSTELLEN_INDEX",
					                              param_EBStruktur.GetComPortIndex(param_EBStruktur.ComPorts[i16_ComPort].Number).ToString() );

					XmlWriter.WriteElementString( "SCHNITTSTELLEN_NUMMER", param_EBStruktur.ComPorts[i16_ComPort].Number.ToString() );

					XmlWriter.WriteElementString( "SCHNITTSTELLEN_BAUDRATE", param_EBStruktur.ComPorts[i16_ComPort].BaudRate.ToString() );

					// UMWANDLER is left open. PEGELWANDLER is written inside it and BUSSTRUKTUR
					// inside that, and all three are closed together with SCHNITTSTELLE at the end
					// of the port. The reader consumes the same nesting with four ReadEndElement
					// calls.
					XmlWriter.WriteStartElement( "UMWANDLER" );

					// The reader compares this element with the exact text JA and only then
					// expects UMWANDLER_NAME, UMWANDLER_VERSION and UMWANDLER_KEY to follow, so
					// these three must be written only in this branch.
					if ( param_EBStruktur.ComPorts[i16_ComPort].IsTransformerConnected )
					{
						XmlWriter.WriteElementString( "UMWANDLER_VORHANDEN", "JA" );
						XmlWriter.WriteElementString( "UMWANDLER_NAME",
						                              param_EBStruktur.ComPorts[i16_ComPort].TransformerName );

						// Written through ToString, so the decimal separator is whatever that
						// produces. The reader turns a dot into a comma before splitting, so 1.25
						// and 1,25 both read back as 1.25.
						XmlWriter.WriteElementString( "UMWANDLER_VERSION",
						                              param_EBStruktur.ComPorts[i16_ComPort].TransformerVersion.ToString() );

						XmlWriter.WriteElementString( "UMWANDLER_KEY", param_EBStruktur.ComPorts[i16_ComPort].TransformerImageKey );
					}
					else
					{
						XmlWriter.WriteElementString( "UMWANDLER_VORHANDEN", "NEIN" );
					}

					EventLogging.WriteEventLog( "Writeing Converter", EventLogEntryType.Information );

					// Written for every port, whether or not a transformer is present, because the
					// reader always expects PEGELWANDLER at this point.
					XmlWriter.WriteStartElement( "PEGELWANDLER" );

					// An empty name produces an element without content. The reader checks
					// IsEmptyElement here because ReadStartElement consumes such an element whole
					// and leaves no end tag to read.
					XmlWriter.WriteElementString( "PEGELWANDLER_NAME", param_EBStruktur.ComPorts[i16_ComPort].ConverterName );

					// The reader reads the type and the delay time back with ReadContentAsInt, so
					// both must come out as plain integer text; a negative delay is stored as 0 on
					// reading.
					XmlWriter.WriteElementString( "PEGELWANDLER_TYPE", param_EBStruktur.ComPorts[i16_ComPort].ConverterType.ToString() );

					XmlWriter.WriteElementString( "PEGELWANDLER_DELAYTIME", param_EBStruktur.ComPorts[i16_ComPort].ConverterDelayTime.ToString() );

					XmlWriter.WriteElementString( "PEGELWANDLER_KEY", param_EBStruktur.ComPorts[i16_ComPort].ConverterImageKey.ToString() );

					XmlWriter.WriteStartElement( "BUSSTRUKTUR" );

					// Both counts are informational. The reader loops over child elements until
					// the BUSSTRUKTUR end tag rather than using these numbers.
					XmlWriter.WriteElementString( "KNOTEN_ANZAHL", i16_NodeCount.ToString() );

					XmlWriter.WriteElementString( "MODUL_ANZAHL", i16_ModuleCount.ToString() );

					// wir gehen jeden eingebauten Basiseinheit und das daran angeschlossene Modul durch
					for (Int16 i16_Node=0; i16_Node<i16_NodeCount; i16_Node++)
					{
						EventLogging.WriteEventLog( "Writeing Node", EventLogEntryType.Information );

						XmlWriter.WriteStartElement( "KNOTEN" );

						// Nodes are accessed through casts to cl_BusBaseUnit, cl_SubModule and
						// cl_BusMember. A node object that one of these casts rejects throws
						// InvalidCastException, and the save ends with GENERAL_EXCEPTION.
						Int16 i16_tmpAttatchedModules = ((cl_BusBaseUnit)param_EBStruktur.ComPorts[i16_ComPort].Nodes[i16_Node]).AttatchedModules;
						// die Informationen zu diesem Modul auslesen und dasselbe in die XML-Datei schreiben

						XmlWriter.WriteElementString( "KNOTEN_ID",
						                              ((cl_SubModule)param_EBStruktur.ComPorts[i16_ComPort].Nodes[i16_Node]).ID_Number.ToString() );

						XmlWriter.WriteElementString( "KNOTEN_ADRESSE",
						                              ((cl_SubModule)param_EBStruktur.ComPorts[i16_ComPort].Nodes[i16_Node]).Address.ToString() );

						XmlWriter.WriteElementString( "KNOTEN_NAME",
						           					  ((cl_BusBaseUnit)param_EBStruktur.ComPorts[i16_ComPort].Nodes[i16_Node]).ModuleName );
						XmlWriter.WriteElementString( "KNOTEN_TYPE",
						                              ((cl_BusMember)param_EBStruktur.ComPorts[i16_ComPort].Nodes[i16_Node]).ModuleType );


						// XmlConvert formats the number independently of culture, with a dot,
						// which is the form ReadContentAsDouble accepts when the reader passes
						// over this value.
						XmlWriter.WriteElementString( "KNOTEN_VERSION",
						                              XmlConvert.ToString( ((cl_SubModule)param_EBStruktur.ComPorts[i16_ComPort].Nodes[i16_Node]).ModuleVersion ) );

						XmlWriter.WriteElementString( "KNOTEN_MODULANZAHL", i16_tmpAttatchedModules.ToString() );

						XmlWriter.WriteElementString( "KNOTEN_KEY", param_EBStruktur.ComPorts[i16_ComPort].Nodes[i16_Node].ImageKey );


						// wenn ein Modul an diese Basiseinheit
						// angeschlossen ist, dann die Informationen
						// ebenfalls in die XML-Datei schreiben
						if ( i16_tmpAttatchedModules > 0 )
						{
							// Scans all modules of the port rather than a list held by the node,
							// so modules appear under KNOTEN in the port's module order; each is
							// kept only when the node reports its ID as attached.
							for ( Int16 i16_Module=0; i16_Module<i16_ModuleCount; i16_Module++ )
							{
								   int tmpAttatchedModuleID =				//nur damit es in die Zeile passt
									  ((cl_SubModule)param_EBStruktur.ComPorts[i16_ComPort].Modules[i16_Module]).ID_Number;

								if ( ((cl_BusBaseUnit)param_EBStruktur.ComPorts[i16_ComPort].Nodes[i16_Node]).IsModuleAttatched(tmpAttatchedModuleID) )
								{
									// The result is used as an index into Modules and is treated
									// as not found when negative, which the check below filters
									// out.
									Int16 i16_ModuleIndex =			//nur damit es in die Zeile passt
										   param_EBStruktur.ComPorts[i16_ComPort].IsModuleAttached(tmpAttatchedModuleID);

									// Container members are skipped here because the container
									// they belong to writes them inside its own CONTAINER_MODUL;
									// writing them here as well would put them into the file
									// twice.
									if ( i16_ModuleIndex >= 0 && !((cl_BusModule)param_EBStruktur.ComPorts[i16_ComPort].Modules[i16_ModuleIndex]).IsContainerMember )
									{
										// Under a node, a module is written as a container when it
										// has attached modules; the bus-level loop below decides
										// by IsContainer instead.
										if ( ((cl_BusBaseUnit)param_EBStruktur.ComPorts[i16_ComPort].Modules[i16_ModuleIndex]).AttatchedModules > 0 )
										{
											WriteContainerModuleInformationToXMLFile( i16_ComPort, i16_ModuleIndex, XmlWriter, param_EBStruktur );
										}
										else
										{
											WriteModuleInformationToXMLFile( i16_ComPort, i16_ModuleIndex, XmlWriter, param_EBStruktur );
										}
									}
								}
							}
						}

						// Closes KNOTEN. Every module element for this node must be written before
						// this point, because the reader attaches to the node whatever it finds
						// between KNOTEN_KEY and this end tag.
						XmlWriter.WriteEndElement();
					}

					// Modul, welches vorher keinen TransformerID zugeordnet wurde,
					// hier nun in die Module-Struktur einfügen
					// am Anfang wurden alle Module, die einem virtuellen
					// Sytem-Module zugeordnet waren, diesen zugeordnet
					// nun müssen alle "Null-Module" bearbeitet werden

					for (Int16 i16_Module=0; i16_Module<i16_ModuleCount; i16_Module++)
					{
						// A second pass over the same modules writes, directly below BUSSTRUKTUR,
						// those that belong neither to a node nor to a container; node members
						// were written in the KNOTEN pass, and container members are written by
						// their container.
						cl_Module tmpModule = param_EBStruktur.ComPorts[i16_ComPort].Modules[i16_Module];

						// When reading, modules found at this level get IsKnotenMember false, so a
						// structure that is saved and reloaded reproduces this split between node
						// modules and bus-level modules.
						if (!((cl_BusModule)tmpModule).IsKnotenMember && !((cl_BusModule)tmpModule).IsContainerMember)
						{
							if (((cl_BusModule)tmpModule).IsContainer)
							{
								EventLogging.WriteEventLog( "Writeing Container Module", EventLogEntryType.Information );

								WriteContainerModuleInformationToXMLFile( i16_ComPort, i16_Module, XmlWriter, param_EBStruktur );
							}
							else
							{
								EventLogging.WriteEventLog( "Writeing Module", EventLogEntryType.Information );

								WriteModuleInformationToXMLFile( i16_ComPort, i16_Module, XmlWriter, param_EBStruktur );
							}
						}
					}

					// End tags close in the reverse order of opening, matching the four
					// ReadEndElement calls at the end of each port in the reader.
					XmlWriter.WriteEndElement();	// BUSSTRUKTUR
					XmlWriter.WriteEndElement();	// PEGELWANDLER
					XmlWriter.WriteEndElement();	// UMWANDLER
					XmlWriter.WriteEndElement();	// SCHNITTSTELLE
				}

				// Closes EG_EB after the last port.
				XmlWriter.WriteEndElement();


				// erstmal ist keine Fehlermeldung erfolgt
				XmlWriter.Close();
				// Close flushes the buffered output to the file before success is reported.
				return Programmfehler.RESULT_OK;
			}
			catch (Exception ex)
			{
				// The writer is closed on the error path too, so the file is released before the
				// error is reported.
				XmlWriter.Close();
				// The ref arguments carry the error back: FilePathAndName becomes the exception
				// message and ProgrammName is cleared.
				FilePathAndName = ex.Message;
				ProgrammName = "";

				String eventMessage;
				// The message and the stack trace are logged as one error entry.
				eventMessage = ex.Message + "\nStackTrace: " + ex.StackTrace;

			  	if ( eventMessage != null )
			  	{
					if ( eventMessage != "")
					{
						EventLogging.WriteEventLog( "MainException: " + eventMessage,
				        	                         EventLogEntryType.Error );
					}
				}

				// da eine Ausnahme auftrat muss dieser Fehler dem Programm gemeldet werden
				return Programmfehler.GENERAL_EXCEPTION;
			}
		}	// public static Commands.Programmfehler StoreInformationInXMLFile(...)


		/// <summary>
		/// Writes one MODUL element for the module at the given index of the given port. The eight
		/// child elements must stay in this order: ID, address, type, key, name, version,
		/// measurement kind, measurement unit, because ReadModuleInformation reads them in exactly
		/// that sequence. The first parameter is used as an index into ComPorts.
		/// </summary>
		private static void WriteModuleInformationToXMLFile( Int16 param_i16_ComPortNumber,
		                                                     Int16 param_i16_ModuleIndex,
		                                                     XmlWriter param_XmlWriter,
		                                                     cl_EasyBusStruktur param_EBStruktur )
		{
			param_XmlWriter.WriteStartElement( "MODUL" );

			       // Hier die Informationen zum Modul
			       // wenn möglich so, daß die Eigenschaften und die Variablen
			       // als Übernommen gekennzeichnet werden
			string tmpParameter =
						((cl_SubModule)param_EBStruktur.ComPorts[param_i16_ComPortNumber].Modules[ param_i16_ModuleIndex ]).ID_Number.ToString();

			param_XmlWriter.WriteElementString( "MODUL_ID", tmpParameter );

			tmpParameter = ((cl_SubModule)param_EBStruktur.ComPorts[param_i16_ComPortNumber].Modules[ param_i16_ModuleIndex ]).Address.ToString();

			param_XmlWriter.WriteElementString( "MODUL_ADRESSE", tmpParameter );

			tmpParameter = ((cl_BusMember)param_EBStruktur.ComPorts[param_i16_ComPortNumber].Modules[ param_i16_ModuleIndex ]).ModuleType.ToString();

			param_XmlWriter.WriteElementString( "MODUL_TYPE", tmpParameter );

			tmpParameter = param_EBStruktur.ComPorts[param_i16_ComPortNumber].Modules[ param_i16_ModuleIndex ].ImageKey.ToString();

			param_XmlWriter.WriteElementString( "MODUL_KEY", tmpParameter );

			// The name is taken only when its property is marked as read; otherwise an empty
			// MODUL_NAME is written, which the reader turns into an empty name.
			if ( ((cl_Eigenschaft)((cl_BusBaseUnit)param_EBStruktur.ComPorts[param_i16_ComPortNumber].Modules[ param_i16_ModuleIndex ])
			                         ._ModuleName).IsRead )
			{
				tmpParameter = ((cl_BusBaseUnit)param_EBStruktur.ComPorts[param_i16_ComPortNumber].Modules[ param_i16_ModuleIndex ]).
				                                                                            _ModuleName.Value.ToString();
			}
			else
			{
				tmpParameter = "";
			}

			// NUL characters are stripped because XmlWriter, which checks characters by default,
			// throws on them, and that exception would abort the whole save.
			param_XmlWriter.WriteElementString( "MODUL_NAME", tmpParameter.Replace( "\0", "") );


			if ( ((cl_Eigenschaft)((cl_BusBaseUnit)param_EBStruktur.ComPorts[param_i16_ComPortNumber].Modules[ param_i16_ModuleIndex ])
			                         ._ModuleName).IsRead )
			{
				tmpParameter = ((cl_SubModule)param_EBStruktur.ComPorts[param_i16_ComPortNumber].Modules[ param_i16_ModuleIndex ]).ModuleVersion.ToString();
			}
			else
			{
				tmpParameter = "";
			}

			// XmlConvert gives a culture-independent number such as 1.5, which the reader's
			// ReadContentAsDouble accepts; a culture-formatted 1,5 would make that read fail.
			tmpParameter = XmlConvert.ToString( ((cl_SubModule)param_EBStruktur.ComPorts[param_i16_ComPortNumber].Modules[ param_i16_ModuleIndex ]).ModuleVersion );

			param_XmlWriter.WriteElementString( "MODUL_VERSION", tmpParameter );

			if ( ((cl_Eigenschaft)((cl_BusBaseUnit)param_EBStruktur.ComPorts[param_i16_ComPortNumber].Modules[ param_i16_ModuleIndex ])
			                         ._ModuleName).IsRead )
			{
				tmpParameter = param_EBStruktur.ComPorts[param_i16_ComPortNumber].Modules[ param_i16_ModuleIndex ].DisplayMeasurment.Value.ToString();
			}
			else
			{
				tmpParameter = "";
			}

			tmpParameter = param_EBStruktur.ComPorts[param_i16_ComPortNumber].Modules[ param_i16_ModuleIndex ].DisplayMeasurment.Value.ToString();

			// ReadModuleInformation converts this text with Convert.ToInt16 outside any try, so it
			// must be integer text within Int16 range, or the exception escapes that method.
			param_XmlWriter.WriteElementString( "MODUL_MESSART", tmpParameter );

			if ( ((cl_Eigenschaft)((cl_BusBaseUnit)param_EBStruktur.ComPorts[param_i16_ComPortNumber].Modules[ param_i16_ModuleIndex ])
			                         ._ModuleName).IsRead )
			{
				tmpParameter = param_EBStruktur.ComPorts[param_i16_ComPortNumber].Modules[ param_i16_ModuleIndex ]
				                                                                          .DisplayMeasurementUnit.Value.ToString();
			}
			else
			{
				tmpParameter = "";
			}

			tmpParameter = param_EBStruktur.ComPorts[param_i16_ComPortNumber].Modules[ param_i16_ModuleIndex ]
			                               .DisplayMeasurementUnit.Value.ToString();

			// The same rule as for MODUL_MESSART applies: the reader converts this text back with
			// Convert.ToInt16.
			param_XmlWriter.WriteElementString( "MODUL_MESSEINHEIT", tmpParameter );



			param_XmlWriter.WriteEndElement();
		}


		/// <summary>
		/// Writes a CONTAINER_MODUL holding three header elements, then the container's own MODUL,
		/// then one MODUL per connected module found on the port. The main module must come first
		/// because the loading code treats slot 0 of what it reads as the container.
		/// </summary>
		private static void WriteContainerModuleInformationToXMLFile( Int16 param_i16_ComPortNumber,
		                                                              Int16 param_i16_ModuleIndex,
		                                                              XmlWriter param_XmlWriter,
		                                                              cl_EasyBusStruktur param_EBStruktur )
		{
			param_XmlWriter.WriteStartElement( "CONTAINER_MODUL" );

			Int16 i16_AttachedModules = ((cl_BusBaseUnit)param_EBStruktur.ComPorts[param_i16_ComPortNumber].Modules[ param_i16_ModuleIndex ])
			                                            .AttatchedModules;

			param_XmlWriter.WriteElementString( "CONTAINER_MAIN_ID",
			                                    ((cl_SubModule)param_EBStruktur.ComPorts[param_i16_ComPortNumber].Modules[ param_i16_ModuleIndex ]).ID_Number.ToString() );

			param_XmlWriter.WriteElementString( "CONTAINER_TYPE",
			                           ((cl_BusMember)param_EBStruktur.ComPorts[param_i16_ComPortNumber].Modules[ param_i16_ModuleIndex ]).ModuleType );

			// The count excludes the container's own MODUL, and the reader adds one to it: with
			// three connected modules, 3 is written and the reader prepares four slots.
			param_XmlWriter.WriteElementString( "CONTAINER_MODULANZAHL", i16_AttachedModules.ToString() );


			WriteModuleInformationToXMLFile( param_i16_ComPortNumber, param_i16_ModuleIndex, param_XmlWriter, param_EBStruktur );

			for ( Int16 i16_tmpConnectedModuleIndex=0; i16_tmpConnectedModuleIndex<i16_AttachedModules; i16_tmpConnectedModuleIndex++ )
			{
				// Connected IDs are fetched by position, from 0 up to the attached count minus
				// one.
				Int32 i32_tmpConnectedModuleID = ((cl_BusBaseUnit)param_EBStruktur.ComPorts[param_i16_ComPortNumber].Modules[ param_i16_ModuleIndex ])
				                                                 .GetConnectedModuleID(i16_tmpConnectedModuleIndex);
				Int16 i16_tmpModuleIndex = param_EBStruktur.ComPorts[param_i16_ComPortNumber].IsModuleAttached(i32_tmpConnectedModuleID);

				// An ID not found on the port is skipped, so fewer MODUL elements than the written
				// count plus one can follow. The reader then meets the CONTAINER_MODUL end tag
				// early and lowers its count once for each missing module.
				if ( i16_tmpModuleIndex >= 0 )
				{
					WriteModuleInformationToXMLFile( param_i16_ComPortNumber, i16_tmpModuleIndex, param_XmlWriter, param_EBStruktur );
				}
			}

			param_XmlWriter.WriteEndElement();
		}


		/// <summary>
		/// Writes one element per entry that GetSystemFileInformation returns for ProgrammName.
		/// Each element is named after the text before the first tab and holds the text after it.
		/// </summary>
		private static void WriteProgrammInformationToXMLFile( XmlWriter param_XmlWriter,
		                                                       string ProgrammName )
		{
			// Versionsnummern des Programms und der DLL's
			String[] tmpProgrammInformationStrings =
										Form1.ComputerSytem.GetSystemFileInformation(ProgrammName);

			param_XmlWriter.WriteStartElement( "PROGRAMM_INFORMATION" );
			for ( Int16 i=0; i < tmpProgrammInformationStrings.Length; i++ )
			{
				try
				{
					// An entry without a tab gives IndexOf -1, which Remove rejects with an
					// exception. The catch below logs it and leaves that entry out, while the
					// remaining entries are still written.
					String elementName = tmpProgrammInformationStrings[i].Remove(
						                  tmpProgrammInformationStrings[i].IndexOf( "\t" ) );

					String elementData = tmpProgrammInformationStrings[i].Remove(0,
						                 tmpProgrammInformationStrings[i].IndexOf( "\t" )+1 );

					// Trace: "Lib.dll\t1.0\r\n" becomes the name Lib and the data 1.0 and is
					// written as an element Lib containing 1.0. A name that is not a valid XML
					// name makes WriteElementString throw, and that entry is skipped in the same
					// way.
					elementName = elementName.Replace( ".dll", "" ).Replace( ".DLL", "" );
					elementData = elementData.Replace( "\n", "" ).Replace( "\r", "" );

					param_XmlWriter.WriteElementString( elementName, elementData );
				}
				catch (Exception ex)
				{
	                String eventMessage;
		            eventMessage = ex.Message + "\nStackTrace: " + ex.StackTrace;

		          	if ( eventMessage != null )
		          	{
		                if ( eventMessage != "")
		                {
		                	EventLogging.WriteEventLog( "MainException: " + eventMessage,
		                                	             EventLogEntryType.Error );
		                }
					}
				}
			}

			param_XmlWriter.WriteEndElement();
		}	// private static void WriteProgrammInformationToXMLFile(...)



		/// <summary>
		/// Writes the settings, one element each, in the fixed order that
		/// ReadProgrammSettingsFromXMLFile expects.
		/// </summary>
		private static void WriteProgrammSettingsToXMLFile( XmlWriter param_XmlWriter,
		                                                    ProgrammSettings param_ProgrammSettings )
		{
			param_XmlWriter.WriteStartElement( "PROGRAMM_SETTINGS" );

			param_XmlWriter.WriteElementString( "SELECTED_COM_PORT", param_ProgrammSettings.ComPortNumber.ToString() );

			// Booleans are written with ToString, which gives True or False. The reader compares
			// with the exact text True and treats anything else as false.
			param_XmlWriter.WriteElementString( "ALLOW_OVERWRITING_CHANNEL", param_ProgrammSettings.EB3000_AllowOverwritingChannel.ToString() );

			param_XmlWriter.WriteElementString( "ASK_WHEN_OVERWRITING_CHANNEL", param_ProgrammSettings.EB3000_AskWhenOverwritingChannel.ToString() );

			param_XmlWriter.WriteElementString( "KEEP_DISPLAY_TIME", param_ProgrammSettings.EB3000_KeepDisplayTime.ToString() );

			param_XmlWriter.WriteElementString( "ADDITIONAL_DELAY", param_ProgrammSettings.EnhancedAdditionalDelay.ToString() );

			// An empty converter name becomes an element without content, which the reader detects
			// with IsEmptyElement.
			param_XmlWriter.WriteElementString( "CONVERTER_NAME", param_ProgrammSettings.EnhancedConverterName.ToString() );

			param_XmlWriter.WriteElementString( "EXTENDED_PROGRAMM_MODE", param_ProgrammSettings.ExtendedProgrammMode.ToString() );

			// Language and ViewSettings are stored as Int16 numbers and cast back to Sprache and
			// ViewSettings when read, so changing the numeric values behind those types changes
			// what stored files mean.
			param_XmlWriter.WriteElementString( "LANGUAGE", ((Int16)(param_ProgrammSettings.Language)).ToString() );

			param_XmlWriter.WriteElementString( "VIEW_SETTINGS", ((Int16)(param_ProgrammSettings.ViewSettings)).ToString() );

			param_XmlWriter.WriteEndElement();	//Ende PROGRAMM_SETTINGS
		}	// private static void WriteProgrammSettingsToXMLFile(...)



		/// <summary>
		/// Reads a file written by StoreInformationInXMLFile and adds its ports, nodes and modules
		/// to ref_EBStruktur, which is not cleared first. It returns FILE_NOT_EXIST when the file
		/// is missing and RESULT_OK on success. On any exception it returns GENERAL_EXCEPTION, both
		/// ref strings receive message and stack-trace text, and the settings come back null.
		/// </summary>
		public static Programmfehler GetInformationFromXMLFile( ref cl_EasyBusStruktur ref_EBStruktur,
		                                                        ref string FileAndPathName,
		                                                        ref string ProgrammName,
		                                                        out ProgrammSettings out_ProgrammSettings )
		{
			// XML-Datei im Reader-Modus öffnen
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.IgnoreWhitespace = true;		// damit z.B. <SCHNITTSTELLE>\n   <ELEMENT> nicht zu Fehlern führt!
			settings.IgnoreComments = true;

			XmlReader XmlReader;

			// The existence check comes before Create, so a missing file returns FILE_NOT_EXIST
			// without touching the structure; Create is outside the try, so other failures to open
			// the file reach the caller.
			if ( File.Exists(FileAndPathName) )
			{
				XmlReader = XmlReader.Create( FileAndPathName, settings );
			}
			else
			{
				out_ProgrammSettings = null;
				// Datei nicht gefunden!
				return Programmfehler.FILE_NOT_EXIST;
			}


			// ausnahmeroutine abfangen
			try
			{
			// einlesen des PROGRAMM_INFORMATION bereichs
			XmlReader.Read();
			// After the initial Read, this call searches forward to PROGRAMM_INFORMATION, passing
			// the XML declaration and the EG_EB start tag; its return value is ignored.
			ReadProgrammInformationFromXMLFile(XmlReader, ProgrammName);

			// einlesen des PROGRAMM_SETTINGS bereichs
			ReadProgrammSettingsFromXMLFile(XmlReader, out out_ProgrammSettings);

			// Reset to false at the start of every port; only a port whose UMWANDLER_VORHANDEN
			// holds JA sets it.
			Boolean tmpIsOldEBUW;

			String tmpCurrentEBUW = "";
			Double tmpCurrentEBUWVersion = 0;
			// Declared outside the port loop, so a port with an empty PEGELWANDLER_NAME reuses the
			// converter name of the previous port, and the first port falls back to EBW1.
			String tmpCurrentConverter = "EBW1";

				// wiederholen bis das Ende des Datenstroms erreicht wird
				while ( XmlReader.IsStartElement() )
				{
					EventLogging.WriteEventLog( "Reading ComPort", EventLogEntryType.Information );

					// hier müßte die Schnittstelle eigentlich angelegt werden
					XmlReader.ReadStartElement( "SCHNITTSTELLE" );

					XmlReader.ReadStartElement( "SCHNITTSTELLEN_NAME" );
					// The port is created, and later looked up, by this name alone.
					String COM_PortName = XmlReader.ReadContentAsString();
					XmlReader.ReadEndElement();

					XmlReader.ReadStartElement( "SCHNITTSTELLEN_INDEX" );
					// The index and the number are read only to move past them.
					XmlReader.ReadContentAsInt();				// wird nicht verwendet
					XmlReader.ReadEndElement();

					XmlReader.ReadStartElement( "SCHNITTSTELLEN_NUMMER" );
					XmlReader.ReadContentAsInt();
					XmlReader.ReadEndElement();

					XmlReader.ReadStartElement( "SCHNITTSTELLEN_BAUDRATE" );
					Int32 COM_PortBaudrate = XmlReader.ReadContentAsInt();
					XmlReader.ReadEndElement();


					// EBUW-Informationen einlesen
					EventLogging.WriteEventLog( "Reading EBUW", EventLogEntryType.Information );

					XmlReader.ReadStartElement( "UMWANDLER" );

					tmpIsOldEBUW = false;

					XmlReader.ReadStartElement( "UMWANDLER_VORHANDEN" );
					// Holds JA or NEIN at this point; when it is JA, the same variable is then
					// overwritten with the transformer name.
					tmpCurrentEBUW = XmlReader.ReadContentAsString();				// hier kommt JA oder NEIN heraus
					XmlReader.ReadEndElement();

					if ( tmpCurrentEBUW == "JA" )
					{
						tmpIsOldEBUW = true;

						XmlReader.ReadStartElement( "UMWANDLER_NAME" );
						tmpCurrentEBUW = XmlReader.ReadContentAsString();
						XmlReader.ReadEndElement();

						XmlReader.ReadStartElement( "UMWANDLER_VERSION" );
						// The dot becomes a comma, so values written with either separator are
						// handled by the comma split below.
						String tmpString = (XmlReader.ReadContentAsString()).Replace( ".", ",");
						// Drops everything up to and including the first comma, leaving only the
						// fractional digits; with "1,25" this keeps "25". If there is no comma,
						// no digits are kept.
						String sTmpNachkommastellen = tmpString.Contains( "," ) ? tmpString.Remove( 0, 1 + tmpString.IndexOf( "," )) : "";
						// With "1,25", the two fractional digits give a factor of 10 to the power
						// 2, that is 100; with no comma the factor is 1.
						Int16 tmpFaktor = (Int16)(Math.Pow( 10, sTmpNachkommastellen.Length ));
						// Removing the comma gives "125", which Convert.ToInt16 parses as 125, and
						// the division below yields 1.25. A digit string above 32767 makes
						// Convert.ToInt16 throw, which ends the load with GENERAL_EXCEPTION.
						tmpCurrentEBUWVersion = Convert.ToInt16(tmpString.Replace( ",", "" ));
						tmpCurrentEBUWVersion /= tmpFaktor;
						XmlReader.ReadEndElement();

						// The key is read only to move past it.
						XmlReader.ReadStartElement( "UMWANDLER_KEY" );
						XmlReader.ReadContentAsString();
						XmlReader.ReadEndElement();


					}

					// Die Informationen zum neuen Umwandler stehen immer
					// im Element UMWANDLER!

					// Weiter mit Information PEGELWANDLER
					EventLogging.WriteEventLog( "Reading Converter", EventLogEntryType.Information );

					XmlReader.ReadStartElement( "PEGELWANDLER" );

					// After ReadStartElement the reader stands on PEGELWANDLER_NAME, so this tests
					// whether the name element has no content.
					if ( !XmlReader.IsEmptyElement )
					{
						XmlReader.ReadStartElement( "PEGELWANDLER_NAME" );
						tmpCurrentConverter = XmlReader.ReadContentAsString();
						XmlReader.ReadEndElement();
					}
					else
					{
						// ReadStartElement consumes an empty element whole, and it has no end tag,
						// so no ReadEndElement follows; tmpCurrentConverter keeps its earlier
						// value.
						XmlReader.ReadStartElement( "PEGELWANDLER_NAME" );
					}

					XmlReader.ReadStartElement( "PEGELWANDLER_TYPE" );
					// The converter type and the delay are read as integers and cast to Int16.
					Int16 tmpi16 = (Int16)XmlReader.ReadContentAsInt();
					XmlReader.ReadEndElement();

					XmlReader.ReadStartElement( "PEGELWANDLER_DELAYTIME" );
					Int16 tmpCurrentConverterDelayTime = (Int16)XmlReader.ReadContentAsInt();
					XmlReader.ReadEndElement();	// jetzt ist der PEGELWANDLER-Bereich
												// abgearbeitet

					// der Key wird nicht ausgewertet
					XmlReader.ReadStartElement( "PEGELWANDLER_KEY" );
					XmlReader.ReadContentAsString();
					XmlReader.ReadEndElement();

					// The port is created only after every transformer and converter field has
					// been parsed, so a failure in those fields adds nothing for this port.
					ref_EBStruktur.AddComPort( COM_PortName );
	    			Int16 i16_COM_PortIndex = ref_EBStruktur.GetComPortIndex( COM_PortName );

					// nachdem eine neue COM-Port-Struktur angelegt wurde müssen nach und nach die
					// Informationen in diese effektiv übernommen werden
						if (tmpIsOldEBUW)
						{
							// Only a port whose file said JA gets its transformer set, from the
							// name, the parsed version and whether the name contains an uppercase
							// A.
							ref_EBStruktur.ComPorts[i16_COM_PortIndex].ChangeTransformer( tmpCurrentEBUW,
							                                                    tmpCurrentEBUWVersion,
							                                                    tmpCurrentEBUW.Contains("A") );
						}

					// Converter ID setzen
	    			if (tmpCurrentConverterDelayTime < 0 )
	    			{
	    				// Negative delays are stored as 0: -5 becomes 0, while 7 stays 7.
	    				tmpCurrentConverterDelayTime = 0;
	    			}

    				ref_EBStruktur.ComPorts[i16_COM_PortIndex].ChangeConverter( tmpCurrentConverter,
    				                                                            tmpi16,
    				                                                            tmpCurrentConverterDelayTime );


					EventLogging.WriteEventLog( "Reading BusInformation", EventLogEntryType.Information );

					XmlReader.ReadStartElement( "BUSSTRUKTUR" );

					XmlReader.ReadStartElement( "KNOTEN_ANZAHL" );
					// Both counts are read only to move past them; the loop below runs until the
					// BUSSTRUKTUR end tag.
					Int32 i32_NodeCount = XmlReader.ReadContentAsInt();
					XmlReader.ReadEndElement();


					XmlReader.ReadStartElement( "MODUL_ANZAHL" );
					Int32 i32_ModuleCount = XmlReader.ReadContentAsInt();
					XmlReader.ReadEndElement();


					// versuchen die komplette Information zum Bus-Team einzulesen
					while ( XmlReader.IsStartElement() )
					{
						// welches Element wird als nächstes eingelesen
						String tmpElement = XmlReader.Name;

						// KNOTEN, CONTAINER_MODUL and MODUL are the children the writer produces
						// below BUSSTRUKTUR. Each case consumes its element completely, including
						// the end tag, before the loop tests the next node.
						switch (tmpElement)
						{
							case "KNOTEN":
								EventLogging.WriteEventLog("Reading Node Information", EventLogEntryType.Information );
								// Consumes the KNOTEN start tag; its end tag is read after the
								// module loop below.
								XmlReader.ReadStartElement("KNOTEN");

								Int32 i32_TransformerModuleID = 0;
								Int16 i16_TransformerAddress = 0;
								String TransformerModuleName = "";
								String TransformerModuleType = "";
								Int16 ModuleCount = 0;
								String TransformerImageKey = "?";


								// The node's fields must appear in the writer's order: ID,
								// address, name, type, version, module count, key.
								XmlReader.ReadStartElement( "KNOTEN_ID" );
								i32_TransformerModuleID = XmlReader.ReadContentAsInt();
								XmlReader.ReadEndElement();

								XmlReader.ReadStartElement( "KNOTEN_ADRESSE" );
								i16_TransformerAddress = (Int16)XmlReader.ReadContentAsInt();
								XmlReader.ReadEndElement();


								// As with the converter name, an empty KNOTEN_NAME is consumed
								// whole, and the name stays an empty string.
								if ( !XmlReader.IsEmptyElement )
								{
									XmlReader.ReadStartElement( "KNOTEN_NAME" );
									TransformerModuleName = XmlReader.ReadContentAsString();
									XmlReader.ReadEndElement();
								}
								else
								{
									XmlReader.ReadStartElement( "KNOTEN_NAME" );
								}

								XmlReader.ReadStartElement( "KNOTEN_TYPE" );
								TransformerModuleType = XmlReader.ReadContentAsString();
								XmlReader.ReadEndElement();

								XmlReader.ReadStartElement( "KNOTEN_VERSION" );
								// The version is parsed only to move past it. A value that is not
								// valid XML double text, such as 1,5, throws and ends the load.
								XmlReader.ReadContentAsDouble();			// Hier nicht so interessant
								XmlReader.ReadEndElement();

								XmlReader.ReadStartElement( "KNOTEN_MODULANZAHL" );
								ModuleCount = (Int16)XmlReader.ReadContentAsInt();
								XmlReader.ReadEndElement();

								XmlReader.ReadStartElement( "KNOTEN_KEY" );
								TransformerImageKey = XmlReader.ReadContentAsString();
								XmlReader.ReadEndElement();

								// AddNode does not return the new node's index, so the node is
								// found again by its ID just below.
								ref_EBStruktur.ComPorts[i16_COM_PortIndex].AddNode( i32_TransformerModuleID,
								                                                    i16_TransformerAddress,
								                                                    TransformerModuleName,
								                                                    TransformerModuleType,
								                                                    TransformerImageKey );

								Int16 i16_BaseUnitIndex = ref_EBStruktur.ComPorts[i16_COM_PortIndex]
								                                        .IsNodeAttached(i32_TransformerModuleID);

								// Hier muß der Name nachträglich explizit überschrieben werden, da er
								// sonst bei angeschlossenen Modulen wieder im Grundzustand erscheint!
								((cl_BusBaseUnit)ref_EBStruktur.ComPorts[i16_COM_PortIndex].Nodes[i16_BaseUnitIndex])
								                                          ._ModuleName.Value = TransformerModuleName;

								// Informationen über die am Umwandler angeschlossenen Module
								// einlesen und gleichzeitig einem Modul zuordnen
								while ( XmlReader.IsStartElement() )
								{
									// ReadModuleInformation returns the current element's name and
									// reads the element only when it is MODUL; any other child,
									// normally CONTAINER_MODUL, goes to the container branch.
									if ( ReadModuleInformation( XmlReader, out cl_Module out_SystemModule ) == "MODUL" )
									{
										ModuleCount--;

										// The module is added to the port first and then found by
										// ID, so that the node links to the port's entry. It is
										// linked twice, as an object through AttachModuleToEB3000
										// and as an ID through AttatchModule, and the writer later
										// relies on the ID link to list it under this node.
										ref_EBStruktur.ComPorts[i16_COM_PortIndex].AddModule( out_SystemModule );
										Int16 i16_tmpModuleIndex = ref_EBStruktur.ComPorts[i16_COM_PortIndex]
										                                         .IsModuleAttached(((cl_SubModule)out_SystemModule).ID_Number);

										ref_EBStruktur.ComPorts[i16_COM_PortIndex].Nodes[i16_BaseUnitIndex]
										                                          .AttachModuleToEB3000(ref_EBStruktur.ComPorts[i16_COM_PortIndex]
									                                                                       .Modules[i16_tmpModuleIndex]);
										// hier noch das entsprechende ID-Modul der Basiseinheit zuordnen
										((cl_BusBaseUnit)ref_EBStruktur.ComPorts[i16_COM_PortIndex].Nodes[i16_BaseUnitIndex])
										                                          .AttatchModule(((cl_SubModule)ref_EBStruktur.ComPorts[i16_COM_PortIndex]
									                                                                  .Modules[i16_tmpModuleIndex]).ID_Number);

										((cl_BusModule)ref_EBStruktur.ComPorts[ i16_COM_PortIndex ]
										                             .Modules[ i16_tmpModuleIndex ]).IsKnotenMember = true;

										((cl_BusBaseUnit)ref_EBStruktur.ComPorts[ i16_COM_PortIndex ]
										                               .Modules[ i16_tmpModuleIndex ]).IsMainLevel = false;
									}
									else
									{
										// Returns how many slots were filled, with slot 0 holding
										// the container's main module; a result of zero or less
										// means no module is taken from it.
										Int16 i16_tmpModules =
													ReadContainerModuleInformation(XmlReader, out cl_Module[] tmpSystemModules);

										if ( i16_tmpModules > 0 )
										{
											ModuleCount -= i16_tmpModules;

											for ( Int16 i16_tmpLoop=0; i16_tmpLoop < i16_tmpModules; i16_tmpLoop ++)
											{
												ref_EBStruktur.ComPorts[i16_COM_PortIndex].AddModule( tmpSystemModules[i16_tmpLoop] );
												Int16 i16_tmpModuleIndex = ref_EBStruktur.ComPorts[i16_COM_PortIndex]
												                                         .IsModuleAttached(((cl_SubModule)tmpSystemModules[i16_tmpLoop]).ID_Number);
												// The container's index is looked up from slot 0 on
												// every pass; slot 0 is added in the first pass,
												// before any member needs that index.
												Int16 i16_tmpContainerIndex = ref_EBStruktur.ComPorts[i16_COM_PortIndex]
												                                            .IsModuleAttached(((cl_SubModule)tmpSystemModules[0]).ID_Number);
												((cl_BusModule)ref_EBStruktur.ComPorts[ i16_COM_PortIndex ]
												                             .Modules[ i16_tmpModuleIndex ]).IsKnotenMember = true;
												((cl_BusBaseUnit)ref_EBStruktur.ComPorts[ i16_COM_PortIndex ]
												                               .Modules[ i16_tmpModuleIndex ]).IsMainLevel = false;
												// Slot 0 is marked as the container. Later slots are
												// marked as members and attached to it by ID, which
												// is how the writer knows to nest them inside
												// CONTAINER_MODUL and to skip them at node level.
												if ( i16_tmpLoop == 0 )
												{
													((cl_BusModule)ref_EBStruktur.ComPorts[ i16_COM_PortIndex ]
												                             .Modules[ i16_tmpModuleIndex ]).IsContainer = true;
													((cl_BusModule)ref_EBStruktur.ComPorts[ i16_COM_PortIndex ]
												                             .Modules[ i16_tmpModuleIndex ]).IsContainerMember = false;
												}
												else
												{
													((cl_BusBaseUnit)ref_EBStruktur.ComPorts[ i16_COM_PortIndex ]
												                               .Modules[ i16_tmpContainerIndex ]).
												                                  AttatchModule(((cl_SubModule)ref_EBStruktur.ComPorts[ i16_COM_PortIndex ]
												                               			                                          .Modules[ i16_tmpModuleIndex ]).ID_Number);

													((cl_BusModule)ref_EBStruktur.ComPorts[ i16_COM_PortIndex ]
												                             .Modules[ i16_tmpModuleIndex ]).IsContainer = false;
													((cl_BusModule)ref_EBStruktur.ComPorts[ i16_COM_PortIndex ]
												                             .Modules[ i16_tmpModuleIndex ]).IsContainerMember = true;
												}
												// Every slot, container and members alike, is also
												// linked to the node, so that the writer finds the
												// container through the node's attached IDs.
												ref_EBStruktur.ComPorts[i16_COM_PortIndex].Nodes[i16_BaseUnitIndex]
												                                          .AttachModuleToEB3000(ref_EBStruktur.ComPorts[i16_COM_PortIndex]
									                                                                                  .Modules[i16_tmpModuleIndex]);
												// hier noch das entsprechende ID-Modul der Basiseinheit zuordnen
												((cl_BusBaseUnit)ref_EBStruktur.ComPorts[i16_COM_PortIndex].Nodes[i16_BaseUnitIndex])
												                                          .AttatchModule(((cl_SubModule)ref_EBStruktur.ComPorts[i16_COM_PortIndex]
									                                                                               .Modules[i16_tmpModuleIndex]).ID_Number);
											}
										}
									}
								}

								// Closes KNOTEN after its last module element.
								XmlReader.ReadEndElement();
							break;

							// A container directly below BUSSTRUKTUR gets the same slot handling
							// as one under a node, but its modules are not node members.
							case "CONTAINER_MODUL":
								EventLogging.WriteEventLog("Reading Container-Module Information", EventLogEntryType.Information );
								// obige Module auslesen um die Daten einfacher im XML-File zu speichern

								Int16 i16_Modules = ReadContainerModuleInformation(XmlReader, out cl_Module[] SystemModules );

								if ( i16_Modules > 0 )
								{
								for (Int16 i16_0=0; i16_0 < i16_Modules; i16_0 ++)
								{
									  // Each slot is added to the port before it is looked up by
									  // ID, so the lookups below find the newly added entry.
									  ref_EBStruktur.ComPorts[i16_COM_PortIndex].AddModule(SystemModules[i16_0]);
									  Int16 i16_ModuleIndex = ref_EBStruktur.ComPorts[i16_COM_PortIndex]
									                                        .IsModuleAttached(((cl_SubModule)SystemModules[i16_0]).ID_Number);
									  Int16 i16_ContainerIndex = ref_EBStruktur.ComPorts[i16_COM_PortIndex]
									                                           .IsModuleAttached(((cl_SubModule)SystemModules[0]).ID_Number);
									  ((cl_BusModule)ref_EBStruktur.ComPorts[ i16_COM_PortIndex ]
									                               .Modules[ i16_ModuleIndex ]).IsKnotenMember = false;
									  ((cl_BusBaseUnit)ref_EBStruktur.ComPorts[ i16_COM_PortIndex ]
									                               .Modules[ i16_ModuleIndex ]).IsMainLevel = true;
									  // Only the main module stays at main level; each member is
									  // set back to IsMainLevel false after the assignment above.
									  if ( i16_0 == 0 )
									  {
									  	((cl_BusModule)ref_EBStruktur.ComPorts[ i16_COM_PortIndex ]
									                                .Modules[ i16_ModuleIndex ]).IsContainer = true;
									  	((cl_BusModule)ref_EBStruktur.ComPorts[ i16_COM_PortIndex ]
									                                .Modules[ i16_ModuleIndex ]).IsContainerMember = false;
									  }
									  else
									  {
									  	((cl_BusBaseUnit)ref_EBStruktur.ComPorts[ i16_COM_PortIndex ]
									                                  .Modules[ i16_ContainerIndex ]).
									                                     AttatchModule(((cl_SubModule)ref_EBStruktur.ComPorts[ i16_COM_PortIndex ]
									                               			                                          .Modules[ i16_ModuleIndex ]).ID_Number);
									  	((cl_BusModule)ref_EBStruktur.ComPorts[ i16_COM_PortIndex ]
									                                .Modules[ i16_ModuleIndex ]).IsContainer = false;
									  	((cl_BusModule)ref_EBStruktur.ComPorts[ i16_COM_PortIndex ]
									                                .Modules[ i16_ModuleIndex ]).IsContainerMember = true;
									  	((cl_BusBaseUnit)ref_EBStruktur.ComPorts[ i16_COM_PortIndex ]
									                                  .Modules[ i16_ModuleIndex ]).IsMainLevel = false;
									  }
								}
								}
								break;


							case "MODUL":
								EventLogging.WriteEventLog( "Reading Module Information", EventLogEntryType.Information );

								cl_Module tmpModule = null;

								// Modules directly under BUSSTRUKTUR become main-level modules
								// that belong to no node, which makes the writer's second pass
								// emit them again at this level.
								if ( ReadModuleInformation(XmlReader, out tmpModule) == "MODUL" )
								{
									ref_EBStruktur.ComPorts[i16_COM_PortIndex].AddModule( tmpModule );
									Int16 i16_ModuleIndex = ref_EBStruktur.ComPorts[i16_COM_PortIndex]
									                                       .IsModuleAttached( ((cl_SubModule)tmpModule).ID_Number);
									((cl_BusModule)ref_EBStruktur.ComPorts[ i16_COM_PortIndex ]
									                              .Modules[ i16_ModuleIndex ]).IsKnotenMember = false;
									((cl_BusBaseUnit)ref_EBStruktur.ComPorts[ i16_COM_PortIndex ]
									                               .Modules[ i16_ModuleIndex ]).IsMainLevel = true;
								}
							break;

							default:
							break;
							}
					} // while modules

					// These four calls close BUSSTRUKTUR, PEGELWANDLER, UMWANDLER and
					// SCHNITTSTELLE in that order, mirroring the writer's nesting.
					XmlReader.ReadEndElement();
					XmlReader.ReadEndElement();
					XmlReader.ReadEndElement();
					XmlReader.ReadEndElement();
				} // while comports


				// Reached when the next node is not a start element, which after the last port is
				// the EG_EB end tag.
				XmlReader.ReadEndElement();	//Ende EG_EB

				XmlReader.Close();
				return Programmfehler.RESULT_OK;
			}
			catch (Exception ex)
			{
				// Ports, nodes and modules added before the exception remain in ref_EBStruktur.
				XmlReader.Close();
				FileAndPathName = ex.Message +
				                  "\nStackTrace: " +
				                  ex.StackTrace;
				// GetBaseException gives the innermost exception, so ProgrammName can carry a
				// different message than FileAndPathName.
				ProgrammName = ex.GetBaseException().Message +
				               "\nStackTrace: " +
				               ex.GetBaseException().StackTrace;

				out_ProgrammSettings = null;

				return Programmfehler.GENERAL_EXCEPTION;
			}
		}	// public static Programmfehler GetInformationFromXMLFile(ref cl_EasyBusStruktur ref_EBStruktur, ...)



		/// <summary>
		/// Reads one MODUL element when the reader stands on one and returns that element's local
		/// name. For any other node it reads nothing, sets out_Module to null and returns the name,
		/// which callers use to tell modules from containers. Content errors in most fields are
		/// logged, and the field keeps its initial value.
		/// </summary>
		private static string ReadModuleInformation( XmlReader param_XmlReader, out cl_Module out_Module )
		{
			out_Module = null;
			// On an end tag, LocalName is the name of that end tag, so reaching the end of a
			// CONTAINER_MODUL returns CONTAINER_MODUL and consumes nothing.
			String tmpElement = param_XmlReader.LocalName;

			// Informationen zum Modul, welches an eine EB3000 angeschlossen wurde, einlesen
			// wenn möglich so, daß die Eigenschaften und die Variablen
			// als Übernommen gekennzeichnet werden
			if ( tmpElement == "MODUL" )
			{
				param_XmlReader.ReadStartElement( "MODUL" );

				Int32 tmpModuleID = 0;
				Int16 tmpModuleAddress = 0;
				String tmpModuleName = null;
				String tmpModuleType = null;
				String tmpMesArt = null;
				String tmpMesEinheit = null;

				// After the MODUL start tag the reader stands on MODUL_ID, so this tests whether
				// the ID element has no content; such an element is consumed whole, and the ID
				// stays 0.
				if ( param_XmlReader.IsEmptyElement )
				{
					// Es würde jetzt eine Ausnahme kommen
					try
					{
						param_XmlReader.ReadStartElement( "MODUL_ID" );
						tmpModuleID = 0;
					}
					catch (Exception ex)
					{
	                    String eventMessage;
		                eventMessage = ex.Message + "\nStackTrace: " + ex.StackTrace;

            			EventLogging.WriteEventLog( eventMessage, EventLogEntryType.Error );
					}
				}
				else
				{
					// For an element with content, its start tag is read outside the try, so a
					// missing or misnamed element throws to the caller; only content and end-tag
					// errors are logged here.
					param_XmlReader.ReadStartElement( "MODUL_ID" );
					try
					{
						tmpModuleID = param_XmlReader.ReadContentAsInt();
						param_XmlReader.ReadEndElement();
					}
					catch (Exception ex)
					{
	                    String eventMessage;
		                eventMessage = ex.Message + "\nStackTrace: " + ex.StackTrace;

            			EventLogging.WriteEventLog( eventMessage, EventLogEntryType.Error );
					}
				}

				if ( param_XmlReader.IsEmptyElement )
				{
					// Es würde jetzt eine Ausnahme kommen
					try
					{
						param_XmlReader.ReadStartElement( "MODUL_ADRESSE" );
						tmpModuleAddress = 0;
					}
					catch (Exception ex)
					{
	                    String eventMessage;
		                eventMessage = ex.Message + "\nStackTrace: " + ex.StackTrace;

            			EventLogging.WriteEventLog( eventMessage, EventLogEntryType.Error );
					}
				}
				else
				{
					param_XmlReader.ReadStartElement( "MODUL_ADRESSE" );
					try
					{
						tmpModuleAddress = (Int16)param_XmlReader.ReadContentAsInt();
						param_XmlReader.ReadEndElement();
					}
					catch (Exception ex)
					{
	                    String eventMessage;
		                eventMessage = ex.Message + "\nStackTrace: " + ex.StackTrace;

            			EventLogging.WriteEventLog( eventMessage, EventLogEntryType.Error );
					}
				}

				if ( param_XmlReader.IsEmptyElement )
				{
					// Es würde jetzt eine Ausnahme kommen
					try
					{
						param_XmlReader.ReadStartElement( "MODUL_TYPE" );
						tmpModuleType = "";
					}
					catch (Exception ex)
					{
	                    String eventMessage;
		                eventMessage = ex.Message + "\nStackTrace: " + ex.StackTrace;

            			EventLogging.WriteEventLog( eventMessage, EventLogEntryType.Error );
					}
				}
				else
				{
					param_XmlReader.ReadStartElement( "MODUL_TYPE" );
					try
					{
						tmpModuleType = param_XmlReader.ReadContentAsString();
						param_XmlReader.ReadEndElement();
					}
					catch (Exception ex)
					{
	                    String eventMessage;
		                eventMessage = ex.Message + "\nStackTrace: " + ex.StackTrace;

            			EventLogging.WriteEventLog( eventMessage, EventLogEntryType.Error );
					}
				}



				if ( param_XmlReader.IsEmptyElement )
				{
					// Es würde jetzt eine Ausnahme kommen
					try
					{
						// The key is read only to move past it.
						param_XmlReader.ReadStartElement( "MODUL_KEY" );
					}
					catch (Exception ex)
					{
	                    String eventMessage;
		                eventMessage = ex.Message + "\nStackTrace: " + ex.StackTrace;

            			EventLogging.WriteEventLog( eventMessage, EventLogEntryType.Error );
					}
				}
				else
				{
					param_XmlReader.ReadStartElement( "MODUL_KEY" );
					try
					{
						param_XmlReader.ReadContentAsString();
						param_XmlReader.ReadEndElement();
					}
					catch (Exception ex)
					{
	                    String eventMessage;
		                eventMessage = ex.Message + "\nStackTrace: " + ex.StackTrace;

            			EventLogging.WriteEventLog( eventMessage, EventLogEntryType.Error );
					}
				}


				if ( param_XmlReader.IsEmptyElement )
				{
					// Es würde jetzt eine Ausnahme kommen
					try
					{
						param_XmlReader.ReadStartElement( "MODUL_NAME" );
						tmpModuleName = "";
					}
					catch (Exception ex)
					{
	                    String eventMessage;
		                eventMessage = ex.Message + "\nStackTrace: " + ex.StackTrace;

            			EventLogging.WriteEventLog( eventMessage, EventLogEntryType.Error );
					}
				}
				else
				{
					// Unlike the other fields, the name's start tag is read inside the try, so a
					// misnamed element here is logged instead of thrown.
					try
					{
						param_XmlReader.ReadStartElement( "MODUL_NAME" );
						tmpModuleName = param_XmlReader.ReadContentAsString();
						param_XmlReader.ReadEndElement();
					}
					catch (Exception ex)
					{
	                    String eventMessage;
		                eventMessage = ex.Message + "\nStackTrace: " + ex.StackTrace;

            			EventLogging.WriteEventLog( eventMessage, EventLogEntryType.Error );
					}
				}
				// hier wird eigentlich zur sicherheit auch die Version eingelesen
				param_XmlReader.ReadStartElement( "MODUL_VERSION" );
				// The version is parsed only to move past it, as with KNOTEN_VERSION.
				try
				{
					param_XmlReader.ReadContentAsDouble();
					param_XmlReader.ReadEndElement();
				}
				catch (Exception ex)
				{
                    String eventMessage;
	                eventMessage = ex.Message + "\nStackTrace: " + ex.StackTrace;

         			EventLogging.WriteEventLog( eventMessage, EventLogEntryType.Error );
				}


				// The measurement kind and unit are kept as text and converted once the module
				// object exists.
				param_XmlReader.ReadStartElement( "MODUL_MESSART" );
				try
				{
					tmpMesArt = param_XmlReader.ReadContentAsString();
					param_XmlReader.ReadEndElement();
				}
				catch (Exception ex)
				{
                    String eventMessage;
	                eventMessage = ex.Message + "\nStackTrace: " + ex.StackTrace;

         			EventLogging.WriteEventLog( eventMessage, EventLogEntryType.Error );
				}
				param_XmlReader.ReadStartElement( "MODUL_MESSEINHEIT" );
				try
				{
					tmpMesEinheit = param_XmlReader.ReadContentAsString();
					param_XmlReader.ReadEndElement();
				}
				catch (Exception ex)
				{
                    String eventMessage;
	                eventMessage = ex.Message + "\nStackTrace: " + ex.StackTrace;

         			EventLogging.WriteEventLog( eventMessage, EventLogEntryType.Error );
				}
				// hier Eigenschaften ebenfalls übertragen

				out_Module = new cl_Module( tmpModuleID, tmpModuleAddress );

				// A field stays null when its read failed, and the module then keeps whatever its
				// constructor set; an empty element gives an empty string instead, and that is
				// assigned.
				if (tmpModuleName != null)
				{
					// die Eigenschaft _ModuleName ist als geschützt
					// gekennzeichnet, da der ModulName oftmals über die
					// betreffenden Basisfunktionen ermittelt wird
					// Jedoch kann man durch ergänzen des Bytes
					// ein _ModuleName.Value = xx
					// auch hier den vorigen Namen wieder überschreiben
					((cl_BusBaseUnit)out_Module)._ModuleName.Value = tmpModuleName;
				}

				if (tmpModuleType != null)
				{
					((cl_BusMember)out_Module).ModuleType = tmpModuleType;
				}

				if (tmpMesArt != null)
				{
					// Convert.ToInt16 is outside any try here, so text that is not an Int16 number
					// throws out of this method to its caller.
					out_Module.DisplayMeasurment.Value = Convert.ToInt16(tmpMesArt);
				}

				if (tmpMesEinheit != null)
				{
					out_Module.DisplayMeasurementUnit.Value = Convert.ToInt16(tmpMesEinheit);
				}

				// END MODUL
				param_XmlReader.ReadEndElement();
			}	// if ( tmpElement == "MODUL" )

			// Returns the element name found on entry, whether MODUL or any other name.
			return tmpElement;
		}	// private static string ReadModuleInformation(...)


		/// <summary>
		/// Reads one CONTAINER_MODUL into an array whose slots hold the main module and its members
		/// in file order, and returns the count of slots read. When the reader is not on a
		/// CONTAINER_MODUL, it returns -1 with a null array. Any exception ends reading and returns
		/// the count as it stands.
		/// </summary>
		private static Int16 ReadContainerModuleInformation( XmlReader param_XmlReader,
		                                                     out cl_Module[] out_SystemModules )
		{
			out_SystemModules = null;
			String tmpElement = param_XmlReader.LocalName;
			String tmpString;
			Int16 count = -1;

			try
			{


			if ( tmpElement == "CONTAINER_MODUL" )
			{
				param_XmlReader.ReadStartElement( "CONTAINER_MODUL" );

				Int32 tmpContainerMainID = 0;

				Int16 tmpModules = 0;

				// The header elements must come in the writer's order: main ID, type, count.
				param_XmlReader.ReadStartElement( "CONTAINER_MAIN_ID" );
				try
				{
					tmpContainerMainID = param_XmlReader.ReadContentAsInt();
					param_XmlReader.ReadEndElement();
				}
				catch (Exception ex)
				{
	                String eventMessage;
		            eventMessage = ex.Message + "\nStackTrace: " + ex.StackTrace;

         			EventLogging.WriteEventLog( eventMessage, EventLogEntryType.Error );
				}

				// The container type is read only to move past it; the module type comes from the
				// main module's own MODUL.
				param_XmlReader.ReadStartElement( "CONTAINER_TYPE" );
				try
				{
					tmpString = param_XmlReader.ReadContentAsString();
					param_XmlReader.ReadEndElement();
				}
				catch (Exception ex)
				{
	                String eventMessage;
		            eventMessage = ex.Message + "\nStackTrace: " + ex.StackTrace;

         			EventLogging.WriteEventLog( eventMessage, EventLogEntryType.Error );
				}

				param_XmlReader.ReadStartElement( "CONTAINER_MODULANZAHL" );
				try
				{
					tmpModules = (Int16)param_XmlReader.ReadContentAsInt();
					param_XmlReader.ReadEndElement();
				}
				catch (Exception ex)
				{
	                String eventMessage;
		            eventMessage = ex.Message + "\nStackTrace: " + ex.StackTrace;

         			EventLogging.WriteEventLog( eventMessage, EventLogEntryType.Error );
				}
				// dadurch wird das Hauptmodul miteingelesen
				tmpModules ++;

				// With CONTAINER_MODULANZAHL 3, adding the main module makes 4, so four slots are
				// prepared and count is 4 before any module is read.
				count = tmpModules;

				out_SystemModules = new cl_Module[count];

				// count minus tmpModules is the next slot to fill, giving 0, 1, 2 and 3 in the
				// example of four.
				while ( tmpModules > 0 )
				{
					// hier die Informationen einlesen
					if ( ReadModuleInformation(param_XmlReader, out out_SystemModules[count-tmpModules]) == "MODUL" )
					{												// Betreffenden Modul diesem Container zuordnen
						// The module whose ID equals CONTAINER_MAIN_ID is marked as the container
						// and every other one as a member. Callers still treat slot 0 as the
						// container, which matches because the writer puts the main module first.
						if ( ((cl_SubModule)out_SystemModules[count-tmpModules]).ID_Number == tmpContainerMainID )
						{
							((cl_BusModule)out_SystemModules[count-tmpModules]).IsContainer = true;
							((cl_BusModule)out_SystemModules[count-tmpModules]).IsContainerMember = false;
						}
						else
						{
							((cl_BusModule)out_SystemModules[count-tmpModules]).IsContainer = false;
							((cl_BusModule)out_SystemModules[count-tmpModules]).IsContainerMember = true;
						}

						tmpModules--;
					}
					else
					{
						// A non-MODUL node, normally the CONTAINER_MODUL end tag reached early,
						// lowers both counters, so the slot index stays put while count shrinks.
						// With 4 expected and only 3 written, the fourth pass leaves count at 3
						// and slot 3 null.
						tmpModules--;
						count--;
					}
				}

				// Closes CONTAINER_MODUL.
				param_XmlReader.ReadEndElement();
			}	// if ( tmpElement == "CONTAINER_MODUL" )

			}
			catch (Exception)
			{
				// A misnamed header element also lands here. The count returned is -1 if the
				// failure came before CONTAINER_MODULANZAHL was processed.
				return count;
			}

			return count;
		}	// private static Int16 ReadContainerModuleInformation(...)



		/// <summary>
		/// Consumes the PROGRAMM_INFORMATION section, expecting one element per entry of this
		/// installation's GetSystemFileInformation list, named the way the writer names them.
		/// </summary>
		private static Int16 ReadProgrammInformationFromXMLFile( XmlReader param_XmlReader,
		                                                        String ProgrammName )
		{
			// Versionsnummern des Programms und der DLL's
			String[] tmpProgrammInformationStrings =
										Form1.ComputerSytem.GetSystemFileInformation( ProgrammName );

			Int16 COM_PortNumber = -1;

			// bis zum PROGRAMM_INFORMATION bereich vorspulen
			param_XmlReader.ReadToFollowing( "PROGRAMM_INFORMATION" );
			// einlesen des PROGRAMM_INFORMATION bereichs
			param_XmlReader.Read();

			// Entries are matched in order, and a failed ReadStartElement leaves the reader where
			// it was, so the next entry is tried against the same element. With file elements A,
			// B, C and local entries B, A, C: B fails, A matches, C fails against B, and B and C
			// are left for the skip loop below.
			for ( Int16 i=0; i < tmpProgrammInformationStrings.Length; i++ )
			{
				try
				{
					String elementName = tmpProgrammInformationStrings[i].Remove(
						                  tmpProgrammInformationStrings[i].IndexOf( "\t" ) );

					String elementValue = tmpProgrammInformationStrings[i].Remove(0,
						                 tmpProgrammInformationStrings[i].IndexOf( "\t" )+1 );

					// Names are built as in WriteProgrammInformationToXMLFile, so they match the
					// stored element names.
					elementName = elementName.Replace( ".dll", "" ).Replace( ".DLL", "" );

					param_XmlReader.ReadStartElement( elementName );
					elementValue = (param_XmlReader.ReadContentAsString()).Replace( "Version: ", "" );
					param_XmlReader.ReadEndElement();
					}
				catch (Exception ex)
				{
	                String eventMessage;
		            eventMessage = ex.Message + "\nStackTrace: " + ex.StackTrace;

		          	if ( eventMessage != null )
		          	{
		                if ( eventMessage != "")
		                {
		                	EventLogging.WriteEventLog( "MainException: " + eventMessage,
		                	                             EventLogEntryType.Error );
		                }
					}
				}
			}

			// Entries of libraries this installation does not have are skipped, so the reader
			// stands at the end tag of PROGRAMM_INFORMATION, which is consumed here, and -1 is
			// returned.
			while ( param_XmlReader.IsStartElement() )
			{
				param_XmlReader.Skip();
			}
			param_XmlReader.ReadEndElement();

			return COM_PortNumber;
		}	// private static Int16 ReadProgrammInformationFromXMLFile(XmlReader ...)



		/// <summary>
		/// Reads PROGRAMM_SETTINGS field by field, in the writer's order, into a new
		/// ProgrammSettings. A missing or misordered element throws, which
		/// GetInformationFromXMLFile turns into GENERAL_EXCEPTION with null settings.
		/// </summary>
		private static void ReadProgrammSettingsFromXMLFile( XmlReader param_XmlReader,
		                                                     out ProgrammSettings out_ProgrammSettings )
		{
			// Fields that are not overwritten below, such as an empty CONVERTER_NAME, keep this
			// new object's initial values.
			out_ProgrammSettings = new ProgrammSettings();

			param_XmlReader.ReadStartElement( "PROGRAMM_SETTINGS" );

			param_XmlReader.ReadStartElement( "SELECTED_COM_PORT" );
			out_ProgrammSettings.ComPortNumber = (Int16)(param_XmlReader.ReadContentAsInt());
			param_XmlReader.ReadEndElement();

			param_XmlReader.ReadStartElement( "ALLOW_OVERWRITING_CHANNEL" );
			// Only the exact text True gives true; False, true or anything else gives false.
			if ( param_XmlReader.ReadContentAsString() == "True" )
			{
				out_ProgrammSettings.EB3000_AllowOverwritingChannel = true;
			}
			else
			{
				out_ProgrammSettings.EB3000_AllowOverwritingChannel = false;
			}
			param_XmlReader.ReadEndElement();

			param_XmlReader.ReadStartElement( "ASK_WHEN_OVERWRITING_CHANNEL" );
			if ( param_XmlReader.ReadContentAsString() == "True" )
			{
				out_ProgrammSettings.EB3000_AskWhenOverwritingChannel = true;
			}
			else
			{
				out_ProgrammSettings.EB3000_AskWhenOverwritingChannel = false;
			}
			param_XmlReader.ReadEndElement();

			param_XmlReader.ReadStartElement( "KEEP_DISPLAY_TIME" );
			if ( param_XmlReader.ReadContentAsString() == "True" )
			{
				out_ProgrammSettings.EB3000_KeepDisplayTime = true;
			}
			else
			{
				out_ProgrammSettings.EB3000_KeepDisplayTime = false;
			}
			param_XmlReader.ReadEndElement();

			param_XmlReader.ReadStartElement( "ADDITIONAL_DELAY" );
			out_ProgrammSettings.EnhancedAdditionalDelay = (Int16)(param_XmlReader.ReadContentAsInt());
			param_XmlReader.ReadEndElement();

			// The reader stands on CONVERTER_NAME here; an empty one is consumed whole, and
			// EnhancedConverterName keeps its initial value.
			if ( !param_XmlReader.IsEmptyElement )
			{
				param_XmlReader.ReadStartElement( "CONVERTER_NAME" );
				out_ProgrammSettings.EnhancedConverterName = param_XmlReader.ReadContentAsString();
				param_XmlReader.ReadEndElement();
			}
			else
			{
				param_XmlReader.ReadStartElement( "CONVERTER_NAME" );
			}

			param_XmlReader.ReadStartElement( "EXTENDED_PROGRAMM_MODE" );
			if ( param_XmlReader.ReadContentAsString() == "True" )
			{
				out_ProgrammSettings.ExtendedProgrammMode = true;
			}
			else
			{
				out_ProgrammSettings.ExtendedProgrammMode = false;
			}
			param_XmlReader.ReadEndElement();

			param_XmlReader.ReadStartElement( "LANGUAGE" );
			out_ProgrammSettings.Language = (Sprache)(param_XmlReader.ReadContentAsInt());
			param_XmlReader.ReadEndElement();

			param_XmlReader.ReadStartElement( "VIEW_SETTINGS" );
			// Read through Int16, the same width in which the writer stored it, before the cast
			// back to ViewSettings.
			out_ProgrammSettings.ViewSettings = (ViewSettings)(Int16)(param_XmlReader.ReadContentAsInt());
			param_XmlReader.ReadEndElement();

			// Closes PROGRAMM_SETTINGS, leaving the reader at the first SCHNITTSTELLE or, when
			// there are no ports, at the EG_EB end tag.
			param_XmlReader.ReadEndElement();	//Ende PROGRAMM_SETTINGS
		}	// private static void ReadProgrammSettingsFromXMLFile(...)

	}	// class EASYBUS_XML_Writer
}	// namespace EASYBUS_XML_Parser
