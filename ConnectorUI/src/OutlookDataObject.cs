/*
 * Turns an Outlook drop or clipboard copy into file names and file bytes. GetData is the entry
 * point: for "FileGroupDescriptor" it parses the descriptor bytes into names, and for
 * "FileContents" it asks the COM data object once per name index, so the contents array lines up
 * with the names array. Each content request returns a storage medium (a stream, a storage or
 * global memory), which is copied into a managed byte array and then released. Any other format is
 * passed to the wrapped data object unchanged.
 */
#region Using Directives

using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using System.Windows;
using Utility;
using ComDataObject = System.Runtime.InteropServices.ComTypes.IDataObject;
using STATSTG = System.Runtime.InteropServices.ComTypes.STATSTG;

#endregion

namespace ConnectorUI
{
    /// <summary>
    /// Reads the files of an Outlook drag or copy (attachments, mails). Outlook gives them as
    /// virtual files: their names in "FileGroupDescriptor" and each one's content in
    /// "FileContents" under the file's own index, which the plain IDataObject cannot ask for.
    /// </summary>
    public class OutlookDataObject
    {
        #region Native

        /// <summary>
        /// Each FILEDESCRIPTOR takes 332 bytes, with its name 72 bytes in and 260 bytes long; the
        /// descriptors follow a 4-byte count.
        /// </summary>
        private const int FILE_DESCRIPTOR_SIZE = 332;
        private const int FILE_NAME_OFFSET = 72;
        private const int FILE_NAME_LENGTH = 260;
        /// <summary>
        /// Combined in GetFileContent to create a new compound file that can be read and written,
        /// opened exclusively.
        /// </summary>
        private const uint STGM_READWRITE = 0x00000002;
        private const uint STGM_SHARE_EXCLUSIVE = 0x00000010;
        private const uint STGM_CREATE = 0x00001000;

        /// <summary>
        /// COM calls go through vtable slots by declaration order, so these methods must stay in
        /// this order.
        /// </summary>
        [ComImport, Guid("0000000a-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface ILockBytes
        {
            void ReadAt(long ulOffset, [Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] byte[] pv, int cb, out int pcbRead);
            void WriteAt(long ulOffset, IntPtr pv, int cb, out int pcbWritten);
            void Flush();
            void SetSize(long cb);
            void LockRegion(long libOffset, long cb, int dwLockType);
            void UnlockRegion(long libOffset, long cb, int dwLockType);
            void Stat(out STATSTG pstatstg, int grfStatFlag);
        }

        /// <summary>
        /// Declares the slots only up to Commit, in vtable order; those are the only ones called
        /// here.
        /// </summary>
        [ComImport, Guid("0000000B-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IStorage
        {
            void CreateStream(string pwcsName, uint grfMode, uint reserved1, uint reserved2, out IStream ppstm);
            void OpenStream(string pwcsName, IntPtr reserved1, uint grfMode, uint reserved2, out IStream ppstm);
            void CreateStorage(string pwcsName, uint grfMode, uint reserved1, uint reserved2, out IStorage ppstg);
            void OpenStorage(string pwcsName, IStorage pstgPriority, uint grfMode, IntPtr snbExclude, uint reserved, out IStorage ppstg);
            void CopyTo(uint ciidExclude, IntPtr rgiidExclude, IntPtr snbExclude, IStorage pstgDest);
            void MoveElementTo(string pwcsName, IStorage pstgDest, string pwcsNewName, uint grfFlags);
            void Commit(uint grfCommitFlags);
        }

        /// <summary>
        /// With a zero handle it allocates its own memory, and fDeleteOnRelease frees that memory
        /// when the lock bytes are released.
        /// </summary>
        [DllImport("ole32.dll")]
        private static extern int CreateILockBytesOnHGlobal(IntPtr hGlobal, bool fDeleteOnRelease, out ILockBytes ppLkbyt);

        [DllImport("ole32.dll")]
        private static extern int StgCreateDocfileOnILockBytes(ILockBytes plkbyt, uint grfMode, uint reserved, out IStorage ppstgOpen);

        /// <summary>
        /// Frees whatever the medium holds: stream, storage or global memory.
        /// </summary>
        [DllImport("ole32.dll")]
        private static extern void ReleaseStgMedium(ref STGMEDIUM pmedium);

        [DllImport("kernel32.dll")]
        private static extern IntPtr GlobalLock(IntPtr hMem);

        [DllImport("kernel32.dll")]
        private static extern bool GlobalUnlock(IntPtr hMem);

        [DllImport("kernel32.dll")]
        private static extern IntPtr GlobalSize(IntPtr hMem);

        #endregion

        private System.Windows.IDataObject mobjDataObject;

        /// <summary>
        /// Wraps the data of a drop or of the clipboard.
        /// </summary>
        /// <param name="pobjDataObject">The dropped or copied data.</param>
        public OutlookDataObject(System.Windows.IDataObject pobjDataObject)
        {
            mobjDataObject = pobjDataObject;
        }

        /// <summary>
        /// "FileGroupDescriptor" gives the file names (string[]), "FileContents" the content of
        /// every file (MemoryStream[], in the same order); any other format is read as it is.
        /// </summary>
        /// <param name="pstrFormat">The clipboard format.</param>
        /// <returns>The data in that format.</returns>
        public object GetData(string pstrFormat)
        {
            // Only the names are read here; no content is requested.
            if (pstrFormat == Constants.FILE_GROUP_DESCRIPTOR)
            {
                return GetFileNames();
            }
            if (pstrFormat == Constants.FILE_CONTENTS)
            {
                // The names are read first to get the count, and content index i belongs to name
                // i.
                string[] larrstrFileNames = GetFileNames();
                MemoryStream[] lamstrFileContents = new MemoryStream[larrstrFileNames.Length];
                for (int lintIndex = 0; lintIndex < larrstrFileNames.Length; lintIndex++)
                {
                    lamstrFileContents[lintIndex] = GetFileContent(lintIndex);
                }
                return lamstrFileContents;
            }
            return mobjDataObject.GetData(pstrFormat);
        }

        /// <summary>
        /// Reads the names out of the FILEGROUPDESCRIPTOR: a count, then one fixed-size
        /// FILEDESCRIPTOR per file with its ANSI name.
        /// </summary>
        private string[] GetFileNames()
        {
            // The descriptor is read through the WPF data object, which hands it back as a
            // MemoryStream.
            MemoryStream lmstrDescriptor = (MemoryStream)mobjDataObject.GetData(Constants.FILE_GROUP_DESCRIPTOR);
            byte[] larrbytDescriptor = lmstrDescriptor.ToArray();
            // The count comes from the first four bytes; for two files the array gets two slots.
            int lintCount = BitConverter.ToInt32(larrbytDescriptor, 0);
            string[] larrstrFileNames = new string[lintCount];
            for (int lintIndex = 0; lintIndex < lintCount; lintIndex++)
            {
                // For the second file (index 1) the offset is 4 + 1 * 332 + 72 = 408.
                int lintOffset = 4 + lintIndex * FILE_DESCRIPTOR_SIZE + FILE_NAME_OFFSET;
                // The name is decoded with the system ANSI code page over the full 260-byte field,
                // so it ends in NUL padding.
                string lstrName = Encoding.Default.GetString(larrbytDescriptor, lintOffset, FILE_NAME_LENGTH);
                // Keeps the text up to the first NUL, or all 260 characters when there is none.
                larrstrFileNames[lintIndex] = lstrName.Substring(0, lstrName.IndexOf('\0') < 0 ? lstrName.Length : lstrName.IndexOf('\0'));
            }
            return larrstrFileNames;
        }

        /// <summary>
        /// Asks the underlying COM data object for "FileContents" at the given index. An
        /// attachment comes as a stream or global memory, a mail as a storage, which is copied
        /// into a compound file in memory (the bytes of a .msg file).
        /// </summary>
        private MemoryStream GetFileContent(int pintIndex)
        {
            FORMATETC lobjFormat = new FORMATETC();
            // COM expects the registered clipboard format id as a short.
            lobjFormat.cfFormat = (short)DataFormats.GetDataFormat(Constants.FILE_CONTENTS).Id;
            lobjFormat.dwAspect = DVASPECT.DVASPECT_CONTENT;
            // lindex picks which virtual file's content is returned; the plain WPF GetData has no
            // way to pass it, so the next call casts to the COM interface.
            lobjFormat.lindex = pintIndex;
            lobjFormat.ptd = IntPtr.Zero;
            // Any of the three media is accepted; the branches below handle each one.
            lobjFormat.tymed = TYMED.TYMED_ISTREAM | TYMED.TYMED_ISTORAGE | TYMED.TYMED_HGLOBAL;

            STGMEDIUM lobjMedium;
            ((ComDataObject)mobjDataObject).GetData(ref lobjFormat, out lobjMedium);
            try
            {
                byte[] larrbytContent;
                if (lobjMedium.tymed == TYMED.TYMED_ISTREAM)
                {
                    IStream lobjStream = (IStream)Marshal.GetObjectForIUnknown(lobjMedium.unionmember);
                    STATSTG lobjStat;
                    // Flag 1 leaves out the name, so Stat only fills in the size.
                    lobjStream.Stat(out lobjStat, 1);
                    larrbytContent = new byte[lobjStat.cbSize];
                    lobjStream.Read(larrbytContent, larrbytContent.Length, IntPtr.Zero);
                }
                else if (lobjMedium.tymed == TYMED.TYMED_ISTORAGE)
                {
                    IStorage lobjSource = (IStorage)Marshal.GetObjectForIUnknown(lobjMedium.unionmember);
                    ILockBytes lobjLockBytes;
                    IStorage lobjCopy;
                    // The storage cannot be read as flat bytes, so it is copied into a new
                    // compound file whose bytes live in memory.
                    Marshal.ThrowExceptionForHR(CreateILockBytesOnHGlobal(IntPtr.Zero, true, out lobjLockBytes));
                    Marshal.ThrowExceptionForHR(StgCreateDocfileOnILockBytes(lobjLockBytes, STGM_CREATE | STGM_READWRITE | STGM_SHARE_EXCLUSIVE, 0, out lobjCopy));
                    lobjSource.CopyTo(0, IntPtr.Zero, IntPtr.Zero, lobjCopy);
                    // Commit writes the copy through to the lock bytes, so the read below sees the
                    // complete file.
                    lobjCopy.Commit(0);
                    STATSTG lobjStat;
                    // The lock-bytes size is the length of the finished compound file.
                    lobjLockBytes.Stat(out lobjStat, 1);
                    larrbytContent = new byte[lobjStat.cbSize];
                    int lintRead;
                    lobjLockBytes.ReadAt(0, larrbytContent, larrbytContent.Length, out lintRead);
                    // The copy is released before the lock bytes that hold its memory.
                    Marshal.ReleaseComObject(lobjCopy);
                    Marshal.ReleaseComObject(lobjLockBytes);
                }
                else
                {
                    // The handle must be locked to get a readable pointer and unlocked after the
                    // copy.
                    IntPtr lptrMemory = GlobalLock(lobjMedium.unionmember);
                    larrbytContent = new byte[GlobalSize(lobjMedium.unionmember).ToInt64()];
                    Marshal.Copy(lptrMemory, larrbytContent, 0, larrbytContent.Length);
                    GlobalUnlock(lobjMedium.unionmember);
                }
                return new MemoryStream(larrbytContent);
            }
            finally
            {
                // Runs on success and on failure, so the medium from GetData is always freed once
                // its bytes are copied or the read throws.
                ReleaseStgMedium(ref lobjMedium);
            }
        }
    }
}
