/*
 * Extends a process item with the small shell icon of its executable file, captured once during
 * construction as BMP-encoded bytes and exposed through AppIcon. When the path does not name an
 * existing file, the icon bytes stay null. A derived type adds a snapshot-membership flag and a
 * process id that callers set after construction.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

using MinoNix.Tools;

namespace MinoNix.Hip.Workstation.Framework
{
	[Serializable]
	public class ImagedProcessItem : ProcessItem
	{
		private byte[] _imageInBytes;

		public ImagedProcessItem(
			string driveBasedProcessName,
			string version,
			string company,
			string description,
			string hashOfProcessFileContent) : base(driveBasedProcessName, version, company, description, hashOfProcessFileContent)
		{
			ResolveImage();
		}

		/// <summary>
		/// Reads the file named by DriveBasedProcessName, so the base constructor must already have
		/// stored that name.
		/// </summary>
		private void ResolveImage ()
		{
			// Null is the result whenever no file exists at that path.
			_imageInBytes = null;
			FileInfo fileInfo = new FileInfo(DriveBasedProcessName);
			if (fileInfo.Exists == true)
			{
				Icon icon = IconReader.GetFileIcon(fileInfo.FullName, IconReader.EnumIconSize.Small, false);
				Bitmap bitmap = icon.ToBitmap();
				MemoryStream str = new MemoryStream();
				bitmap.Save(str, ImageFormat.Bmp);
				// grab my image as a byte array
				str.Position = 0;
				// The stream holds the complete BMP, file header included, so the array is sized
				// from its length after saving.
				_imageInBytes = new byte[str.Length];
				str.Read(_imageInBytes, 0, (Int32)str.Length);
				str.Dispose();
				bitmap.Dispose();
				icon.Dispose();
			}
		}

		public byte[] AppIcon
		{
			get {return _imageInBytes;}
		}

	}

	[Serializable]
	public class AnalysedProcessItem : ImagedProcessItem
	{
		private bool _inSnapshotList;
		private int _processId;

		public AnalysedProcessItem(
			string driveBasedProcessName,
			string version,
			string company,
			string description,
			string hashOfProcessFileContent,
			bool inSnapshotList) : base(driveBasedProcessName, version, company, description, hashOfProcessFileContent)
		{
			_inSnapshotList = inSnapshotList;
			// Minus one marks that no process id has been assigned yet.
			_processId = -1;
		}

		public bool InSnapshotList
		{
			get {return _inSnapshotList;}
			set {_inSnapshotList = value;}
		}
	
		public int ProcessId
		{
			get {return _processId;}
			set {_processId = value;}
		}

	}

}
