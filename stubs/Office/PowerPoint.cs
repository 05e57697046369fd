// Stand-in for Microsoft.Office.Interop.PowerPoint, as far as the side panel uses PowerPoint: to
// create a new blank presentation and save it under a name. PowerPoint is not installed here: the
// saved presentation is an empty file.
using System.IO;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpSaveAsFileType
    {
        ppSaveAsDefault = 11
    }

    public class Application
    {
        private readonly Presentations mobjPresentations = new Presentations();

        public Presentations Presentations
        {
            get { return mobjPresentations; }
        }

        public void Quit()
        {
        }
    }

    public class Presentations
    {
        public Presentation Add(MsoTriState WithWindow)
        {
            return new Presentation();
        }
    }

    public class Presentation
    {
        public void SaveAs(string FileName, PpSaveAsFileType FileFormat, MsoTriState EmbedTrueTypeFonts)
        {
            File.WriteAllBytes(FileName, new byte[0]);
        }

        public void Close()
        {
        }
    }
}
