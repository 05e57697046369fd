/*
 * Shows a modal message window, then stores its result as text in a static field the caller reads
 * afterwards.
 */
namespace ConnectorUI
{
    class ConnectorHelper
    {
        public static string mstrResult = string.Empty;

        public static void ShowMessage(string pstrMessage, string pstrWindowTitle, string pstrButtonCaption, string pstrImagePath)
        {
            MessageWindow objMsg = new MessageWindow();
            objMsg.Show(pstrMessage, pstrWindowTitle, pstrButtonCaption, pstrImagePath);
            objMsg.ShowDialog();
            objMsg.Focus();
            // Read after ShowDialog returns; each call overwrites the previous result.
            mstrResult = objMsg.lstrMsgResult.ToString();
        }
    }
}
