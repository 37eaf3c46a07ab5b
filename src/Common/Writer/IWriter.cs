using System;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.Writer
{
    /// <summary>
    /// The writer that the host program gets from a writer factory: it takes folders and items and raises an event for each item.
    /// </summary>
    public interface IWriter
    {
        event ExportSuccess OnExportSuccess;

        event ExportFailure OnExportFailure;

        event ExportDriveFull OnExportDriveFull;

        event ExportFileNameChanged onExportFileNameChanged;

        /// <summary>
        /// Whether the writer retries an item after OnExportDriveFull.
        /// </summary>
        bool DiskFullContinue { get; set; }

        bool AddFolder(Folder p_objFolder);

        bool AddFolderItems(Folder p_objFolder, GenericMessageItem[] p_objItems);

        bool AddFolderItems(Folder p_objFolder, CreateParams[] p_objParams);

        bool AddItem(Folder p_objFolder, CreateParams p_objParams);

        Guid GetWriterID();

        void Release();
    }
}
