// Stand-in for Microsoft.Office.Interop.Excel, as far as the side panel uses Excel: to create a
// new blank workbook and save it under a name. Excel is not installed here: the saved workbook is
// an empty file.
using System.IO;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlSaveAsAccessMode
    {
        xlExclusive = 3
    }

    public class Application
    {
        private readonly Workbooks mobjWorkbooks = new Workbooks();

        public Workbooks Workbooks
        {
            get { return mobjWorkbooks; }
        }

        public void Quit()
        {
        }
    }

    public class Workbooks
    {
        public Workbook Add(object Template)
        {
            return new Workbook();
        }
    }

    public class Workbook
    {
        public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword,
            object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode,
            object ConflictResolution, object AddToMru, object TextCodepage, object TextVisualLayout, object Local)
        {
            File.WriteAllBytes(Filename.ToString(), new byte[0]);
        }

        public void Close(object SaveChanges, object Filename, object RouteWorkbook)
        {
        }
    }
}
