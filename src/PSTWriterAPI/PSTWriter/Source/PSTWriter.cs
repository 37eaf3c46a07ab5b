using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TORTEZA.Writer;
using TORTEZA.SysMessagingItems;
using System.Windows.Forms;
using System.Threading;

namespace PSTWriter
{
    public abstract class PSTWriter : IWriter
    {
        private ExportSuccess ExportSuccess;
        private ExportFailure ExportFailure;
        private ExportDriveFull ExportDriveFull;
        private ExportFileNameChanged ExportFileNameChanged;

        public event ExportSuccess OnExportSuccess
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                ExportSuccess value2;
                ExportSuccess value3 = ExportSuccess;
                do
                {
                    value2 = value3;
                    ExportSuccess value4 = (ExportSuccess)Delegate.Combine(value2, value);
                    value3 = Interlocked.CompareExchange(ref ExportSuccess, value4, value2);
                }
                while ((object)value3 != value2);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                ExportSuccess value2;
                ExportSuccess value3 = ExportSuccess;
                do
                {
                    value2 = value3;
                    ExportSuccess value4 = (ExportSuccess)Delegate.Remove(value2, value);
                    value3 = Interlocked.CompareExchange(ref ExportSuccess, value4, value2);
                }
                while ((object)value3 != value2);
            }
        }

        public event ExportFailure OnExportFailure
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                ExportFailure value2;
                ExportFailure value3 = ExportFailure;
                do
                {
                    value2 = value3;
                    ExportFailure value4 = (ExportFailure)Delegate.Combine(value2, value);
                    value3 = Interlocked.CompareExchange(ref ExportFailure, value4, value2);
                }
                while ((object)value3 != value2);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                ExportFailure value2;
                ExportFailure value3 = ExportFailure;
                do
                {
                    value2 = value3;
                    ExportFailure value4 = (ExportFailure)Delegate.Remove(value2, value);
                    value3 = Interlocked.CompareExchange(ref ExportFailure, value4, value2);
                }
                while ((object)value3 != value2);
            }
        }

        public event ExportDriveFull OnExportDriveFull
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                ExportDriveFull value2;
                ExportDriveFull value3 = ExportDriveFull;
                do
                {
                    value2 = value3;
                    ExportDriveFull value4 = (ExportDriveFull)Delegate.Combine(value2, value);
                    value3 = Interlocked.CompareExchange(ref ExportDriveFull, value4, value2);
                }
                while ((object)value3 != value2);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                ExportDriveFull value2;
                ExportDriveFull value3 = ExportDriveFull;
                do
                {
                    value2 = value3;
                    ExportDriveFull value4 = (ExportDriveFull)Delegate.Remove(value2, value);
                    value3 = Interlocked.CompareExchange(ref ExportDriveFull, value4, value2);
                }
                while ((object)value3 != value2);
            }
        }

        public event ExportFileNameChanged onExportFileNameChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                ExportFileNameChanged value2;
                ExportFileNameChanged value3 = ExportFileNameChanged;
                do
                {
                    value2 = value3;
                    ExportFileNameChanged value4 = (ExportFileNameChanged)Delegate.Combine(value2, value);
                    value3 = Interlocked.CompareExchange(ref ExportFileNameChanged, value4, value2);
                }
                while ((object)value3 != value2);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                ExportFileNameChanged value2;
                ExportFileNameChanged value3 = ExportFileNameChanged;
                do
                {
                    value2 = value3;
                    ExportFileNameChanged value4 = (ExportFileNameChanged)Delegate.Remove(value2, value);
                    value3 = Interlocked.CompareExchange(ref ExportFileNameChanged, value4, value2);
                }
                while ((object)value3 != value2);
            }
        }

        public abstract bool AddFolder(Folder p_objFolder);

        public abstract bool AddFolderItems(Folder p_objFolder, GenericMessageItem[] p_objItems);

        public abstract bool AddFolderItems(Folder p_objFolder, CreateParams[] p_objParams);

        public abstract bool AddItem(Folder p_objFolder, CreateParams p_objParams);

        public abstract Guid GetWriterID();

        public abstract void Release();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RaiseOnExportSuccess(ItemInfo p_Info)
        {
            if (ExportSuccess != null)
            {
                ExportSuccess(p_Info);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RaiseOnExportFailure(ItemInfo p_Info)
        {
            if (ExportFailure != null)
            {
                ExportFailure(p_Info);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RaiseOnExportDriveFull()
        {
            if (ExportDriveFull != null)
            {
                ExportDriveFull();
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RaiseOnFileNameChanged(ExportFileInfo p_objEptFileInfo)
        {
            if (ExportFileNameChanged != null)
            {
                ExportFileNameChanged(p_objEptFileInfo);
            }
        }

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
