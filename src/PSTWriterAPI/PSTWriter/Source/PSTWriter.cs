/*
 * Defines an abstract base for writers that export folders and message items. Subclasses supply
 * folder and item adding, the writer ID and release, while this class holds four export events and
 * public Raise methods that fire them. A disk-full continuation flag lives in a public field that
 * the DiskFullContinue property reads and writes directly.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TORTEZA.Writer;
using TORTEZA.SysMessagingItems;
using System.Windows.Forms;

namespace PSTWriter
{
    public abstract class PSTWriter : IWriter
    {
        public event ExportSuccess OnExportSuccess;

        public event ExportFailure OnExportFailure;

        public event ExportDriveFull OnExportDriveFull;

        public event ExportFileNameChanged onExportFileNameChanged;

        public abstract bool AddFolder(Folder p_objFolder);

        public abstract bool AddFolderItems(Folder p_objFolder, GenericMessageItem[] p_objItems);

        public abstract bool AddFolderItems(Folder p_objFolder, CreateParams[] p_objParams);

        public abstract bool AddItem(Folder p_objFolder, CreateParams p_objParams);

        public abstract Guid GetWriterID();

        public abstract void Release();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RaiseOnExportSuccess(ItemInfo p_Info)
        {
            // Each Raise method checks for subscribers first, because invoking a null event
            // delegate throws a NullReferenceException. With no handlers attached, the call does
            // nothing.
            if (OnExportSuccess != null)
            {
                OnExportSuccess(p_Info);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RaiseOnExportFailure(ItemInfo p_Info)
        {
            if (OnExportFailure != null)
            {
                OnExportFailure(p_Info);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RaiseOnExportDriveFull()
        {
            if (OnExportDriveFull != null)
            {
                OnExportDriveFull();
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RaiseOnFileNameChanged(ExportFileInfo p_objEptFileInfo)
        {
            if (onExportFileNameChanged != null)
            {
                onExportFileNameChanged(p_objEptFileInfo);
            }
        }

        /// <summary>
        /// The field is public, so code can change it without going through DiskFullContinue, and
        /// both always hold the same value.
        /// </summary>
        public bool m_blDiskFullContinue;

        public bool DiskFullContinue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_blDiskFullContinue;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_blDiskFullContinue = value;
            }
        }
    }
}
