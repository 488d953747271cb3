/*
 * Loads an application's metadata, either from a .xap package or from a per-product folder under
 * the xap cache, and holds it as properties. Opening a package does four things in order: it
 * copies the package into a cache folder named after the file, unpacks only the icon, manifest and
 * resource-library entries, reads WMAppManifest.xml to learn the product GUID, and then moves the
 * folder to a name equal to that GUID. Opening by GUID reads that same folder, falls back to
 * marketplace.xml, and calls MarketplaceAccess when neither file is there. FilePath must point at
 * the folder before Name is set, because the Name setter resolves resource references against
 * files inside it.
 */
using System;
using System.Linq;
using System.Xml.XPath;
using System.Xml.Serialization;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;
using System.Xml;
using SMSMan;
using Microsoft.SmartDevice.Connectivity;
using System.Xml.Schema;
using Vestris.ResourceLib;

namespace wFormPowerTools
{
    public class XapFile
    {
        const bool ExtractAll = false;

        /// <summary>
        /// The folder holding this application's cached files. It is the extraction folder while a
        /// package is being read, and afterwards the folder named after the product GUID.
        /// </summary>
        public string FilePath { get; private set; }


        public Guid Guid { get; set; }

        string _name = "";
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;

                try
                {
                    // A value such as "@AppResLib.dll,-100" is treated as a string-table
                    // reference: the '@' is dropped, the part before the comma is a DLL inside
                    // FilePath, and the text after the comma minus its first character is the id,
                    // here 100. When the DLL holds that id, the stored name becomes the looked-up
                    // string. Otherwise, or on any exception, the raw value stays.
                    if (_name.StartsWith("@") && _name.Contains(".dll"))
                    {
                        string[] s = _name.Substring(1).Split(",".ToCharArray());

                        string dllName = Path.Combine(FilePath, s[0]);
                        // Convert.ToUInt16 throws on text that is not a number or is above 65535;
                        // the empty catch absorbs this and leaves the raw name in place.
                        ushort id = Convert.ToUInt16(s[1].Substring(1));

                        if (File.Exists(dllName))
                        {
                            using (ResourceInfo ri = new ResourceInfo())
                            {
                                ri.Load(dllName);

                                // retrieve all string tables, each containing 16 strings
                                foreach (Resource resource in ri[Kernel32.ResourceTypes.RT_STRING])
                                {
                                    StringResource strings = (StringResource)resource;

                                    if (strings.Strings.ContainsKey(id))
                                    {
                                        // TryGetValue writes straight into the backing field,
                                        // replacing the raw value stored above; break stops at the
                                        // first table that contains the id.
                                        strings.Strings.TryGetValue(id, out _name);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception){}
            }
        }
        public string Genre { get; set; }
        public string Version { get; set; }
        public string Author { get; set; }
        public string Description { get; set; }
        public string Publisher { get; set; }
        public string Icon { get; set; }

        public bool IsFromMarketPlace { get; set; }


        public XapFile(Guid productId)
        {
            Init(productId);
        }

        /// <summary>
        /// The folder name is the file name with every "xap" removed and dots turned into
        /// underscores, so "Game.xap" becomes "Game_".
        /// </summary>
        public XapFile(string file) {

            string AppName = Path.GetFileName(file);
            AppName = AppName.Replace("xap", "").Replace(".", "_");

            Init(file, AppName);
        }

        public XapFile(string file, string AppName)
        {
            Init(file, AppName);
        }

        void Init(Guid prodId)
        {
            Guid = prodId;
            // FilePath is set first so that ReadManifest and the Name setter look for files inside
            // the GUID folder of the cache.
            FilePath = System.IO.Path.Combine(wFormPowerTools.wfProgram.DIR_XAP_CACHE, Guid.ToString());

            if (!Directory.Exists(FilePath)
            || (
                !File.Exists(Path.Combine(FilePath, "marketplace.xml")) &&
                !File.Exists(Path.Combine(FilePath, "WMAppManifest.xml"))
               )
            )
            {
                //no marketplace file or Appmanifest in cache directory...
                MarketplaceAccess market = new MarketplaceAccess();
                // Runs only when the folder is missing or holds neither metadata file;
                // ReadManifest below then checks the folder again.
                market.saveApplicationData(prodId);
            }

            bool success = ReadManifest(FilePath);
            // When no metadata file is found, the entry still appears, with a placeholder name and
            // the GUID as its description.
            if (!success)
            {
                Name = "Application data not found";
                Description = prodId.ToString();
            }
        }

        void Init(string file, string AppName)
        {
            if (!File.Exists(file))
                throw new FileNotFoundException(file);

            // Extracts into a folder named after AppName, reads the manifest to learn the product
            // GUID, then renames the folder to that GUID. Any cached folder already under that
            // GUID is deleted first, because Directory.Move fails if the target exists. When the
            // extraction or the manifest fails, the extraction folder is removed and the load fails.
            try
            {
                string extractedPath = ExtractFile(file, AppName);

                if (!ReadManifest(extractedPath))
                    throw new InvalidDataException("WMAppManifest.xml not found in " + file);
            }
            catch
            {
                // FilePath here is the extraction folder that ExtractFile set, so a partly filled
                // folder is removed before the exception is rethrown.
                if (Directory.Exists(FilePath))
                    Directory.Delete(FilePath, true);
                throw;
            }

            // Guid was set by ReadManifest from the manifest's ProductID attribute.
            var DestFilePath = Path.Combine(wFormPowerTools.wfProgram.DIR_XAP_CACHE, Guid.ToString());

            if (Directory.Exists(DestFilePath))
            {
                Directory.Delete(DestFilePath, true);
            }
            Directory.Move(FilePath, DestFilePath);
            // Updated after the move so that later lookups, such as the icon path, point at the
            // GUID folder; a Name already resolved from the DLL is kept.
            FilePath = DestFilePath;

        }

        //****************
        //File managment
        //****************
        bool ReadManifest(string path)
        {
            // Returns true when either metadata file exists in path, preferring WMAppManifest.xml,
            // and false when neither does.
            string manifestFilePath = Path.Combine(path, "WMAppManifest.xml");

            if (File.Exists(manifestFilePath))
            {
                using (StreamReader stream = new StreamReader(manifestFilePath))
                {
                    IsFromMarketPlace = false;

                    XPathDocument doc = new XPathDocument(stream);
                    // //App selects the first App element anywhere in the document. A manifest
                    // without one leaves nav null, the reads below throw, and Init(string, ...)
                    // then removes the extraction folder.
                    XPathNavigator nav = doc.CreateNavigator().SelectSingleNode("//App");

                    // A missing attribute comes back as an empty string, but new Guid throws on an
                    // empty or malformed ProductID.
                    Guid = new Guid(nav.GetAttribute("ProductID", string.Empty));
                    // Setting Name here may look up a resource string in the DLL under FilePath,
                    // so FilePath must already be this manifest's folder.
                    Name = nav.GetAttribute("Title", string.Empty);
                    // The leading // makes the search start at the document root rather than at
                    // nav. ToString yields the IconPath text, a path relative to the app folder.
                    Icon = nav.SelectSingleNode("//App//IconPath").ToString();

                    Version = nav.GetAttribute("Version", string.Empty);
                    Author = nav.GetAttribute("Author", string.Empty);
                    Description = nav.GetAttribute("Description", string.Empty);
                    Publisher = nav.GetAttribute("Publisher", string.Empty);
                    Genre = nav.GetAttribute("Genre", string.Empty);
                }

                return true;
            }
            //Marketplace XML
            manifestFilePath = Path.Combine(path, "marketplace.xml");

            if (File.Exists(manifestFilePath))
            {
                // In this branch, a property with no matching element keeps its previous value,
                // and Guid stays as the constructor set it.
                IsFromMarketPlace = true;

                using (StreamReader stream = new StreamReader(manifestFilePath))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(stream.ReadToEnd());

                    XmlNamespaceManager nsmRSS = new XmlNamespaceManager(doc.NameTable);
                    nsmRSS.AddNamespace("a", "http://www.w3.org/2005/Atom");
                    nsmRSS.AddNamespace("os", "http://a9.com/-/spec/opensearch/1.1/");

                    // Only direct children of the root element are examined. They are matched by
                    // their qualified name exactly as written, so an element is picked up only
                    // when it carries these literal prefixes.
                    foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                    {
                        switch (node.Name)
                        {
                            case "a:link":
                                break;
                            case "a:author":
                                // Takes the text of the author element's first child node rather
                                // than the whole element's text.
                                Author = node.FirstChild.InnerText;
                                break;
                            case "a:title":
                                Name = node.InnerText;
                                break;
                            case "a:content":
                                Description = node.InnerText;
                                break;
                            case "publisher":
                                Publisher = node.InnerText;
                                break;

                            case "image":
                                // The icon path is fixed to ApplicationIcon.png in the app folder,
                                // whatever the image element holds.
                                Icon = "ApplicationIcon.png";
                                break;

                        }
                    }
                }

                return true;
            }
            return false;
        }

        string ExtractFile(string file, string AppName)
        {
            // Sets FilePath to the AppName folder in the cache and returns it; an existing folder
            // is reused and its files are overwritten.
            FilePath = System.IO.Path.Combine(wFormPowerTools.wfProgram.DIR_XAP_CACHE, AppName);

            if (!Directory.Exists(FilePath))
            {
                Directory.CreateDirectory(FilePath);
            }

            // A copy of the whole package is kept beside the extracted entries, replacing any
            // earlier copy.
            File.Copy(file, System.IO.Path.Combine(FilePath, "Application.xap"), true);

            StreamReader stream = new StreamReader(file);

            using (ZipInputStream s = new ZipInputStream(stream.BaseStream))
            {
                ZipEntry theEntry;

                while ((theEntry = s.GetNextEntry()) != null)
                {
                    string directoryName = Path.Combine(FilePath, Path.GetDirectoryName(theEntry.Name));
                    string fileName = Path.Combine(directoryName, Path.GetFileName(theEntry.Name));

                    // Entries whose names resolve outside FilePath, for instance through "..", are
                    // skipped.
                    if (!IsInsideFolder(FilePath, fileName))
                    {
                        continue;
                    }

                    // Only names ending in these four suffixes, compared case-insensitively, are
                    // written; "manifest.xml" also covers WMAppManifest.xml.
                    if (Path.GetFileName(theEntry.Name).ToLower().EndsWith("applicationicon.png")
                        || Path.GetFileName(theEntry.Name).ToLower().EndsWith("manifest.xml")
                        || Path.GetFileName(theEntry.Name).ToLower().EndsWith("appmanifest.xaml")
                        || Path.GetFileName(theEntry.Name).ToLower().EndsWith("appreslib.dll")
                        )
                    {
                        // create directory
                        if (!Directory.Exists(directoryName))
                        {
                            Directory.CreateDirectory(directoryName);
                        }
                        if (fileName != string.Empty)
                        {
                            using (FileStream streamWriter = File.Create(fileName))
                            {
                                int size = 2048;
                                byte[] data = new byte[2048];
                                while (true)
                                {
                                    // Read on a ZipInputStream returns the current entry's
                                    // decompressed bytes and 0 at the entry's end, so this loop
                                    // copies exactly one entry in chunks of up to 2048 bytes.
                                    size = s.Read(data, 0, data.Length);
                                    if (size > 0)
                                    {
                                        streamWriter.Write(data, 0, size);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

            }
            return FilePath;
        }

        private static bool IsInsideFolder(string baseFolder, string path)
        {
            // Both paths are made absolute, and the base gets exactly one trailing separator. A
            // base of C:\cache\App therefore accepts C:\cache\App\a.png but rejects
            // C:\cache\App2\a.png. An empty base means the current directory, and the comparison
            // ignores case.
            string fullBase = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }


    }
}
