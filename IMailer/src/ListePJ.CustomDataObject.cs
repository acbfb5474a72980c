using DesignProgress;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;
using TemplateObjet;

namespace IMailer
{
    public partial class ListePJ
    {
        private partial class CustomDataObject : DataObject, System.Runtime.InteropServices.ComTypes.IDataObject
        {
            #region struct declarations
            /// <summary>
            /// The layout must match the shell's FILEDESCRIPTORW. Auto charset marshals Unicode on
            /// NT, and names over 260 characters are truncated.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
            private struct FILEDESCRIPTOR
            {
                public uint dwFlags;
                public Guid clsid;
                public System.Drawing.Size sizel;
                public System.Drawing.Point pointl;
                public uint dwFileAttributes;
                public System.Runtime.InteropServices.ComTypes.FILETIME ftCreationTime;
                public System.Runtime.InteropServices.ComTypes.FILETIME ftLastAccessTime;
                public System.Runtime.InteropServices.ComTypes.FILETIME ftLastWriteTime;
                public uint nFileSizeHigh;
                public uint nFileSizeLow;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
                public string cFileName;
            }
            #endregion

            #region data types to femmilarize
            /// <summary>
            /// A request is accepted if any of its TYMED bits is in this list.
            /// </summary>
            static readonly TYMED[] ALLOWED_TYMEDS = new TYMED[]
            {
                TYMED.TYMED_ENHMF,
                TYMED.TYMED_GDI,
                TYMED.TYMED_HGLOBAL,
                TYMED.TYMED_ISTREAM,
                TYMED.TYMED_MFPICT,
            };
            #endregion
            #region private vars
            private SelectedItem[] m_SelectedItems;

            /// <summary>
            /// Index of the requested information
            /// </summary>
            private int m_lindex;
            #endregion
            #region constructor
            public CustomDataObject(SelectedItem[] selectedItems) : base()
            {
                this.m_SelectedItems = selectedItems;
            }
            #endregion

            #region public methods
            public override object GetData(string format, bool autoConvert)
            {
                // The descriptor is rebuilt on every request, so it always reflects
                // m_SelectedItems.
                if (string.Compare(format, NativeMethods.CFSTR_FILEDESCRIPTORW, StringComparison.OrdinalIgnoreCase) == 0 && this.m_SelectedItems != null)
                {
                    base.SetData(NativeMethods.CFSTR_FILEDESCRIPTORW, GetFileDescriptor(m_SelectedItems));
                }
                else if (string.Compare(format, NativeMethods.CFSTR_FILECONTENTS, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // A new Traitment is created for each contents request.
                    base.SetData(NativeMethods.CFSTR_FILECONTENTS, GetFileContents(new Traitment(), m_SelectedItems, m_lindex));
                }
                return base.GetData(format, autoConvert);
            }
            private MemoryStream GetFileDescriptor(SelectedItem[] SelectedItems)
            {
                MemoryStream ms = new MemoryStream();
                // Layout: a 4-byte item count followed by the descriptors back to back, e.g. 2
                // items give 4 + 2 * Size bytes.
                ms.Write(BitConverter.GetBytes(SelectedItems.Length), 0, 4);
                // One struct is reused; every field it sets is overwritten for each item, and the
                // others stay zero.
                FILEDESCRIPTOR fd = new FILEDESCRIPTOR();
                foreach (SelectedItem selectedItem in SelectedItems)
                {
                    fd.cFileName = selectedItem.FileName;
                    // to get the stream working, it requires the last write time 
                    // of the file
                    long FileTimestamp = selectedItem.WriteTime.ToFileTimeUtc();
                    // A 64-bit FILETIME is split into halves: 0x01D0000012345678 gives high
                    // 0x01D00000 and low 0x12345678.
                    fd.ftLastWriteTime.dwHighDateTime = (int)(FileTimestamp >> 32);
                    fd.ftLastWriteTime.dwLowDateTime = (int)(FileTimestamp & 0xFFFFFFFF);
                    // A 5 GB size (0x140000000) gives high 1 and low 0x40000000.
                    fd.nFileSizeHigh = (uint)(selectedItem.FileSize >> 32);
                    fd.nFileSizeLow = (uint)(selectedItem.FileSize & 0xFFFFFFFF);
                    // These flags tell the shell which fields are valid and ask for its progress
                    // UI.
                    fd.dwFlags = (uint)(NativeMethods.FD_FILESIZE |
                                        NativeMethods.FD_PROGRESSUI |
                                        NativeMethods.FD_WRITESTIME);

                    // get a pointer to the FILEDESCRIPTOR
                    int Size = Marshal.SizeOf(fd);
                    IntPtr pFd = Marshal.AllocHGlobal(Size);
                    Marshal.StructureToPtr(fd, pFd, true);
                    byte[] data = new byte[Size];
                    Marshal.Copy(pFd, data, 0, Size);
                    // free the pointer now it has been copied
                    Marshal.FreeHGlobal(pFd);
                    // write FILEDESCRIPTOR to stream
                    ms.Write(data, 0, data.Length);
                }
                return ms;
            }

            //Check if the requested format is available
            [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
            void System.Runtime.InteropServices.ComTypes.IDataObject.GetData(ref System.Runtime.InteropServices.ComTypes.FORMATETC formatetc, out System.Runtime.InteropServices.ComTypes.STGMEDIUM medium)
            {
                //If the data requested is the file content, put its index
                if (formatetc.cfFormat == System.Windows.Forms.DataFormats.GetFormat(NativeMethods.CFSTR_FILECONTENTS).Id)
                {
                    // lindex tells which selected item the shell wants contents for.
                    m_lindex = formatetc.lindex;
                }

                medium = new STGMEDIUM();
                //Check if the required format is supported
                if (GetTymedUseable(formatetc.tymed))
                {
                    // HGLOBAL is chosen whenever it is among the offered media. A 1-byte moveable,
                    // zeroed block is handed to GetDataHere to fill.
                    if ((formatetc.tymed & TYMED.TYMED_HGLOBAL) != 0)
                    {
                        medium.tymed = TYMED.TYMED_HGLOBAL;
                        //Allocate some space to the unionmember
                        medium.unionmember = NativeMethods.GlobalAlloc(NativeMethods.GHND | NativeMethods.GMEM_DDESHARE, 1);
                        if (medium.unionmember == System.IntPtr.Zero)
                            throw new System.OutOfMemoryException();

                        try
                        {
                            ((System.Runtime.InteropServices.ComTypes.IDataObject)this).GetDataHere(ref formatetc, ref medium);
                        }
                        catch (Exception)
                        {
                            // The block is freed on failure so it does not leak, and the error is
                            // rethrown to the caller.
                            NativeMethods.GlobalFree(new System.Runtime.InteropServices.HandleRef(medium, medium.unionmember));
                            medium.unionmember = System.IntPtr.Zero;
                            throw;
                        }
                    }
                    else
                    {
                        // Other media are passed through with the requested TYMED bits unchanged.
                        medium.tymed = formatetc.tymed;
                        ((System.Runtime.InteropServices.ComTypes.IDataObject)this).GetDataHere(ref formatetc, ref medium);
                    }
                }
                else
                {
                    //The format wasn't supported, clear the request and refuse data request
                    medium = new STGMEDIUM();
                    // This reports DV_E_TYMED to the COM caller as the HRESULT.
                    Marshal.ThrowExceptionForHR(NativeMethods.DV_E_TYMED);
                }
            }

            private static bool GetTymedUseable(System.Runtime.InteropServices.ComTypes.TYMED tymed)
            {
                for (int i = 0; i < ALLOWED_TYMEDS.Length; i++)
                {
                    // This is a bitmask test: any shared bit counts as supported.
                    if ((tymed & ALLOWED_TYMEDS[i]) != 0)
                    {
                        return true;
                    }
                }
                return false;
            }
            #endregion
        }


        //NATIVE
        #region Native API structs and methods

        #region Native API methods (from Win32)

        public class NativeMethods
        {
            // Custom Clipboard formats...
            public const string CFSTR_PREFERREDDROPEFFECT = "Preferred DropEffect";
            /// <summary>
            /// Shell clipboard format names must match exactly, since formats are registered by
            /// name.
            /// </summary>
            public const string CFSTR_PERFORMEDDROPEFFECT = "Performed DropEffect";
            public const string CFSTR_FILEDESCRIPTORW = "FileGroupDescriptorW";
            public const string CFSTR_FILECONTENTS = "FileContents";

            // FILEDESCRIPTOR flags
            public const int FD_CLSID = 0x1;
            public const int FD_SIZEPOINT = 0x2;
            public const int FD_ATTRIBUTES = 0x4;
            public const int FD_CREATETIME = 0x8;
            public const int FD_ACCESSTIME = 0x10;
            public const int FD_WRITESTIME = 0x20;
            public const int FD_FILESIZE = 0x40;
            public const int FD_PROGRESSUI = 0x4000;
            public const int FD_LINKUI = 0x8000;

            public const int GMEM_MOVEABLE = 0x0002;
            public const int GMEM_ZEROINIT = 0x0040;
            /// <summary>
            /// GHND is 0x0042: moveable and zero-initialized.
            /// </summary>
            public const int GHND = (GMEM_MOVEABLE | GMEM_ZEROINIT);
            public const int GMEM_DDESHARE = 0x2000;

            /// <summary>
            /// This is the HRESULT for an unsupported storage medium.
            /// </summary>
            public const int DV_E_TYMED = unchecked((int)0x80040069);

            [DllImport("kernel32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
            public static extern IntPtr GlobalAlloc(int uFlags, int dwBytes);

            [DllImport("kernel32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
            public static extern IntPtr GlobalFree(HandleRef handle);

        }

        #endregion
        #endregion
    }
}
