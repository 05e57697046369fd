 /*
  * Stores six configuration types as XML files through XmlSerializer and reads them back. Each
  * Save method returns false when its body throws, and each Read method returns null, except
  * ReadLookUpDictConfig, which returns an object from its catch. Local cache data is handled as a
  * whole: the XML is built in memory, passed through Crypto.TripleDESEncryptFile and the resulting
  * text is written, and reading decrypts the whole file before deserializing. The sites, lookup
  * dictionary and documents configs are passed through their own Encrypt method before serializing
  * and Decrypt afterwards, and their readers call Decrypt after deserializing. Favorites and
  * version configs go through no encryption step.
  */
 using System.IO;
 using System.Xml;
 using System.Xml.Serialization;
 using System;

namespace Utility
{
    public class Serializer
    {
        public Serializer()
        {
        }

        #region Local Cache

        /// <summary>
        /// Serializes into a MemoryStream and opens the target file only after
        /// Crypto.TripleDESEncryptFile returns, so a failure while serializing or encrypting
        /// returns false and leaves any existing file untouched.
        /// </summary>
        public Boolean SaveLocalCacheConfig(LocalCacheConfig poLocalCacheConfig, string pstrSitesConfigFileName)
        {
            XmlSerializer oXmlSerializer;
            XmlSerializerNamespaces oNamespace;
            MemoryStream ostrFile = null;
            StreamWriter ostrStream = null;
            try
            {
                oXmlSerializer = new XmlSerializer(typeof(LocalCacheConfig));
                oNamespace = new XmlSerializerNamespaces();
                ostrFile = new MemoryStream();
                oXmlSerializer.Serialize(ostrFile, poLocalCacheConfig, oNamespace);
                string docEncrypted = Crypto.TripleDESEncryptFile(ostrFile);
                // FileMode.Create makes the file or empties an existing one, and FileShare.Read
                // lets other code open it for reading while this writer holds it.
                ostrStream = new StreamWriter(new FileStream(pstrSitesConfigFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read));
                ostrStream.Write(docEncrypted);
                // true is fixed as the result before the finally block flushes the writer, so an
                // exception from Flush or Close there reaches the caller instead of becoming
                // false.
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                if (ostrStream != null)
                {
                    ostrStream.Flush();
                    ostrStream.Close();
                }
                // The MemoryStream holding the unencrypted XML is released only after the file
                // writer has been flushed and closed.
                if (ostrFile != null)
                {
                    ostrFile.Flush();
                    ostrFile.Close();
                }
            }
        }

        /// <summary>
        /// Mirror of SaveLocalCacheConfig: the file text is decrypted into one string and only then
        /// parsed, so the file has to hold encrypted output rather than plain XML for deserializing
        /// to succeed.
        /// </summary>
        public LocalCacheConfig ReadLocalCacheConfig(string pstrLookUpDictConfigFileName)
        {
            XmlSerializer oSerializer;
            LocalCacheConfig oConfig;
            FileStream oFileStream = null;
            XmlTextReader reader = null;

            try
            {
                oSerializer = new XmlSerializer(typeof(LocalCacheConfig));
                XmlSerializerNamespaces oNamespace = new XmlSerializerNamespaces();
                if (File.Exists(pstrLookUpDictConfigFileName))
                {
                    // FileShare.ReadWrite lets this read open the file even while a save holds it
                    // for ReadWrite.
                    oFileStream = new FileStream(pstrLookUpDictConfigFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    // The decrypted result is a string holding the full XML, which is then read
                    // through a StringReader.
                    string docDecypted = Crypto.TripleDESDecrypt(oFileStream);
                    reader = new XmlTextReader(new StringReader(docDecypted));
                    // DTD declarations in the text are skipped rather than processed.
                    reader.DtdProcessing = DtdProcessing.Ignore;
                    oConfig = (LocalCacheConfig)oSerializer.Deserialize(reader);
                }
                else
                {
                    // A missing file is not an error: the new LocalCacheConfig starts with an
                    // empty entries dictionary.
                    oConfig = new LocalCacheConfig();
                }
                return oConfig;
            }
            catch
            {
                // Any failure in opening, decrypting, parsing or deserializing gives the caller
                // null, not an empty config.
                return null;
            }
            finally
            {
                if (oFileStream != null)
                {
                    oFileStream.Close();
                }
                if (reader != null)
                {
                    reader.Close();
                }
            }
        }
        #endregion Local Cache
        #region Sites
        /// <summary>
        /// The caller's object is changed in place by Encrypt, and bEncrypted records whether a
        /// Decrypt is still owed so the object can be returned in plain form on both the success
        /// and failure paths.
        /// </summary>
        public bool SaveSitesConfig(SitesConfig poSitesConfig, string pstrSitesConfigFileName)
        {
            XmlSerializer oXmlSerializer;
            XmlSerializerNamespaces oNamespace;
            TextWriter oStreamWriter = null;
            bool bEncrypted = false;

            try
            {
                // If Encrypt itself throws, bEncrypted is still false and the catch skips Decrypt.
                poSitesConfig.Encrypt();
                bEncrypted = true;
                oXmlSerializer = new XmlSerializer(typeof(SitesConfig));
                oNamespace = new XmlSerializerNamespaces();
                // The file is created, or emptied if present, before serializing, so from this
                // line on the previous contents are gone even if serializing fails.
                oStreamWriter = new StreamWriter(new FileStream(pstrSitesConfigFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read));
                // If serializing throws, Decrypt runs in the catch block so the caller's object is
                // returned in its plain form.
                oXmlSerializer.Serialize(oStreamWriter, poSitesConfig, oNamespace);
                // If this Decrypt throws, bEncrypted is still true, so the catch calls Decrypt a
                // second time before returning false.
                poSitesConfig.Decrypt();
                bEncrypted = false;
                return true;
            }
            catch
            {
                if (bEncrypted)
                {
                    poSitesConfig.Decrypt();
                }
                return false;
            }
            finally
            {
                if (oStreamWriter != null)
                {
                    oStreamWriter.Flush();
                    oStreamWriter.Close();
                }
            }
        }

        /// <summary>
        /// Counterpart of SaveSitesConfig: the file is plain XML on disk, and the values stored in
        /// encrypted form inside it are turned back by Decrypt.
        /// </summary>
        public SitesConfig ReadSitesConfig(string pstrSitesConfigFileName)
        {
            XmlSerializer oSerializer;
            SitesConfig objSitesConfig;
            FileStream oFileStream = null;
            try
            {
                oSerializer = new XmlSerializer(typeof(SitesConfig));
                XmlSerializerNamespaces oNamespace = new XmlSerializerNamespaces();
                if (File.Exists(pstrSitesConfigFileName))
                {
                    oFileStream = new FileStream(pstrSitesConfigFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    XmlTextReader reader = new XmlTextReader(oFileStream);
                    reader.DtdProcessing = DtdProcessing.Ignore;
                    //Read xml configuration file.
                    objSitesConfig = (SitesConfig)oSerializer.Deserialize(reader);
                    // Decrypt restores the plain form that SaveSitesConfig started from before the
                    // object reaches the caller.
                    objSitesConfig.Decrypt();
                }
                else
                {
                    // The new, empty config for a missing file is returned without a Decrypt call.
                    objSitesConfig = new SitesConfig();
                }
                return objSitesConfig;
            }
            catch
            {
                // Parse, deserialize and Decrypt failures all surface as null.
                return null;
            }
            finally
            {
                if (oFileStream != null)
                {
                    oFileStream.Close();
                }
            }
        }
        #endregion
        #region LookUpDict

        /// <summary>
        /// Encrypts in place, writes, then decrypts. An exception after Encrypt still decrypts
        /// the caller's object before returning.
        /// </summary>
        public Boolean SaveLookUpDictConfig(LookUpDictConfig pobjLookUpDictConfig, string pstrLookUpDictConfigFileName)
        {
            XmlSerializer oXmlSerializer;
            XmlSerializerNamespaces oNamespace;
            TextWriter oStreamWriter = null;
            bool bEncrypted = false;
            try
            {
                // Same bEncrypted handling as SaveSitesConfig: a throw from Encrypt leaves it
                // false, so the catch does not call Decrypt.
                pobjLookUpDictConfig.Encrypt();
                bEncrypted = true;
                oXmlSerializer = new XmlSerializer(typeof(LookUpDictConfig));
                oNamespace = new XmlSerializerNamespaces();
                // As with the sites file, the target is emptied here, before serializing has
                // succeeded.
                oStreamWriter = new StreamWriter(new FileStream(pstrLookUpDictConfigFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read));
                oXmlSerializer.Serialize(oStreamWriter, pobjLookUpDictConfig, oNamespace);
                pobjLookUpDictConfig.Decrypt();
                bEncrypted = false;
                return true;
            }
            catch
            {
                if (bEncrypted)
                {
                    pobjLookUpDictConfig.Decrypt();
                }
                return false;
            }
            finally
            {
                if (oStreamWriter != null)
                {
                    oStreamWriter.Flush();
                    oStreamWriter.Close();
                }
            }
        }

        /// <summary>
        /// objLookUpDictConfig starts as a new LookUpDictConfig, and the catch returns whatever
        /// object it holds at that point: that initial one when opening or deserializing throws, or
        /// the deserialized one in the state Decrypt left it when Decrypt throws.
        /// </summary>
        public LookUpDictConfig ReadLookUpDictConfig(string pstrLookUpDictConfigFileName)
        {
            XmlSerializer oSerializer;
            LookUpDictConfig objLookUpDictConfig = new LookUpDictConfig();
            FileStream oFileStream = null;

            try
            {
                oSerializer = new XmlSerializer(typeof(LookUpDictConfig));
                XmlSerializerNamespaces oNamespace = new XmlSerializerNamespaces();
                if (File.Exists(pstrLookUpDictConfigFileName))
                {
                    oFileStream = new FileStream(pstrLookUpDictConfigFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    XmlTextReader reader = new XmlTextReader(oFileStream);
                    reader.DtdProcessing = DtdProcessing.Ignore;
                    //Read xml configuration file.
                    objLookUpDictConfig = (LookUpDictConfig)oSerializer.Deserialize(reader);
                }
                else
                {
                    objLookUpDictConfig = new LookUpDictConfig();
                }
                // Unlike ReadSitesConfig and ReadDocumentsConfig, Decrypt also runs on the new,
                // empty object made for a missing file.
                objLookUpDictConfig.Decrypt();
                return objLookUpDictConfig; ;
            }
            catch
            {
                // Returns the held object rather than null, so a caller cannot tell a read failure
                // from a successful read by a null check.
                return objLookUpDictConfig;
            }
            finally
            {
                if (oFileStream != null)
                {
                    oFileStream.Close();
                }
            }
        }

        #endregion LookUpDict
        #region Favorites

        /// <summary>
        /// Writes the favorites config as XML with no Encrypt or Decrypt step, so the caller's
        /// object is not modified.
        /// </summary>
        public bool SaveFavoritesConfig(FavoritesConfig pobjFavoritesConfig, string pstrSitesConfigFileName)
        {
            XmlSerializer oXmlSerializer;
            XmlSerializerNamespaces oNamespace;
            TextWriter oStreamWriter = null;

            try
            {
                oXmlSerializer = new XmlSerializer(typeof(FavoritesConfig));
                oNamespace = new XmlSerializerNamespaces();
                // FileMode.Create empties an existing file before serializing starts.
                oStreamWriter = new StreamWriter(new FileStream(pstrSitesConfigFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read));
                oXmlSerializer.Serialize(oStreamWriter, pobjFavoritesConfig, oNamespace);
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                if (oStreamWriter != null)
                {
                    oStreamWriter.Flush();
                    oStreamWriter.Close();
                }
            }
        }

        /// <summary>
        /// Reads plain XML with no Decrypt step; a missing file gives a new FavoritesConfig, and
        /// any exception gives null.
        /// </summary>
        public FavoritesConfig ReadFavoritesConfig(string pstrFavoritesConfigFileName)
        {
            XmlSerializer oSerializer;
            FavoritesConfig objSitesConfig;
            FileStream oFileStream = null;
            try
            {
                oSerializer = new XmlSerializer(typeof(FavoritesConfig));
                XmlSerializerNamespaces oNamespace = new XmlSerializerNamespaces();
                if (File.Exists(pstrFavoritesConfigFileName))
                {
                    oFileStream = new FileStream(pstrFavoritesConfigFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    XmlTextReader reader = new XmlTextReader(oFileStream);
                    reader.DtdProcessing = DtdProcessing.Ignore;
                    //Read xml configuration file.
                    objSitesConfig = (FavoritesConfig)oSerializer.Deserialize(reader);
                }
                else
                {
                    objSitesConfig = new FavoritesConfig();
                }
                return objSitesConfig;
            }
            catch
            {
                return null;
            }
            finally
            {
                if (oFileStream != null)
                {
                    oFileStream.Close();
                }
            }
        }
        #endregion Favorites
        #region Documents
        /// <summary>
        /// Same pattern as ReadSitesConfig: deserialize, then Decrypt so the caller sees the plain
        /// form written by SaveDocumentsConfig.
        /// </summary>
        public  DocumentsConfig ReadDocumentsConfig(string pstrDocumentsConfigFileName)
        {
            XmlSerializer oSerializer;
            DocumentsConfig objTaxonomyConfig;
            FileStream oFileStream = null;
            try
            {
                oSerializer = new XmlSerializer(typeof(DocumentsConfig));
                XmlSerializerNamespaces oNamespace = new XmlSerializerNamespaces();
                if (File.Exists(pstrDocumentsConfigFileName))
                {
                    oFileStream = new FileStream(pstrDocumentsConfigFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    XmlTextReader reader = new XmlTextReader(oFileStream);
                    reader.DtdProcessing = DtdProcessing.Ignore;
                    //Read xml configuration file.
                    objTaxonomyConfig = (DocumentsConfig)oSerializer.Deserialize(reader);
                    // Decrypt runs only on the object read from the file, not on the new one made
                    // for a missing file.
                    objTaxonomyConfig.Decrypt();
                }
                else
                {
                    objTaxonomyConfig = new DocumentsConfig();
                }
                return objTaxonomyConfig;
            }
            catch
            {
                // Any failure, including one inside Decrypt, gives the caller null.
                return null;
            }
            finally
            {
                if (oFileStream != null)
                {
                    oFileStream.Close();
                }
            }
        }

        /// <summary>
        /// Same in-place encrypt, write, decrypt order as the sites file. Decrypt also runs if
        /// serializing throws.
        /// </summary>
        public bool SaveDocumentsConfig(DocumentsConfig poDocumentConfig, string pstrDocumentConfigFileName)
        {
            XmlSerializer oXmlSerializer;
            XmlSerializerNamespaces oNamespace;
            TextWriter oStreamWriter = null;
            bool bEncrypted = false;

            try
            {
                // A throw from Encrypt leaves bEncrypted false, so the catch does not call
                // Decrypt.
                poDocumentConfig.Encrypt();
                bEncrypted = true;
                oXmlSerializer = new XmlSerializer(typeof(DocumentsConfig));
                oNamespace = new XmlSerializerNamespaces();
                oStreamWriter = new StreamWriter(new FileStream(pstrDocumentConfigFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read));
                oXmlSerializer.Serialize(oStreamWriter, poDocumentConfig, oNamespace);
                // If this Decrypt throws, bEncrypted is still true and the catch calls Decrypt
                // again before returning false.
                poDocumentConfig.Decrypt();
                bEncrypted = false;
                return true;
            }
            catch
            {
                if (bEncrypted)
                {
                    poDocumentConfig.Decrypt();
                }
                return false;
            }
            finally
            {
                if (oStreamWriter != null)
                {
                    oStreamWriter.Flush();
                    oStreamWriter.Close();
                }
            }
        }
        #endregion
        #region MOC Version

        /// <summary>
        /// pstrPathType picks where the version config comes from, and each branch treats a missing
        /// source differently, as traced below.
        /// </summary>
        public MOCVersionConfig ReadMOCVersionConfig(string pstrMOCVersionConfigFileName, string pstrPathType)
        {
            XmlSerializer oSerializer;
            MOCVersionConfig objMOCVersionConfig = null;
            FileStream oFileStream = null;

            try
            {
                oSerializer = new XmlSerializer(typeof(MOCVersionConfig));
                XmlSerializerNamespaces oNamespace = new XmlSerializerNamespaces();
                // The match is exact and case-sensitive: for example "localpath" fails both tests
                // and goes to the final branch.
                if (pstrPathType == "LocalPath")
                {
                    // With "LocalPath" and no file at the path, objMOCVersionConfig stays null and
                    // null is returned without any exception.
                    if (File.Exists(pstrMOCVersionConfigFileName))
                    {   //Reading the version file from the installation folder on the client machine.

                        oFileStream = new FileStream(pstrMOCVersionConfigFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                        XmlTextReader reader = new XmlTextReader(oFileStream);
                        reader.DtdProcessing = DtdProcessing.Ignore;
                        //Read xml configuration file.
                        objMOCVersionConfig = (MOCVersionConfig)oSerializer.Deserialize(reader);
                    }
                }
                else if (pstrPathType == "ServerPath")
                {
                    // The XmlTextReader(string) constructor treats the argument as a URI or file
                    // path and opens it itself, so this branch has no existence check; an
                    // unreachable or missing source throws and the method returns null.
                    XmlTextReader reader = new XmlTextReader(pstrMOCVersionConfigFileName);
                    reader.DtdProcessing = DtdProcessing.Ignore;
                    objMOCVersionConfig = (MOCVersionConfig)oSerializer.Deserialize(reader);
                }
                else
                {
                    // Any other pstrPathType value returns a new, empty MOCVersionConfig without
                    // reading anything.
                    objMOCVersionConfig = new MOCVersionConfig();
                }

                return objMOCVersionConfig;
            }
            catch
            {
                return null;
            }
            finally
            {
                if (oFileStream != null)
                {
                    oFileStream.Close();
                }
            }
        }


        /// <summary>
        /// Writes the version config as plain XML; FileMode.Create empties an existing file before
        /// serializing, and any exception returns false.
        /// </summary>
        public bool SaveVersionConfig(MOCVersionConfig poMOCVersionConfig, string pstrMOCVersionConfigFileName)
        {
            XmlSerializer oXmlSerializer;
            XmlSerializerNamespaces oNamespace;
            TextWriter oStreamWriter = null;

            try
            {
                oXmlSerializer = new XmlSerializer(typeof(MOCVersionConfig));
                oNamespace = new XmlSerializerNamespaces();
                oStreamWriter = new StreamWriter(new FileStream(pstrMOCVersionConfigFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read));
                oXmlSerializer.Serialize(oStreamWriter, poMOCVersionConfig, oNamespace);
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                // Flushing here pushes buffered XML to the file even on the success path, because
                // the return in the try runs before this block.
                if (oStreamWriter != null)
                {
                    oStreamWriter.Flush();
                    oStreamWriter.Close();
                }
            }
        }
        #endregion
    }
}
