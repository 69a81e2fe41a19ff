using System.Reflection;

// Version file of the stand-in bus driver (the driver itself is libEASYB32E.so beside the assemblies).
// The configurator reads FileVersion/ProductVersion and OriginalFilename from it and wants at least 1.6.3.0.
[assembly: AssemblyTitle("EASYB32E")]
[assembly: AssemblyDescription("Stand-in for the bus driver EASYB32E.dll (version information only)")]
[assembly: AssemblyVersion("1.6.5.0")]
[assembly: AssemblyFileVersion("1.6.5.0")]
[assembly: AssemblyInformationalVersion("1.6.5.0")]
