using System;

namespace EASYBUSFunctions
{
    /// <summary>
    /// A module found or added on a COM port; handed over as the sender of the
    /// found/added events and cast back by their handlers.
    /// </summary>
    public class cl_ModuleFound
    {
        public Int16 ComPortNumber { get; set; }
        public Int32 IDNumber { get; set; }
        public Int16 Address { get; set; }
        public String ModuleName { get; set; } = "";
        public Boolean IsModule { get; set; }
        public Int16 ModuleIndex { get; set; } = -1;
    }
}
