using System.Runtime.CompilerServices;

// TellaVanData is the stripped copy of this library: its DbOpr builds on this assembly's
// DataProvider, DataProviderConfig and DbUtil reader helpers, which are internal here.
[assembly: InternalsVisibleTo("TellaVanData")]
