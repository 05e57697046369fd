// Stand-in for Microsoft.Office.Interop.Word, as far as the side panel uses Word: to create a
// new blank document and save it under a name. Word is not installed here: the saved document is
// an empty file.
using System.IO;

namespace Microsoft.Office.Interop.Word
{
    public class Application
    {
        private readonly Documents mobjDocuments = new Documents();

        public Documents Documents
        {
            get { return mobjDocuments; }
        }

        public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
        }
    }

    public class Documents
    {
        public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
        {
            return new Document();
        }
    }

    public class Document
    {
        public void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password,
            ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended,
            ref object EmbedTrueTypeFonts, ref object SaveNativePictureFormat, ref object SaveFormsData,
            ref object SaveAsAOCELetter, ref object Encoding, ref object InsertLineBreaks,
            ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks)
        {
            File.WriteAllBytes(FileName.ToString(), new byte[0]);
        }

        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
        }
    }
}
