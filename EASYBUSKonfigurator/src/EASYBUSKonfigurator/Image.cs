using System.IO;

namespace EasybusKonfigurator
{
    /// <summary>
    /// Stands in for System.Drawing.Image.FromFile in this namespace (cl_EasyBusStruktur, Form1):
    /// the icon paths are joined with "\\", which Windows takes as is and Mono's image loader does
    /// not, so the separators are turned into the system's one before loading.
    /// </summary>
    internal static class Image
    {
        public static System.Drawing.Image FromFile(string filename)
        {
            return System.Drawing.Image.FromFile(filename.Replace('\\', Path.DirectorySeparatorChar));
        }

        public static System.Drawing.Image FromFile(string filename, bool useEmbeddedColorManagement)
        {
            return System.Drawing.Image.FromFile(filename.Replace('\\', Path.DirectorySeparatorChar), useEmbeddedColorManagement);
        }
    }
}
