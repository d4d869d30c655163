using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using daldenia.Util;

namespace daldenia.PSXDTV.DTV
{
	/// <summary>
	/// Thumbnails of records: each is kept as a PNG file beside the record, with the record's name
	/// and Constants.ThumbnailExt, and held in memory once read.
	/// </summary>
	internal static class ThumbnailCache
	{
		internal static readonly Size THUMBNAIL_SIZE = new Size(160, 90);

		private static Dictionary<string, Image> images_ = new Dictionary<string, Image>(StringComparer.OrdinalIgnoreCase);

		internal static ImageCacheState GetCacheState(RecordData rec)
		{
			lock(images_) {
				if(images_.ContainsKey(rec.FilePath)) return ImageCacheState.Loaded;
			}
			return File.Exists(imagePath(rec)) ? ImageCacheState.NotLoaded : ImageCacheState.NotExists;
		}

		/// <summary>
		/// The record's thumbnail, or null when it has none or its file cannot be read.
		/// </summary>
		internal static Image GetImage(RecordData rec)
		{
			lock(images_) {
				Image img;
				if(!images_.TryGetValue(rec.FilePath, out img) && File.Exists(imagePath(rec))) {
					try {
						// Copied so that the file is not kept open.
						using(Image file = Image.FromFile(imagePath(rec))) img = new Bitmap(file);
						images_[rec.FilePath] = img;
					} catch(Exception ex) {
						ErrorTrap.LogException(ex);
					}
				}
				return img;
			}
		}

		internal static void SetImage(RecordData rec, Bitmap img)
		{
			img.Save(imagePath(rec), ImageFormat.Png);
			lock(images_) images_[rec.FilePath] = img;
		}

		internal static void DeleteImage(RecordData rec)
		{
			lock(images_) images_.Remove(rec.FilePath);
			File.Delete(imagePath(rec));
		}

		private static string imagePath(RecordData rec)
		{
			return Path.ChangeExtension(rec.FilePath, Constants.ThumbnailExt);
		}

		/// <summary>
		/// Holds the cache while the tuner's data access lives; disposing it frees the thumbnails
		/// held in memory.
		/// </summary>
		internal class InstanceHolder : IDisposable
		{
			internal InstanceHolder(DTVDataAccess dataAccess)
			{
			}

			public void Dispose()
			{
				lock(images_) {
					foreach(Image img in images_.Values) img.Dispose();
					images_.Clear();
				}
			}
		}
	}
}
