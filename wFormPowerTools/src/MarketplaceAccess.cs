/*
 * Fetches an application's catalog entry over HTTP, caches the raw XML in a folder for that
 * application, and downloads the icon the entry names into the same folder. saveApplicationData
 * reads the whole response and hands it to ParseXml. ParseXml loads the text as XML, writes it to
 * disk, then walks the root's children and calls SaveImage for each image element. SaveImage
 * buffers the body through ReadImage before writing the file. Any failure on this path ends as a
 * false return from saveApplicationData, not an exception.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.IO;
using System.Xml;

namespace wFormPowerTools
{
    /// <summary>
    /// Thrown by ParseXml when the content does not load as XML; saveApplicationData catches it
    /// with every other error and returns false.
    /// </summary>
    public class InvalidRequestException : Exception
    {
        public InvalidRequestException()
        {
        }
    }
    public class MarketplaceAccess
    {
        /// <summary>
        /// The {0} slot receives the application guid in Guid.ToString() form.
        /// </summary>
        private static string LinkV4 = "http://catalog.zune.net/v4.0/en-US/apps/{0}?version=latest&clientType=WinMobile%207.1";
        /// <summary>
        /// Only slot {1} appears, so the image id, passed as the second argument, is what reaches
        /// the request.
        /// </summary>
        private static string LinkImages = "http://image.catalog.zune.net/v4.0/en-US/image/{1}?width=160&height=120";

        /// <summary>
        /// Each application gets its own folder under the program's cache directory, named by its
        /// guid in default hyphenated form.
        /// </summary>
        public string GetCachePath(Guid appId)
        {
            return Path.Combine(wfProgram.DIR_XAP_CACHE, appId.ToString());
        }
        public void ClearCache(Guid appId)
        {
            // Recursive delete of the folder and its contents; Directory.Delete throws if the
            // folder does not exist.
            Directory.Delete(GetCachePath(appId), true);
        }

        public MarketplaceAccess()
        {
        }

        public bool saveApplicationData(Guid appId)
        {
            // Construct the request
            string urlAddress = string.Format(LinkV4, appId.ToString());
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(urlAddress);
            request.Method = "GET";

            // Get the response
            try
            {
                string responseData;
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    responseData = reader.ReadToEnd();
                }

                // The fetch and the parse share one try, so a failed request, a non-XML body and
                // any file error all come back as false.
                return ParseXml(responseData, appId, true);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Creates the cache folder before parsing, and returns true even when the entry has no
        /// image element.
        /// </summary>
        private bool ParseXml(string xmlContent, Guid appId, bool IsOnline)
        {
            string cachePath = GetCachePath(appId);
            if (!Directory.Exists(cachePath))
                Directory.CreateDirectory(cachePath);

            XmlDocument xmlDoc = null;
            try
            {
                xmlDoc = new XmlDocument();
                // With no resolver, LoadXml fetches no external DTDs or entities that the content
                // references.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(xmlContent);
            }
            catch (Exception)
            {
                throw new InvalidRequestException();
            }

            // The response is cached only once it has loaded as XML, so a bad answer is fetched
            // again on the next load.
            File.WriteAllText(Path.Combine(cachePath, "marketplace.xml"), xmlContent);

            XmlNamespaceManager namespaceManager;
            try
            {
                namespaceManager = new XmlNamespaceManager(xmlDoc.NameTable);
                namespaceManager.AddNamespace("a", "http://www.w3.org/2005/Atom");
                namespaceManager.AddNamespace("os", "http://a9.com/-/spec/opensearch/1.1/");
                foreach (XmlNode node in xmlDoc.DocumentElement.ChildNodes)
                {
                    switch (node.Name)
                    {
                        case "image":
                            {
                                // The first child's text loses its nine-character prefix, so
                                // "urn:uuid:1234" becomes "1234". A missing child or a shorter
                                // text throws, and the method returns false after the XML is
                                // already cached.
                                string sImageId = node.ChildNodes[0].InnerText;
                                string imageUrl = string.Format(LinkImages, appId.ToString(), sImageId.Remove(0, "urn:uuid:".Length));
                                // Every image element writes the same file name, so when there are
                                // several, the last download wins.
                                SaveImage(imageUrl, Path.Combine(cachePath, "ApplicationIcon.png"));
                            }
                            break;
                    }
                }
            }
            catch
            {
                return false;
            }


            return true;
        }

        private bool SaveImage(string ImageUrl, string ImagePath)
        {            
            byte[] imageData;
            BinaryWriter writer;
            Stream imageStream;

            try
            {
                // Construct the request
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(ImageUrl);
                request.Method = "GET";

                // Call web service

                using (WebResponse response = request.GetResponse())
                using (imageStream = response.GetResponseStream())
                {
                    imageData = ReadImage(imageStream);
                }

                // Write the data stream to the file
                using (writer = new BinaryWriter((new StreamWriter(ImagePath, false).BaseStream)))
                {
                    writer.Write(imageData, 0, imageData.Length);
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        private static byte[] ReadImage(Stream stream)
        {
            int bufferSize = 32768;
            byte[] data = new byte[bufferSize];
            int offset = 0;
            int read;
            while ((read = stream.Read(data,
                                       offset,
                                       data.Length - offset)) > 0)
            {
                offset += read;
                // When the buffer fills, one extra byte is read to tell a body that ends exactly
                // there from a longer one. For example, with 40,000 bytes the first 32,768 fill
                // the buffer and the probe byte lands at index 32,768 of a 65,536-byte copy. The
                // other 7,231 follow, and the final copy trims the result to 40,000.
                if (offset == data.Length)
                {
                    int nextByte = stream.ReadByte();
                    if (nextByte == -1)
                    {
                        return data; // Exactly matches :)
                    }
                    byte[] newData = new byte[data.Length * 2];
                    Array.Copy(data, newData, data.Length);
                    newData[offset] = (byte)nextByte;
                    data = newData;
                    offset++;
                }
            }
            // Trims the unused tail of the buffer; an empty stream yields a zero-length array.
            byte[] tmp = new byte[offset];
            Array.Copy(data, tmp, offset);
            return tmp;
        }
               
    }
}
