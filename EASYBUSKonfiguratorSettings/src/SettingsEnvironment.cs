/*
 * Builds the registry key strings and file-system locations the configurator uses, all rooted in
 * one fixed GUID. INFO composes registry paths from a manufacturer prefix, that GUID and an
 * application subfolder, while DIRECTORYINFOS places the same GUID subfolder under the
 * machine-wide and per-user application data folders. A List.XML in the common data folder serves
 * as the master copy, and the list methods copy it into the user's local folder so each user works
 * on a private copy. When a needed folder or file is missing, callers get an empty string or false
 * instead of a path.
 */
using System;
using System.Collections.Generic;

namespace EASYBUSKonfiguratorSettings
{
    #region Settings

    public static class INFO
    {
        #region private field
        #endregion


        #region protected field
        #endregion

        #region properties

        //Given VALUES
        //-------------------------
        public static String GUID
        {
            get { return @"{08B2EFFD-6CAD-45B8-829F-F5649E195CB0}"; }
        }

       

        public static String LOCALREGISTRYENTRY
        {
            // MANUFACTURERENTRY already ends with a backslash, so the GUID is appended directly
            // and only the application suffix carries its own separator.
            get { return MANUFACTURERENTRY + GUID + @"\EASYBus-Configurator"; }
        }

        public static String COMMONREGISTRYENTRY
        {
            get { return MANUFACTURERENTRY + GUID + @"\EASYBus-Configurator"; }
        }

        public static String HASHCODE
        {
            // Returns fixed text, not a computed hash value.
            get {return "LISTHASHCODE";}
        }

        public static String MANUFACTURERENTRY
        {
            get { return @"Software\Northwind Instruments\"; }
        }

        #endregion

        #region method
        #endregion

        #region contructor
        #endregion
    }


    public static class DIRECTORYINFOS
    {

        #region private field
        #endregion


        #region protected field
        #endregion

        #region properties

        public static String GetLocalApplicationPath
        {
            // Relative path with no leading separator, so each caller prepends a special folder
            // and a backslash.
            get { return INFO.GUID + @"\EASYBus-Configurator"; }
        }

       

       public static string GetTempFilePathAndName()
        {
            // The list path ends exactly in "List.XML", so the case-sensitive Replace swaps in the
            // temp name in the same folder; an empty list path gives an empty temp path.
            return GetXMLListPathAndName().Replace("List.XML","temp.XML");
        }

        public static string GetXMLListPathAndName()
        {
            string dirname = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
            dirname = dirname + @"\" + GetLocalApplicationPath +  @"\XML_DATA";
            // A local copy is set up only when the shared master list exists; otherwise the method
            // returns an empty string.
            if (System.IO.File.Exists(dirname + @"\List.XML"))
            {

                string dirnameLocal = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
                dirnameLocal = dirnameLocal + @"\" + GetLocalApplicationPath + @"\XML_DATA";
                // An existing local copy is left as it is, so the copy happens only once and later
                // local edits are kept.
                if (!System.IO.File.Exists(dirnameLocal + @"\List.XML"))
                {

                    if (System.IO.Directory.Exists(dirnameLocal) == false)
                    {
                        // CreateDirectory also creates any missing parent folders under the local
                        // data folder.
                        System.IO.Directory.CreateDirectory(dirnameLocal);
                    }
                    if (!System.IO.File.Exists(dirnameLocal + @"\\List.XML"))
                    {
                        System.IO.File.Copy(dirname + @"\List.XML", dirnameLocal + @"\\List.XML");
                    }
                }
                return dirnameLocal + @"\List.XML";
            }
            return "";
        }

        public static bool ReplaceXMLListFile()
        {
            try
            {
                string dirname = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
                dirname = dirname + @"\" + GetLocalApplicationPath + @"\XML_DATA";
                if (System.IO.File.Exists(dirname + @"\List.XML"))
                {

                    string dirnameLocal = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
                    dirnameLocal = dirnameLocal + @"\" + GetLocalApplicationPath + @"\XML_DATA";
                    // The old copy is deleted first because File.Copy without an overwrite flag
                    // throws when the target already exists.
                    System.IO.File.Delete(dirnameLocal + @"\List.XML");
                    System.IO.File.Copy(dirname + @"\List.XML", dirnameLocal + @"\List.XML");

                    return true;
                }
                return false;
            }
            catch(Exception ex)
            {
                ex.GetBaseException();
                // Any file-system failure, such as a missing local folder, is reported as false
                // rather than thrown.
                return false;
            }



        }

        public static string GetICONPath()
        {
            string dirname = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
            dirname = dirname + @"\" + GetLocalApplicationPath + @"\ICONS";

            // An empty string tells the caller the icon folder is not installed.
            if (System.IO.Directory.Exists(dirname))
            {
                return dirname;
            }

            return "";

        }

        public static string GetXMLPath()
        {
            string dirname = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
            dirname = dirname + @"\" + GetLocalApplicationPath + @"\XML_DATA";

            // Returns the shared common folder, not the per-user copy that GetXMLListPathAndName
            // returns.
            if (System.IO.Directory.Exists(dirname))
            {
                return dirname;
            }

            return "";

        }

        #endregion

        #region method
        #endregion

        #region contructor
        #endregion
    }

    #endregion

}
