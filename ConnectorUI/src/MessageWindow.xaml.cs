using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using Utility;

namespace ConnectorUI
{
    /// <summary>
    /// Interaction logic for MessageWindow.xaml, the program's own message box
    /// </summary>
    public partial class MessageWindow : Window
    {
        /// <summary>
        /// The answer, read after ShowDialog returns: "YES" or "OK" for those buttons. No and the
        /// title-bar close leave it empty, which the callers take as declined.
        /// </summary>
        public string lstrMsgResult = string.Empty;

        public MessageWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets up the message, title, buttons and icon; it does not show the window, ShowDialog
        /// does.
        /// </summary>
        /// <param name="pstrMessage">Message text</param>
        /// <param name="pstrWindowTitle">Window title</param>
        /// <param name="pstrButtonCaption">"YesNo" for Yes and No; anything else, e.g. "OK", gives OK</param>
        /// <param name="pstrImagePath">"Error", "Exclamation", "Question" or "GreenCheckMark"</param>
        public void Show(string pstrMessage, string pstrWindowTitle, string pstrButtonCaption, string pstrImagePath)
        {
            Bitmap lobjIcon = null;
            try
            {
                this.txtblkMessage.Text = pstrMessage;
                this.Title = pstrWindowTitle.Trim();

                if (pstrButtonCaption.Trim().ToUpper() == "YESNO")
                {
                    btnOk.Visibility = Visibility.Collapsed;
                    btnOk.IsDefault = false;
                    btnYes.IsDefault = true;
                }
                else
                {
                    btnYes.Visibility = Visibility.Collapsed;
                    btnNo.Visibility = Visibility.Collapsed;
                    btnNo.IsCancel = false;
                }

                switch (pstrImagePath.Trim().ToUpper())
                {
                    case "ERROR":
                        lobjIcon = Properties.Resources.Msg_Error;
                        break;
                    case "EXCLAMATION":
                        lobjIcon = Properties.Resources.Msg_Exclamation;
                        break;
                    case "QUESTION":
                        lobjIcon = Properties.Resources.Msg_Question;
                        break;
                    case "GREENCHECKMARK":
                        lobjIcon = Properties.Resources.Msg_Success;
                        break;
                }

                if (lobjIcon != null)
                {
                    MemoryStream lmemImage = new MemoryStream();
                    lobjIcon.Save(lmemImage, ImageFormat.Png);
                    lmemImage.Position = 0;
                    BitmapImage lobjImage = new BitmapImage();
                    lobjImage.BeginInit();
                    lobjImage.CacheOption = BitmapCacheOption.OnLoad;
                    lobjImage.StreamSource = lmemImage;
                    lobjImage.EndInit();
                    imgMessageIcon.Source = lobjImage;
                }
                else
                {
                    imgMessageIcon.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("MessageWindow.Show() " + ex.Message, LoggingLevel.Error);
            }
        }

        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            lstrMsgResult = "YES";
            this.Close();
        }

        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            lstrMsgResult = string.Empty;
            this.Close();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            lstrMsgResult = "OK";
            this.Close();
        }
    }
}
