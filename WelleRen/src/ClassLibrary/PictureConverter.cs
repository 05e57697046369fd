/*
 * Converts System.Drawing images and icons to OLE IPictureDisp objects and back. It reaches
 * AxHost's protected static converters through a subclass whose private constructor keeps it from
 * being created elsewhere.
 */
using Microsoft.Office.Interop.Outlook;
using System;
using System.Drawing;
using System.Windows.Forms;
using stdole;

namespace WelleRen.ClassLibrary
{
    class PictureConverter : AxHost
    {
        private PictureConverter()
            : base(String.Empty)
        {
        }

        public static IPictureDisp ImageToPictureDisp(Image pimgImage)
        {
            return (IPictureDisp)(GetIPictureDispFromPicture(pimgImage));
        }

        public static IPictureDisp IconToPictureDisp(System.Drawing.Icon picoIcon)
        {
            // An icon is first turned into a bitmap, then converted like any other image.
            return ImageToPictureDisp(picoIcon.ToBitmap());
        }

        public static Image PictureDispToImage(IPictureDisp ppictPicture)
        {
            return GetPictureFromIPicture(ppictPicture);
        }
    }

}
