/*
 * Loads a documents configuration through Serializer from the file path Helper supplies, exposes
 * its documents, and writes changes back to the same file. Both Add overloads work on the first
 * document that GetDocumentDetails finds: they change it in memory and then save the whole
 * configuration. The first overload never creates a document, while the second creates one when
 * none exists.
 */
using System;
using System.Xml.Serialization;

namespace Utility
{
    /// <summary>
    /// This Class handles the parsing of xml and other functions
    /// </summary>
    public class DocumentConfiguration
    {
        /// <summary>
        /// Read once in the constructor and shared by every member. Add changes it before saving,
        /// so a false or failed save leaves memory and file out of step.
        /// </summary>
        private DocumentsConfig moDocumentsConfig;


        /// <summary>
        /// Returns the total documents for the application
        /// </summary>
        public Documents Documents
        {
            // Has no null check, so it throws if the configuration is null, whereas
            // GetDocumentDetails guards against that.
            get { return moDocumentsConfig.Documents; }
        }


        /// <summary>
        /// DocumentConfiguration initiation
        /// </summary>
        public DocumentConfiguration()
        {
            Serializer oSerializer = new Serializer();
            // The file is read only here, so this instance does not see later changes that others
            // make to the file.
            moDocumentsConfig = oSerializer.ReadDocumentsConfig(Helper.GetDocumentPublishingConfigFile());
        }

        /// <summary>
        /// Sets only the three attachment flags. When there is no document it returns false without
        /// writing anything.
        /// </summary>
        public bool Add(bool promptSaveattachment, bool addAsNewVersion, bool replaceAttachmentAsLinks)
        {
            try
            {
                Document oDocument = GetDocumentDetails();

                if (oDocument != null)
                {
                    oDocument.PromptSaveAttachment = promptSaveattachment;
                    oDocument.AddAsNewVersion = addAsNewVersion;
                    oDocument.ReplaceAttachmentAsLink = replaceAttachmentAsLinks;

                    Serializer oSerializer = new Serializer();
                    // The result is the serializer's success flag. Exceptions are logged and
                    // reported as false as well.
                    return oSerializer.SaveDocumentsConfig(moDocumentsConfig, Helper.GetDocumentPublishingConfigFile());
                }

                return false;

            }
            catch (Exception oException)
            {
                Helper.WriteToLogFile("DocumentConfiguration.Add() " + oException.Message, LoggingLevel.Errors);
                return false;
            }
        }
        /// <summary>
        /// This method saves the settings of the given form into the document configuration
        /// </summary>
        /// <param name="pstrFormName">name of the form whose settings are saved</param>
        /// <returns>true if the configuration was saved</returns>
        public bool Add(string pstrFormName, bool pblnMissingRequiredProperty, bool pblnLibraryValidationRules, bool pblnOpenPropertyWindow, bool pblnDocumentLinkToOutlook,
            bool pblnPromptSaveAttachment, int pintUpdateView, string pstrCredentialConfiguration, string pstrHTTPProxy, int pintHTTPProxyPort, bool pblnEnableProxyAuth,
            string pstrUserName, string pstrPassword, string pstrSSLProxy, int pintSSLProxyPort, string pstrSocksProxy ,int lintSocksProxyPort, string pstrNoProxyHost, string appStartedTime)
        {
            try
            {
                Document oDocument = GetDocumentDetails();

                if (oDocument != null)
                {
                    // The form name decides which group of fields is written. Any name other than
                    // these two falls into the last branch, and the other parameters are ignored
                    // for an existing document.
                    if (pstrFormName == "DocumentPublishing")
                    {
                        oDocument.MissingRequiredProperty = pblnMissingRequiredProperty;
                        oDocument.LibraryValidationRules = pblnLibraryValidationRules;
                        oDocument.OpenPropertyWindow = pblnOpenPropertyWindow;
                    }
                    else if (pstrFormName == "ProxySetting")
                    {
                        oDocument.CredentialConfiguration = pstrCredentialConfiguration;
                        oDocument.HTTPProxy = pstrHTTPProxy;
                        oDocument.HTTPProxyPort = pintHTTPProxyPort;
                        oDocument.SSLProxy = pstrSSLProxy;
                        oDocument.SSLProxyPort = pintSSLProxyPort;
                        oDocument.SocksProxy = pstrSocksProxy;
                        oDocument.SocksProxyPort = lintSocksProxyPort;
                        oDocument.NoProxyHost = pstrNoProxyHost;
                        oDocument.EnableProxyAuth = pblnEnableProxyAuth;
                        oDocument.UserName = pstrUserName;
                        oDocument.Password = pstrPassword;
                    }
                    else
                    {
                        oDocument.DocumentLinkToOutlook = pblnDocumentLinkToOutlook;
                        oDocument.PromptSaveAttachment = pblnPromptSaveAttachment;
                        oDocument.UpdatesView = pintUpdateView;
                        oDocument.appTimeStarted = appStartedTime;
                    }
                }
                else
                {
                    // With no existing document, every parameter is stored whatever the form name.
                    // For example, proxy values are saved even when the form is
                    // "DocumentPublishing".
                    oDocument = new Document(pblnMissingRequiredProperty, pblnLibraryValidationRules, pblnOpenPropertyWindow, pblnDocumentLinkToOutlook, pblnPromptSaveAttachment, pintUpdateView,
                         pstrCredentialConfiguration, pstrHTTPProxy, pintHTTPProxyPort, pblnEnableProxyAuth, pstrUserName, pstrPassword , pstrSSLProxy , pintSSLProxyPort, pstrSocksProxy, lintSocksProxyPort, pstrNoProxyHost, appStartedTime); ;

                    // If GetDocumentDetails returned null because Documents itself is null, this
                    // throws. The catch below logs the error and returns false.
                    moDocumentsConfig.Documents.Add(oDocument);
                }

                Serializer oSerializer = new Serializer();
                return oSerializer.SaveDocumentsConfig(moDocumentsConfig, Helper.GetDocumentPublishingConfigFile());

            }
            catch (Exception oException)
            {
                Helper.WriteToLogFile("DocumentConfiguration.Add() " + oException.Message, LoggingLevel.Errors);
                return false;
            }
        }

        /// <summary>
        /// This function gets the first document of the configuration
        /// </summary>
        public Document GetDocumentDetails()
        {
            if (moDocumentsConfig !=null && moDocumentsConfig.Documents !=null)
            {
                // Returns on the first element, so the result is the first document. An empty or
                // missing collection gives null.
                foreach (Document oDocuemnt in moDocumentsConfig.Documents)
                {
                    return oDocuemnt;
                }
            }

            return null;

        }      
       

    }

   
}
