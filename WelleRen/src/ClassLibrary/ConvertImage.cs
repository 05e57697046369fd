/*
 * Turns a System.Drawing image into an OLE IPictureDisp by calling the protected static converter
 * that AxHost exposes only to subclasses.
 */
namespace WelleRen.ClassLibrary
{
    using Microsoft.Office.Interop.Outlook;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public sealed class ConvertImage : AxHost
    {
        private ConvertImage()
            : base(null)
        {
        }

        public static stdole.IPictureDisp Convert(System.Drawing.Image pimgImage)
        {
            return (stdole.IPictureDisp) GetIPictureDispFromPicture(pimgImage);
        }
    }
}
